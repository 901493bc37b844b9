// Stand-in for Xamarin.Forms' gesture recognizers: TapGestureRecognizer with a SendTapped entry point, and the other recognizers with their events.
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface IGestureRecognizer
    {
    }

    public class GestureRecognizer : Element, IGestureRecognizer
    {
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);

        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

        public TapGestureRecognizer()
        {
        }

        public TapGestureRecognizer(Action<View> tappedCallback)
        {
            Tapped += (s, e) => tappedCallback((View)s);
        }

        public event EventHandler Tapped;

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

        public int NumberOfTapsRequired
        {
            get => (int)GetValue(NumberOfTapsRequiredProperty);
            set => SetValue(NumberOfTapsRequiredProperty, value);
        }

        public void SendTapped(View sender)
        {
            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }

            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; }
    }

    [Flags]
    public enum ButtonsMask
    {
        Primary = 1 << 0,
        Secondary = 1 << 1
    }

    public sealed class ClickGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ClickGestureRecognizer), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ClickGestureRecognizer), null);

        public event EventHandler Clicked;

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

        public ButtonsMask Buttons { get; set; } = ButtonsMask.Primary;

        /// <summary>
        /// The buttons argument is ignored and handlers receive EventArgs.Empty. Xamarin.Forms
        /// passes a ClickedEventArgs that carries the buttons and the CommandParameter.
        /// </summary>
        public void SendClicked(View sender, ButtonsMask buttons)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }

            Clicked?.Invoke(sender, EventArgs.Empty);
        }
    }

    public sealed class ChildGestureRecognizer : IGestureRecognizer
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public IGestureRecognizer GestureRecognizer { get; set; }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    [Flags]
    public enum SwipeDirection
    {
        Right = 1,
        Left = 2,
        Up = 4,
        Down = 8
    }

    public class SwipedEventArgs : EventArgs
    {
        public SwipedEventArgs(object parameter, SwipeDirection direction)
        {
            Parameter = parameter;
            Direction = direction;
        }

        public object Parameter { get; }

        public SwipeDirection Direction { get; }
    }

    public sealed class SwipeGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SwipeGestureRecognizer), null);

        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(SwipeDirection), typeof(SwipeGestureRecognizer), default(SwipeDirection));

        public event EventHandler<SwipedEventArgs> Swiped;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public SwipeDirection Direction
        {
            get => (SwipeDirection)GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }

        /// <summary>
        /// Unlike Xamarin.Forms, this stub runs Command without checking CanExecute and passes null
        /// both to Execute and as the event's Parameter. This is because it has no CommandParameter
        /// property (nor the real Threshold property). The real recognizer passes its
        /// CommandParameter in both places.
        /// </summary>
        public void SendSwiped(View sender, SwipeDirection direction)
        {
            Command?.Execute(null);
            Swiped?.Invoke(sender, new SwipedEventArgs(null, direction));
        }
    }

    public enum GestureStatus
    {
        Started = 0,
        Running = 1,
        Completed = 2,
        Canceled = 3
    }

    public class PanUpdatedEventArgs : EventArgs
    {
        public PanUpdatedEventArgs(GestureStatus type, int gestureId, double totalx = 0, double totaly = 0)
        {
            StatusType = type;
            GestureId = gestureId;
            TotalX = totalx;
            TotalY = totaly;
        }

        public GestureStatus StatusType { get; }

        public int GestureId { get; }

        public double TotalX { get; }

        public double TotalY { get; }
    }

    public class PanGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PanUpdatedEventArgs> PanUpdated;

        public int TouchPoints { get; set; } = 1;

        public void SendPan(View sender, PanUpdatedEventArgs args)
        {
            PanUpdated?.Invoke(sender, args);
        }
    }

    public class PinchGestureUpdatedEventArgs : EventArgs
    {
        public PinchGestureUpdatedEventArgs(GestureStatus status, double scale = 1, Point origin = default)
        {
            Status = status;
            Scale = scale;
            ScaleOrigin = origin;
        }

        public GestureStatus Status { get; }

        public double Scale { get; }

        public Point ScaleOrigin { get; }
    }

    public sealed class PinchGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PinchGestureUpdatedEventArgs> PinchUpdated;

        public void SendPinch(View sender, PinchGestureUpdatedEventArgs args)
        {
            PinchUpdated?.Invoke(sender, args);
        }
    }

    public class DataPackage
    {
        public string Text { get; set; }

        public ImageSource Image { get; set; }

        public System.Collections.Generic.IDictionary<string, object> Properties { get; } = new System.Collections.Generic.Dictionary<string, object>();
    }

    public enum DataPackageOperation
    {
        None = 0,
        Copy = 1
    }

    public class DragStartingEventArgs : EventArgs
    {
        public bool Handled { get; set; }

        public bool Cancel { get; set; }

        public DataPackage Data { get; } = new DataPackage();
    }

    public class DropCompletedEventArgs : EventArgs
    {
    }

    public class DragEventArgs : EventArgs
    {
        public DragEventArgs(DataPackage dataPackage)
        {
            Data = dataPackage;
        }

        public DataPackage Data { get; }

        public DataPackageOperation AcceptedOperation { get; set; } = DataPackageOperation.Copy;
    }

    public class DropEventArgs : EventArgs
    {
        public DropEventArgs(DataPackage data)
        {
            Data = data;
        }

        public DataPackage Data { get; }

        public bool Handled { get; set; }
    }

    public class DragGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<DragStartingEventArgs> DragStarting;

        public event EventHandler<DropCompletedEventArgs> DropCompleted;

        /// <summary>
        /// The element argument is ignored here. Xamarin.Forms also runs its drag-starting command
        /// and records the element as the drag source in the data package. Unless the drag is
        /// handled or cancelled, it also fills in missing Data.Image and Data.Text from the
        /// element.
        /// </summary>
        public DragStartingEventArgs SendDragStarting(View element)
        {
            var args = new DragStartingEventArgs();
            DragStarting?.Invoke(this, args);
            return args;
        }

        public void SendDropCompleted(DropCompletedEventArgs args)
        {
            DropCompleted?.Invoke(this, args);
        }
    }

    public class DropGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<DragEventArgs> DragOver;

        public event EventHandler<DragEventArgs> DragLeave;

        public event EventHandler<DropEventArgs> Drop;

        public void SendDragOver(DragEventArgs args)
        {
            DragOver?.Invoke(this, args);
        }

        public void SendDragLeave(DragEventArgs args)
        {
            DragLeave?.Invoke(this, args);
        }

        public void SendDrop(DropEventArgs args)
        {
            Drop?.Invoke(this, args);
        }
    }
}
