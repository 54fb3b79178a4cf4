// Stand-in for MvvmCross 3 (Cirrious.MvvmCross.ViewModels.MvxCommand, MvxCommand<T>, IMvxCommand): ICommand over an
// action; IMvxCommand adds Execute() without a parameter.
using System;
using System.Windows.Input;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
    }

    public class MvxCommand : IMvxCommand
    {
        private readonly Action _execute;

        public MvxCommand(Action execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// Nothing in this stub raises CanExecuteChanged, whereas MvvmCross raises it through
        /// RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }

        public void Execute()
        {
            _execute();
        }
    }

    public class MvxCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public MvxCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}
