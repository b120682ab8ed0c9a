// Stand-in for the vendor's MVVM library (Zalvazo.WPF_ControlLib), the host's URL launcher and
// its support page base. No WPF type is used here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using Zalvazo.Branding.Mainstream.Services.UrlLauncher;
using Zalvazo.WPF_ControlLib.MVVM;

namespace Zalvazo.WPF_ControlLib.MVVM
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged, only when it differs from the field.
        /// </summary>
        protected bool Set<T>(string propertyName, ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }

    /// <summary>
    /// A command that runs a delegate; a null predicate means always enabled.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> m_execute;
        private readonly Predicate<object> m_canExecute;

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return m_canExecute == null || m_canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            m_execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}

namespace Zalvazo.Branding.Mainstream.Services.UrlLauncher
{
    public interface IUrlLauncher
    {
        void Launch(string url);
    }

    /// <summary>
    /// Opens the address with the system's default program.
    /// </summary>
    public class ZalvazoUrlLauncher : IUrlLauncher
    {
        public void Launch(string url)
        {
            Process.Start(url);
        }
    }
}

namespace Zalvazo.Branding.Mainstream.ViewModels
{
    /// <summary>
    /// The host's support page binds each link to OpenUrlCommand with the address as parameter.
    /// </summary>
    public abstract class SupportViewModelBase : ViewModelBase
    {
        protected SupportViewModelBase(IUrlLauncher launcher)
        {
            OpenUrlCommand = new DelegateCommand(url => launcher.Launch((string)url), null);
        }

        public DelegateCommand OpenUrlCommand { get; private set; }
    }
}
