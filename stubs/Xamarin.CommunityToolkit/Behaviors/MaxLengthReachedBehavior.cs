// Stand-in for Xamarin.CommunityToolkit's MaxLengthReachedBehavior: raises MaxLengthReached and runs Command when an input view's text reaches its MaxLength.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class MaxLengthReachedEventArgs : EventArgs
    {
        public MaxLengthReachedEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class MaxLengthReachedBehavior : Behavior<InputView>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MaxLengthReachedBehavior), null);

        public event EventHandler<MaxLengthReachedEventArgs> MaxLengthReached;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(InputView bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var view = (InputView)sender;
            var text = e.NewTextValue;
            if (text == null || text.Length < view.MaxLength)
            {
                return;
            }

            MaxLengthReached?.Invoke(view, new MaxLengthReachedEventArgs(text));
            if (Command?.CanExecute(text) == true)
            {
                Command.Execute(text);
            }
        }
    }
}
