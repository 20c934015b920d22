// Stand-in for Prism 7.0's commands (Prism.Commands): ICommand over a delegate, always executable.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action _executeMethod;

        public DelegateCommand(Action executeMethod)
            => _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));

        /// <summary>
        /// Nothing here raises this event, since CanExecute is fixed at true; in Prism it fires
        /// through RaiseCanExecuteChanged or the Observes methods.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void Execute() => _executeMethod();
        public bool CanExecute() => true;

        void ICommand.Execute(object parameter) => Execute();
        bool ICommand.CanExecute(object parameter) => CanExecute();
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            if (typeof(T).IsValueType && Nullable.GetUnderlyingType(typeof(T)) == null)
                throw new InvalidCastException("T for DelegateCommand<T> is not an object nor Nullable.");
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(T parameter) => _executeMethod(parameter);
        public bool CanExecute(T parameter) => true;

        // A bound parameter is cast to T, as Prism does.
        void ICommand.Execute(object parameter) => Execute((T)parameter);
        bool ICommand.CanExecute(object parameter) => CanExecute((T)parameter);
    }
}
