// Stand-in for Prism's MVVM types: BindableBase, commands and the view-model locator that
// binds a view to its view model (registered for it, or found by the name convention
// "same namespace, view name + ViewModel") built through the application's container.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireChanged);

        public static bool? GetAutowireViewModel(BindableObject view) => (bool?)view.GetValue(AutowireViewModelProperty);
        public static void SetAutowireViewModel(BindableObject view, bool? value) => view.SetValue(AutowireViewModelProperty, value);

        static void OnAutowireChanged(BindableObject view, object oldValue, object newValue)
        {
            if ((bool?)newValue == true) Autowire(view);
        }

        /// <summary>View type → view-model type, from RegisterForNavigation.</summary>
        internal static readonly Dictionary<Type, Type> Registered = new Dictionary<Type, Type>();

        internal static Type ViewModelTypeFor(Type viewType)
        {
            if (Registered.TryGetValue(viewType, out var vm)) return vm;
            // The name tried here is the view's full name plus "ViewModel", in the same namespace.
            // Prism's default convention replaces a ".Views." part of the namespace with
            // ".ViewModels." and appends only "Model" to names that end in "View".
            return viewType.Assembly.GetType(viewType.FullName + "ViewModel");
        }

        /// <summary>
        /// Builds the view's view model through the container and binds it. A view model whose
        /// constructor needs what nothing registered (the master view model a page is handed by
        /// its master) can't be built here: the view then keeps the binding context its own code gives it.
        /// </summary>
        internal static void Autowire(BindableObject view)
        {
            var vmType = ViewModelTypeFor(view.GetType());
            var container = ContainerLocator.Current;
            if (vmType == null || container == null) return;
            var overrides = new Dictionary<Type, object>();
            if (view is Page page) overrides[typeof(INavigationService)] = new PageNavigationService(container, page);
            // When the view model can't be built, the view is left as it is and no error is
            // raised. Prism resolves the view model through its container, which throws when a
            // dependency is missing.
            if (container.TryResolve(vmType, overrides, out var vm)) view.BindingContext = vm;
        }
    }
}

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);
        void ICommand.Execute(object parameter) => Execute(parameter);
        protected abstract bool CanExecute(object parameter);
        protected abstract void Execute(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        readonly Action execute;
        readonly Func<bool> canExecute;

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
        {
            execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            canExecute = canExecuteMethod ?? (() => true);
        }

        public void Execute() => execute();
        public bool CanExecute() => canExecute();
        protected override void Execute(object parameter) => Execute();
        protected override bool CanExecute(object parameter) => CanExecute();
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        readonly Action<T> execute;
        readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null)
        {
            execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            canExecute = canExecuteMethod ?? (_ => true);
        }

        public void Execute(T parameter) => execute(parameter);
        public bool CanExecute(T parameter) => canExecute(parameter);
        protected override void Execute(object parameter) => Execute(Cast(parameter));
        protected override bool CanExecute(object parameter) => CanExecute(Cast(parameter));
        static T Cast(object parameter) => parameter == null ? default : (T)parameter;
    }
}
