// Stand-in for Xamarin.Forms' Application and Device: Current, MainPage with appearing pages, modal stack, lifecycle entry points, theme, and main-thread/timer helpers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class AppThemeChangedEventArgs : EventArgs
    {
        public AppThemeChangedEventArgs(OSAppTheme appTheme)
        {
            RequestedTheme = appTheme;
        }

        public OSAppTheme RequestedTheme { get; }
    }

    public class ModalEventArgs : EventArgs
    {
        public ModalEventArgs(Page modal)
        {
            Modal = modal;
        }

        public Page Modal { get; }
    }

    public class ModalPushingEventArgs : ModalEventArgs
    {
        public ModalPushingEventArgs(Page modal)
            : base(modal)
        {
        }
    }

    public class ModalPushedEventArgs : ModalEventArgs
    {
        public ModalPushedEventArgs(Page modal)
            : base(modal)
        {
        }
    }

    public class ModalPoppingEventArgs : ModalEventArgs
    {
        public ModalPoppingEventArgs(Page modal)
            : base(modal)
        {
        }

        public bool Cancel { get; set; }
    }

    public class ModalPoppedEventArgs : ModalEventArgs
    {
        public ModalPoppedEventArgs(Page modal)
            : base(modal)
        {
        }
    }

    public class Application : Element, IResourcesProvider
    {
        private static Application _current;
        private readonly List<Page> _modalStack = new List<Page>();
        private Page _mainPage;
        private ResourceDictionary _resources;
        private OSAppTheme _requestedTheme = OSAppTheme.Light;
        private OSAppTheme _userAppTheme = OSAppTheme.Unspecified;

        public Application()
        {
            Current = this;
            NavigationProxy = new NavigationProxy(this);
        }

        public event EventHandler<ModalPushingEventArgs> ModalPushing;

        public event EventHandler<ModalPushedEventArgs> ModalPushed;

        public event EventHandler<ModalPoppingEventArgs> ModalPopping;

        public event EventHandler<ModalPoppedEventArgs> ModalPopped;

        public event EventHandler<Page> PageAppearing;

        public event EventHandler<Page> PageDisappearing;

        public event EventHandler<AppThemeChangedEventArgs> RequestedThemeChanged;

        internal static event EventHandler ThemeChanged;

        public static Application Current
        {
            get => _current;
            set => _current = value;
        }

        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                if (_mainPage == value)
                {
                    return;
                }

                OnPropertyChanging();
                var old = _mainPage;
                if (old != null)
                {
                    if (_modalStack.Count == 0)
                    {
                        old.SendDisappearing();
                    }

                    _mainPage = null;
                    OnChildRemoved(old, 0);
                }

                _mainPage = value;
                OnChildAdded(value);
                if (_modalStack.Count == 0)
                {
                    value.SendAppearing();
                }

                OnPropertyChanged();
            }
        }

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Settable here, Light by default and independent of UserAppTheme, where the real getter
        /// is read-only and returns UserAppTheme when set, else the OS theme.
        /// </summary>
        public OSAppTheme RequestedTheme
        {
            get => _requestedTheme;
            set
            {
                if (_requestedTheme == value)
                {
                    return;
                }

                _requestedTheme = value;
                RequestedThemeChanged?.Invoke(this, new AppThemeChangedEventArgs(value));
                ThemeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public OSAppTheme UserAppTheme
        {
            get => _userAppTheme;
            set
            {
                if (_userAppTheme == value)
                {
                    return;
                }

                _userAppTheme = value;
                OnPropertyChanged();
                ThemeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null)
                {
                    Resources = new ResourceDictionary();
                }

                return _resources;
            }
            set
            {
                if (_resources == value)
                {
                    return;
                }

                OnPropertyChanging();
                if (_resources != null)
                {
                    _resources.ValuesChanged -= OnResourceValuesChanged;
                }

                _resources = value;
                if (_resources != null)
                {
                    _resources.ValuesChanged += OnResourceValuesChanged;
                }

                OnResourcesChanged();
                OnPropertyChanged();
            }
        }

        bool IResourcesProvider.IsResourcesCreated => _resources != null;

        public INavigation NavigationProxy { get; }

        internal IReadOnlyList<Page> ModalStackInternal => _modalStack.ToList();

        internal override IEnumerable<Element> LogicalChildrenInternal => new Element[] { _mainPage }.Where(p => p != null).Concat(_modalStack);

        /// <summary>
        /// Returns at once without writing Properties anywhere, where the real method persists them
        /// to the device's storage.
        /// </summary>
        public Task SavePropertiesAsync()
        {
            return Task.CompletedTask;
        }

        public void SendStart()
        {
            OnStart();
        }

        public void SendSleep()
        {
            OnSleep();
        }

        public void SendResume()
        {
            OnResume();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnAppLinkRequestReceived(Uri uri)
        {
        }

        internal void OnPageAppearing(Page page)
        {
            PageAppearing?.Invoke(this, page);
        }

        internal void OnPageDisappearing(Page page)
        {
            PageDisappearing?.Invoke(this, page);
        }

        internal Task PushModalCore(Page page)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            ModalPushing?.Invoke(this, new ModalPushingEventArgs(page));
            var covered = _modalStack.LastOrDefault() ?? _mainPage;
            covered?.SendDisappearing();
            _modalStack.Add(page);
            OnChildAdded(page);
            page.SendAppearing();
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
            return Task.CompletedTask;
        }

        internal Task<Page> PopModalCore()
        {
            var page = _modalStack.LastOrDefault();
            if (page == null)
            {
                throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            }

            var args = new ModalPoppingEventArgs(page);
            ModalPopping?.Invoke(this, args);
            if (args.Cancel)
            {
                return Task.FromResult<Page>(null);
            }

            page.SendDisappearing();
            _modalStack.RemoveAt(_modalStack.Count - 1);
            OnChildRemoved(page, 0);
            (_modalStack.LastOrDefault() ?? _mainPage)?.SendAppearing();
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
            return Task.FromResult(page);
        }

        private void OnResourceValuesChanged(object sender, ResourcesChangedEventArgs e)
        {
            OnResourcesChanged();
        }
    }

    public enum TargetIdiom
    {
        Unsupported,
        Phone,
        Tablet,
        Desktop,
        TV,
        Watch
    }

    public enum TargetPlatform
    {
        Other,
        iOS,
        Android,
        WinPhone,
        Windows
    }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string macOS = "macOS";
        public const string GTK = "GTK";
        public const string Tizen = "Tizen";
        public const string WPF = "WPF";

        /// <summary>
        /// Settable and Android by default, where the real value is read-only and comes from the
        /// running platform.
        /// </summary>
        public static string RuntimePlatform { get; set; } = Android;

        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;

        public static DeviceInfo Info { get; } = new StandInDeviceInfo();

        /// <summary>
        /// Runs the action at once on the calling thread, where the real method queues it on the UI
        /// thread and returns.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            action();
        }

        /// <summary>
        /// The callback runs on a thread-pool timer thread, not on the UI thread as in
        /// Xamarin.Forms; the timer is disposed the first time the callback returns false.
        /// </summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null, interval, interval);
        }

        public static double GetNamedSize(NamedSize size, Element targetElement)
        {
            return GetNamedSize(size, targetElement?.GetType() ?? typeof(Label));
        }

        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            return GetNamedSize(size, targetElementType, false);
        }

        /// <summary>
        /// Fixed sizes here that ignore the element type and useOldSizes, where the real method
        /// asks the platform for them.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Default:
                    return 14;
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                default:
                    throw new ArgumentOutOfRangeException(nameof(size));
            }
        }

        /// <summary>
        /// A fixed 1080 by 1920 pixel screen at scale 3, so 1080 / 3 = 360 scaled units wide, where
        /// the real info reads the device's display.
        /// </summary>
        private sealed class StandInDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public enum DeviceOrientation
    {
        Portrait,
        Landscape,
        PortraitUp,
        PortraitDown,
        LandscapeLeft,
        LandscapeRight,
        Other
    }

    public abstract class DeviceInfo : INotifyPropertyChanged, IDisposable
    {
        private DeviceOrientation _currentOrientation;

        public event PropertyChangedEventHandler PropertyChanged;

        public DeviceOrientation CurrentOrientation
        {
            get => _currentOrientation;
            set
            {
                if (_currentOrientation == value)
                {
                    return;
                }

                _currentOrientation = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentOrientation)));
            }
        }

        public abstract Size PixelScreenSize { get; }

        public abstract Size ScaledScreenSize { get; }

        public abstract double ScalingFactor { get; }

        public void Dispose()
        {
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public interface IConfigPlatform
    {
    }

    public sealed class Android : IConfigPlatform
    {
    }

    public sealed class iOS : IConfigPlatform
    {
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public enum WindowSoftInputModeAdjust
    {
        Pan,
        Resize,
        Unspecified
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public enum UIModalPresentationStyle
    {
        FullScreen,
        FormSheet,
        Automatic,
        OverFullScreen,
        PageSheet
    }
}
