// Stand-in for Xamarin.CommunityToolkit's TouchEffect: attached touch properties that add the effect to their element, its status/state events, and SendTapped for a test to tap.
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public class TouchEffect : RoutingEffect
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null,
            propertyChanged: TryGenerateEffect);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null,
            propertyChanged: TryGenerateEffect);

        /// <summary>
        /// The property only adds the effect; unlike the toolkit, no native animation is played.
        /// </summary>
        public static readonly BindableProperty NativeAnimationProperty = BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false,
            propertyChanged: TryGenerateEffect);

        public static readonly BindableProperty NormalBackgroundColorProperty = BindableProperty.CreateAttached("NormalBackgroundColor", typeof(Color), typeof(TouchEffect), Color.Default,
            propertyChanged: OnNormalBackgroundColorChanged);

        public TouchEffect()
            : base("Xamarin.CommunityToolkit.TouchEffect")
        {
        }

        public event EventHandler<TouchStatusChangedEventArgs> StatusChanged;

        public event EventHandler<TouchStateChangedEventArgs> StateChanged;

        public event EventHandler<TouchInteractionStatusChangedEventArgs> InteractionStatusChanged;

        public event EventHandler<HoverStatusChangedEventArgs> HoverStatusChanged;

        public event EventHandler<HoverStateChangedEventArgs> HoverStateChanged;

        public event EventHandler<TouchCompletedEventArgs> Completed;

        public event EventHandler<LongPressCompletedEventArgs> LongPressCompleted;

        public TouchStatus Status { get; private set; } = TouchStatus.Canceled;

        public TouchState State { get; private set; } = TouchState.Normal;

        public static ICommand GetCommand(BindableObject bindable) => (ICommand)bindable.GetValue(CommandProperty);

        public static void SetCommand(BindableObject bindable, ICommand value) => bindable.SetValue(CommandProperty, value);

        public static object GetCommandParameter(BindableObject bindable) => bindable.GetValue(CommandParameterProperty);

        public static void SetCommandParameter(BindableObject bindable, object value) => bindable.SetValue(CommandParameterProperty, value);

        public static bool GetNativeAnimation(BindableObject bindable) => (bool)bindable.GetValue(NativeAnimationProperty);

        public static void SetNativeAnimation(BindableObject bindable, bool value) => bindable.SetValue(NativeAnimationProperty, value);

        public static Color GetNormalBackgroundColor(BindableObject bindable) => (Color)bindable.GetValue(NormalBackgroundColorProperty);

        public static void SetNormalBackgroundColor(BindableObject bindable, Color value) => bindable.SetValue(NormalBackgroundColorProperty, value);

        /// <summary>
        /// Stub-only helper: a tap moves each effect straight to Started/Pressed and then
        /// Completed/Normal, with no platform effect behind it, so no animation, long press or
        /// hover events ever happen here.
        /// </summary>
        public static bool SendTapped(VisualElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            var effects = element.Effects.OfType<TouchEffect>().ToList();
            var command = GetCommand(element);
            var parameter = GetCommandParameter(element);
            if (effects.Count == 0 || !element.IsEnabled || !element.IsVisible || (command != null && !command.CanExecute(parameter)))
            {
                return false;
            }

            foreach (var effect in effects)
            {
                effect.Change(TouchStatus.Started, TouchState.Pressed);
                effect.InteractionStatusChanged?.Invoke(element, new TouchInteractionStatusChangedEventArgs(TouchInteractionStatus.Started));
            }

            foreach (var effect in effects)
            {
                effect.Change(TouchStatus.Completed, TouchState.Normal);
                effect.InteractionStatusChanged?.Invoke(element, new TouchInteractionStatusChangedEventArgs(TouchInteractionStatus.Completed));
            }

            command?.Execute(parameter);
            foreach (var effect in effects)
            {
                effect.Completed?.Invoke(element, new TouchCompletedEventArgs(parameter));
            }

            return true;
        }

        private void Change(TouchStatus status, TouchState state)
        {
            Status = status;
            StatusChanged?.Invoke(Element, new TouchStatusChangedEventArgs(status));
            if (State != state)
            {
                State = state;
                StateChanged?.Invoke(Element, new TouchStateChangedEventArgs(state));
            }
        }

        private static void TryGenerateEffect(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement element && !element.Effects.OfType<TouchEffect>().Any())
            {
                element.Effects.Add(new TouchEffect());
            }
        }

        private static void OnNormalBackgroundColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TryGenerateEffect(bindable, oldValue, newValue);
            if (bindable is VisualElement element && newValue is Color color && !color.IsDefault)
            {
                element.BackgroundColor = color;
            }
        }
    }
}
