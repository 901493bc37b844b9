// Stand-in for Xamarin.Forms' Command and Command<T>: ICommand over delegates.
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Command : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public Command(Action<object> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Command(Action execute)
            : this(o => execute())
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
        }

        public Command(Action<object> execute, Func<object, bool> canExecute)
            : this(execute)
        {
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        /// <summary>
        /// Neither delegate is null-checked here, unlike Xamarin.Forms, which throws
        /// ArgumentNullException for a null execute or canExecute.
        /// </summary>
        public Command(Action execute, Func<bool> canExecute)
            : this(o => execute(), o => canExecute())
        {
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void ChangeCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute)
            : base(o => execute(Cast(o)))
        {
        }

        public Command(Action<T> execute, Func<T, bool> canExecute)
            : base(o => execute(Cast(o)), o => canExecute(Cast(o)))
        {
        }

        /// <summary>
        /// A parameter of the wrong type throws InvalidCastException here and null becomes
        /// default(T); Xamarin.Forms instead skips Execute and answers CanExecute false for a
        /// parameter that is not valid for T.
        /// </summary>
        private static T Cast(object o)
        {
            return o == null ? default : (T)o;
        }
    }

    internal sealed class CommandState
    {
        private readonly VisualElement _owner;
        private readonly Func<ICommand> _command;
        private readonly Func<object> _parameter;
        private ICommand _observed;

        public CommandState(VisualElement owner, Func<ICommand> command, Func<object> parameter)
        {
            _owner = owner;
            _command = command;
            _parameter = parameter;
        }

        public void OnCommandChanged()
        {
            if (_observed != null)
            {
                _observed.CanExecuteChanged -= OnCanExecuteChanged;
            }

            _observed = _command();
            if (_observed != null)
            {
                _observed.CanExecuteChanged += OnCanExecuteChanged;
            }

            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        public bool CanExecute => _command()?.CanExecute(_parameter()) ?? true;

        public void Execute()
        {
            var command = _command();
            var parameter = _parameter();
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        public void OnCanExecuteChanged(object sender, EventArgs e)
        {
            if (_owner != null)
            {
                _owner.IsEnabledCore = CanExecute;
            }
        }
    }
}
