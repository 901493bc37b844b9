// Stand-in for Xamarin.CommunityToolkit's EventToCommandBehavior: runs Command when the named event of its element fires.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
            propertyChanged: (b, o, n) => ((EventToCommandBehavior)b).RegisterEvent());

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        private static readonly MethodInfo OnTriggerHandledMethod = typeof(EventToCommandBehavior).GetMethod(nameof(OnTriggerHandled), BindingFlags.Instance | BindingFlags.NonPublic);

        private VisualElement _view;
        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: bindable));
            RegisterEvent();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            UnregisterEvent();
            RemoveBinding(BindingContextProperty);
            _view = null;
            base.OnDetachingFrom(bindable);
        }

        private void RegisterEvent()
        {
            UnregisterEvent();
            var eventName = EventName;
            if (_view == null || string.IsNullOrWhiteSpace(eventName))
            {
                return;
            }

            _eventInfo = _view.GetType().GetRuntimeEvent(eventName) ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: Couldn't resolve the event.", nameof(EventName));
            _handler = OnTriggerHandledMethod.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(_view, _handler);
        }

        private void UnregisterEvent()
        {
            if (_eventInfo != null && _handler != null)
            {
                _eventInfo.RemoveEventHandler(_view, _handler);
            }

            _eventInfo = null;
            _handler = null;
        }

        private void OnTriggerHandled(object sender, object eventArgs)
        {
            var command = Command;
            // The toolkit can first pass the event arguments through an EventArgsConverter; this
            // stub has no converter and hands them on as they are.
            var parameter = CommandParameter ?? eventArgs;
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
