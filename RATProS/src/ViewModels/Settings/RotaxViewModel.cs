/*
 * Derives from ViewModelBase but adds no state, commands or properties of its own.
 */
using Pr0fileEditorForms;
using Zalvazo.RATPro;
using Zalvazo.WPF_ControlLib.MVVM;

namespace RATProS.ViewModels.Settings
{
  public class RotaxViewModel : ViewModelBase
  {
    public RotaxViewModel()
    {
    }
  }
}
