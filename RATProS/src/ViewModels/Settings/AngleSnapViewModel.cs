/*
 * Holds no state and has only an empty constructor, so it adds no behaviour.
 */
namespace RATProS.ViewModels.Settings
{
  public class AngleSnapViewModel
  {
    public AngleSnapViewModel()
    {
    }
  }
}
