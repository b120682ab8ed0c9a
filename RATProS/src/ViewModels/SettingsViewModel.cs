/*
 * Groups the profile and common settings view models under one view model and exposes each as a
 * property assigned through the base class Set.
 */
namespace RATProS.ViewModels
{
using Zalvazo.RATPro;
using Zalvazo.WPF_ControlLib.MVVM;


public class SettingsViewModel : ViewModelBase
{
    private ProfileSettingsViewModel m_profileSettingsVm;
    private CommonSettingsViewModel m_commonSettingsVm;

    /// <summary>
    /// Chains to the two-argument constructor with new instances of both view models.
    /// </summary>
    public SettingsViewModel() : this(new ProfileSettingsViewModel(), new CommonSettingsViewModel())
    {
    }

    public SettingsViewModel(ProfileSettingsViewModel profileSettings, CommonSettingsViewModel commonSettings)
    {
        // Assigns through the properties rather than the fields, so the initial values also pass
        // through Set.
        ProfileSettingsViewModel = profileSettings;
        CommonSettingsViewModel = commonSettings;
    }

    public ProfileSettingsViewModel ProfileSettingsViewModel
    {
        get { return m_profileSettingsVm; }
        // Passes the property name as a string literal, which must match the property name.
        set { Set("ProfileSettingsViewModel", ref m_profileSettingsVm, value); }
    }
    public CommonSettingsViewModel CommonSettingsViewModel
    {
        get { return m_commonSettingsVm; }
        set { Set("CommonSettingsViewModel", ref m_commonSettingsVm, value); }
    }

}
}
