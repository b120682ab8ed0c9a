/*
 * Exposes three device commands (apply, reset to factory defaults and reset profile) that are
 * enabled only while the hardware service reports a device. A hardware-change event from the
 * service refreshes IsDeviceAvailable and the commands' enabled state. Each command hands its work
 * to the RatProSInterface singleton, and the factory reset asks for confirmation first.
 */
using System;
using System.Windows;
using Pr0fileEditorForms;
using Zalvazo.Branding.Mainstream;
using Zalvazo.RATPro;
using Zalvazo.WPF_ControlLib.MVVM;

namespace RATProS.ViewModels
{
  public class ProfileSettingsViewModel : ViewModelBase
  {
    private readonly ProfiledDeviceHardwareService m_hardwareMonitor;

    private Zalvazo.Branding.Mainstream.MessageBox m_messageBox;


    /// <summary>
    /// Builds a hardware service of its own and passes it to the other constructor.
    /// </summary>
    public ProfileSettingsViewModel() : this( new ProfiledDeviceHardwareService() )
    {
    }

    public ProfileSettingsViewModel( ProfiledDeviceHardwareService hardwareMonitor )
    {
      m_hardwareMonitor = hardwareMonitor;
      m_hardwareMonitor.HardwareChanged += Event_HardwareStateChanged;

      // The canExecute lambdas read IsDeviceAvailable each time they are queried, so all three
      // commands stay disabled while Device is null.
      ApplyCommand = new DelegateCommand( a => Command_Apply(), p => IsDeviceAvailable );
      ResetToFactoryCommand = new DelegateCommand( a => Command_ResetToFactory(), p => IsDeviceAvailable );
      ResetProfile = new DelegateCommand( a => Command_ResetProfile(), p => IsDeviceAvailable );
    }

    private void Command_ResetProfile()
    {
      RatProSInterface.Instance.InvokeResetSettings();
    }

    private void Event_HardwareStateChanged( object sender, EventArgs e )
    {
      OnPropertyChanged( "IsDeviceAvailable" );
      // Bound controls re-query CanExecute only when told to, so without these calls the buttons
      // would keep a stale enabled state after a device change.
      ApplyCommand.RaiseCanExecuteChanged();
      ResetToFactoryCommand.RaiseCanExecuteChanged();
      ResetProfile.RaiseCanExecuteChanged();
    }

    public Boolean IsDeviceAvailable
    {
      get { return m_hardwareMonitor.Device != null; }
    }

    public DelegateCommand ApplyCommand { get; private set; }
    public DelegateCommand ResetToFactoryCommand { get; private set; }
    public DelegateCommand ResetProfile { get; private set; }

    private void Command_Apply()
    {
      RatProSInterface.Instance.InvokeSaveProfile();
      Mainstream.Instance.IsExplorerVisible = true;
    }

    private void Command_ResetToFactory()
    {
      // The box is owned by, and centred on, the application's first window.
      m_messageBox = new Zalvazo.Branding.Mainstream.MessageBox
                       {
                         Owner = Application.Current.Windows[0],
                         CancelVisibility = Visibility.Visible,
                         OkVisibility = Visibility.Visible,
                         Text = Localize.ResetToFactoryDefaults_Description,
                         Title = Localize.ResetToFactoryDefaults,
                         WindowStartupLocation = WindowStartupLocation.CenterOwner
                       };
      m_messageBox.OkClick += ( sender, args ) => RatProSInterface.Instance.ResetToFactoryDefaults();
      // The cancel handler captures this local, so it closes this box even if a later call
      // replaces m_messageBox.
      Zalvazo.Branding.Mainstream.MessageBox messageBox = m_messageBox;
      m_messageBox.CancelClick += ( sender, args ) => messageBox.Close();

      // The reset itself runs from the OK handler, not here.
      m_messageBox.Show();
    }
  }
}
