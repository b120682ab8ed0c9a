/*
 * Derives from ViewModelBase and adds no properties or commands; its constructor does nothing.
 */
using Zalvazo.RATPro;
using Zalvazo.WPF_ControlLib.MVVM;

namespace RATProS.ViewModels.Settings
{
  public class LiftOffHeightViewModel : ViewModelBase
  {
    private readonly ProfiledDeviceHardwareService m_hardware;

    public LiftOffHeightViewModel()
    {
    }
  }
}
