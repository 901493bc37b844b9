// Stand-in for Xamarin.Forms' pages and navigation: Page (appearing, back button, alerts), ContentPage, NavigationPage with a real stack, TabbedPage, FlyoutPage, toolbar and menu items.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }

        IReadOnlyList<Page> ModalStack { get; }

        void InsertPageBefore(Page page, Page before);

        Task<Page> PopAsync();

        Task<Page> PopAsync(bool animated);

        Task<Page> PopModalAsync();

        Task<Page> PopModalAsync(bool animated);

        Task PopToRootAsync();

        Task PopToRootAsync(bool animated);

        Task PushAsync(Page page);

        Task PushAsync(Page page, bool animated);

        Task PushModalAsync(Page page);

        Task PushModalAsync(Page page, bool animated);

        void RemovePage(Page page);
    }

    internal sealed class NavigationProxy : INavigation
    {
        private readonly Element _owner;

        public NavigationProxy(Element owner)
        {
            _owner = owner;
        }

        public IReadOnlyList<Page> NavigationStack => FindNavigationPage()?.Stack ?? new List<Page>();

        public IReadOnlyList<Page> ModalStack => FindApplication()?.ModalStackInternal ?? new List<Page>();

        public void InsertPageBefore(Page page, Page before) => RequireNavigationPage().InsertPageBeforeCore(page, before);

        public Task<Page> PopAsync() => RequireNavigationPage().PopAsync();

        public Task<Page> PopAsync(bool animated) => RequireNavigationPage().PopAsync(animated);

        public Task<Page> PopModalAsync() => RequireApplication().PopModalCore();

        /// <summary>
        /// The animated flag is ignored here, as in the other modal overload, PushModalAsync(page,
        /// animated); in Xamarin.Forms it decides whether the modal transition animates.
        /// </summary>
        public Task<Page> PopModalAsync(bool animated) => RequireApplication().PopModalCore();

        public Task PopToRootAsync() => RequireNavigationPage().PopToRootAsync();

        public Task PopToRootAsync(bool animated) => RequireNavigationPage().PopToRootAsync(animated);

        public Task PushAsync(Page page) => RequireNavigationPage().PushAsync(page);

        public Task PushAsync(Page page, bool animated) => RequireNavigationPage().PushAsync(page, animated);

        public Task PushModalAsync(Page page) => RequireApplication().PushModalCore(page);

        public Task PushModalAsync(Page page, bool animated) => RequireApplication().PushModalCore(page);

        public void RemovePage(Page page) => RequireNavigationPage().RemovePageCore(page);

        private NavigationPage FindNavigationPage()
        {
            for (var element = _owner; element != null; element = element.Parent)
            {
                if (element is NavigationPage navigationPage)
                {
                    return navigationPage;
                }
            }

            return null;
        }

        private NavigationPage RequireNavigationPage()
        {
            return FindNavigationPage() ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
        }

        private Application FindApplication()
        {
            for (var element = _owner; element != null; element = element.Parent)
            {
                if (element is Application application)
                {
                    return application;
                }
            }

            return Application.Current;
        }

        private Application RequireApplication()
        {
            return FindApplication() ?? throw new InvalidOperationException("There is no Application to show a modal page on.");
        }
    }

    public sealed class DisplayedAlert
    {
        internal DisplayedAlert(Page page, string kind, string title, string message, string accept, string cancel, string destruction, IReadOnlyList<string> buttons)
        {
            Page = page;
            Kind = kind;
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
            Destruction = destruction;
            Buttons = buttons;
        }

        public Page Page { get; }

        public string Kind { get; }

        public string Title { get; }

        public string Message { get; }

        public string Accept { get; }

        public string Cancel { get; }

        public string Destruction { get; }

        public IReadOnlyList<string> Buttons { get; }

        public string Answer { get; internal set; }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page)
        {
            Page = page ?? throw new ArgumentNullException(nameof(page));
        }

        public Page Page { get; }
    }

    public class PoppedToRootEventArgs : NavigationEventArgs
    {
        public PoppedToRootEventArgs(Page page, IEnumerable<Page> poppedPages)
            : base(page)
        {
            PoppedPages = poppedPages ?? throw new ArgumentNullException(nameof(poppedPages));
        }

        public IEnumerable<Page> PoppedPages { get; }
    }

    public class BackButtonPressedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public interface IPageContainer<out T>
        where T : Page
    {
        T CurrentPage { get; }
    }

    public class Page : VisualElement, ILayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);

        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);

        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(Page), null);

        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));

        private static readonly object AlertLock = new object();
        private static readonly List<DisplayedAlert> Alerts = new List<DisplayedAlert>();
        private readonly ObservableCollection<ToolbarItem> _toolbarItems = new ObservableCollection<ToolbarItem>();
        private bool _hasAppeared;

        public Page()
        {
            _toolbarItems.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (ToolbarItem item in e.OldItems)
                    {
                        item.Parent = null;
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (ToolbarItem item in e.NewItems)
                    {
                        item.Parent = this;
                    }
                }
            };
            Navigation = new NavigationProxy(this);
        }

        public event EventHandler Appearing;

        public event EventHandler Disappearing;

        public event EventHandler LayoutChanged;

        /// <summary>
        /// DisplayedAlerts, AlertAnswer and ClearDisplayedAlerts exist only in this stub and have
        /// no counterpart in Xamarin.Forms: dialogs are logged in a process-wide list rather than
        /// shown on screen.
        /// </summary>
        public static IReadOnlyList<DisplayedAlert> DisplayedAlerts
        {
            get
            {
                lock (AlertLock)
                {
                    return Alerts.ToList();
                }
            }
        }

        public static Func<DisplayedAlert, string> AlertAnswer { get; set; }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public ImageSource BackgroundImageSource
        {
            get => (ImageSource)GetValue(BackgroundImageSourceProperty);
            set => SetValue(BackgroundImageSourceProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public IList<ToolbarItem> ToolbarItems => _toolbarItems;

        public bool HasAppeared => _hasAppeared;

        internal override IEnumerable<Element> TreeChildren
        {
            get
            {
                var titleView = NavigationPage.GetTitleView(this);
                var children = base.TreeChildren.Concat(_toolbarItems);
                return titleView == null ? children : children.Concat(new Element[] { titleView });
            }
        }

        public static void ClearDisplayedAlerts()
        {
            lock (AlertLock)
            {
                Alerts.Clear();
            }
        }

        /// <summary>
        /// Unlike Xamarin.Forms, where the task completes only when the user dismisses the platform
        /// dialog, this records the alert and returns a task that has already completed.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Record(new DisplayedAlert(this, "Alert", title, message, null, cancel, null, new[] { cancel }));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gives true only when the AlertAnswer reply equals accept. With no AlertAnswer set it
        /// always gives false at once, whereas Xamarin.Forms waits for the user's tap.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var alert = Record(new DisplayedAlert(this, "Alert", title, message, accept, cancel, null, new[] { accept, cancel }));
            return Task.FromResult(alert.Answer != null && alert.Answer == accept);
        }

        /// <summary>
        /// Returns at once with the AlertAnswer reply, or with cancel when there is none, instead
        /// of waiting for a choice as Xamarin.Forms does.
        /// </summary>
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var alert = Record(new DisplayedAlert(this, "ActionSheet", title, null, null, cancel, destruction, buttons ?? new string[0]));
            return Task.FromResult(alert.Answer ?? cancel);
        }

        /// <summary>
        /// placeholder, maxLength, keyboard and initialValue are ignored here; Xamarin.Forms uses
        /// them to set up the prompt's entry. Without an AlertAnswer the result is null.
        /// </summary>
        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null,
            int maxLength = -1, Keyboard keyboard = null, string initialValue = "")
        {
            var alert = Record(new DisplayedAlert(this, "Prompt", title, message, accept, cancel, null, new[] { accept, cancel }));
            return Task.FromResult(alert.Answer);
        }

        public void SendAppearing()
        {
            if (_hasAppeared)
            {
                return;
            }

            _hasAppeared = true;
            AttachPlatform();
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            foreach (var page in VisibleChildPages().ToList())
            {
                page.SendAppearing();
            }

            FindApplication()?.OnPageAppearing(this);
        }

        public void SendDisappearing()
        {
            if (!_hasAppeared)
            {
                return;
            }

            foreach (var page in VisibleChildPages().ToList())
            {
                page.SendDisappearing();
            }

            _hasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
            FindApplication()?.OnPageDisappearing(this);
        }

        /// <summary>
        /// In Xamarin.Forms this only calls OnBackButtonPressed, and popping is done by the
        /// NavigationPage's own handler. Here the page pops its parent NavigationPage itself, so
        /// calling it directly on the top page of a stack deeper than one also pops.
        /// </summary>
        public bool SendBackButtonPressed()
        {
            if (OnBackButtonPressed())
            {
                return true;
            }

            if (Parent is NavigationPage navigationPage && navigationPage.CurrentPage == this && navigationPage.StackDepth > 1)
            {
                navigationPage.PopAsync();
                return true;
            }

            if (Parent is Application application && application.ModalStackInternal.LastOrDefault() == this)
            {
                application.PopModalCore();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Here this only raises LayoutChanged; Xamarin.Forms' ForceLayout runs a layout pass again
        /// for the page's current size.
        /// </summary>
        public void ForceLayout()
        {
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        protected virtual bool OnBackButtonPressed()
        {
            var application = Parent as Application;
            if (application == null || application.MainPage == this || !application.ModalStackInternal.Contains(this))
            {
                return false;
            }

            application.PopModalCore();
            return true;
        }

        /// <summary>
        /// Empty in this stub, so no child is positioned; in Xamarin.Forms, Page lays its children
        /// out within the given rectangle.
        /// </summary>
        protected virtual void LayoutChildren(double x, double y, double width, double height)
        {
        }

        internal virtual IEnumerable<Page> VisibleChildPages()
        {
            return Enumerable.Empty<Page>();
        }

        internal Application FindApplication()
        {
            for (var element = Parent; element != null; element = element.Parent)
            {
                if (element is Application application)
                {
                    return application;
                }
            }

            return null;
        }

        internal static void ShowInContainer(Page container, Page oldPage, Page newPage)
        {
            if (container.HasAppeared)
            {
                oldPage?.SendDisappearing();
                newPage?.SendAppearing();
            }
        }

        private static DisplayedAlert Record(DisplayedAlert alert)
        {
            var responder = AlertAnswer;
            alert.Answer = responder?.Invoke(alert);
            lock (AlertLock)
            {
                Alerts.Add(alert);
            }

            return alert;
        }
    }

    public class TemplatedPage : Page, IControlTemplated
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null,
            propertyChanged: (b, o, n) => ((TemplatedPage)b).TemplateHost.OnControlTemplateChanged((ControlTemplate)n));

        public TemplatedPage()
        {
            TemplateHost = new ControlTemplateHost(this);
        }

        public ControlTemplate ControlTemplate
        {
            get => (ControlTemplate)GetValue(ControlTemplateProperty);
            set => SetValue(ControlTemplateProperty, value);
        }

        internal ControlTemplateHost TemplateHost { get; }

        protected virtual void OnApplyTemplate()
        {
        }

        protected object GetTemplateChild(string name)
        {
            return TemplateHost.GetTemplateChild(name);
        }

        internal void RaiseApplyTemplate()
        {
            OnApplyTemplate();
        }
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((ContentPage)b).OnContentChanged((View)o, (View)n));

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        private void OnContentChanged(View oldContent, View newContent)
        {
            if (TemplateHost.IsTemplated)
            {
                return;
            }

            if (oldContent != null)
            {
                RemoveLogicalChild(oldContent);
            }

            if (newContent != null)
            {
                AddLogicalChild(newContent);
            }
        }
    }

    public interface INavigationPageController
    {
        event EventHandler<NavigationRequestedEventArgs> InsertPageBeforeRequested;

        event EventHandler<NavigationRequestedEventArgs> PopRequested;

        event EventHandler<NavigationRequestedEventArgs> PopToRootRequested;

        event EventHandler<NavigationRequestedEventArgs> PushRequested;

        event EventHandler<NavigationRequestedEventArgs> RemovePageRequested;

        int StackDepth { get; }
    }

    public class NavigationPage : Page, IPageContainer<Page>, INavigationPageController
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(Page), true);

        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);

        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(Page), null);

        public static readonly BindableProperty TitleIconImageSourceProperty = BindableProperty.CreateAttached("TitleIconImageSource", typeof(ImageSource), typeof(NavigationPage), null);

        public static readonly BindableProperty IconColorProperty = BindableProperty.CreateAttached("IconColor", typeof(Color), typeof(Page), Color.Default);

        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null,
            propertyChanged: (b, o, n) => OnTitleViewChanged((Element)b, (View)o, (View)n));

        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);

        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);

        private readonly List<Page> _stack = new List<Page>();

        public NavigationPage()
        {
            Navigation = new NavigationProxy(this);
        }

        public NavigationPage(Page root)
            : this()
        {
            PushPage(root);
        }

        public event EventHandler<NavigationEventArgs> Pushed;

        public event EventHandler<NavigationEventArgs> Popped;

        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        public event EventHandler<NavigationRequestedEventArgs> InsertPageBeforeRequested;

        public event EventHandler<NavigationRequestedEventArgs> PopRequested;

        public event EventHandler<NavigationRequestedEventArgs> PopToRootRequested;

        public event EventHandler<NavigationRequestedEventArgs> PushRequested;

        public event EventHandler<NavigationRequestedEventArgs> RemovePageRequested;

        public Color BarBackgroundColor
        {
            get => (Color)GetValue(BarBackgroundColorProperty);
            set => SetValue(BarBackgroundColorProperty, value);
        }

        public Color BarTextColor
        {
            get => (Color)GetValue(BarTextColorProperty);
            set => SetValue(BarTextColorProperty, value);
        }

        public Page CurrentPage => _stack.LastOrDefault();

        public Page RootPage => _stack.FirstOrDefault();

        public int StackDepth => _stack.Count;

        internal IReadOnlyList<Page> Stack => _stack.ToList();

        internal override IEnumerable<Element> LogicalChildrenInternal => _stack;

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);

        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);

        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);

        public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);

        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);

        public static ImageSource GetTitleIconImageSource(BindableObject bindable) => (ImageSource)bindable.GetValue(TitleIconImageSourceProperty);

        public static void SetTitleIconImageSource(BindableObject bindable, ImageSource value) => bindable.SetValue(TitleIconImageSourceProperty, value);

        public static Color GetIconColor(BindableObject bindable) => (Color)bindable.GetValue(IconColorProperty);

        public static void SetIconColor(BindableObject bindable, Color value) => bindable.SetValue(IconColorProperty, value);

        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);

        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);

        public Task PushAsync(Page page)
        {
            return PushAsync(page, true);
        }

        /// <summary>
        /// Returns a completed task straight away and never reads the Task on the
        /// NavigationRequestedEventArgs it raises; in Xamarin.Forms the push waits for a Task that
        /// a handler sets there.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            if (page.Parent != null || _stack.Contains(page))
            {
                throw new InvalidOperationException("Page must not already have a parent.");
            }

            var previous = CurrentPage;
            PushRequested?.Invoke(this, new NavigationRequestedEventArgs(page, animated));
            if (HasAppeared)
            {
                previous?.SendDisappearing();
            }

            PushPage(page);
            if (HasAppeared)
            {
                page.SendAppearing();
            }

            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            return PopAsync(true);
        }

        /// <summary>
        /// Like PushAsync here, the pop completes synchronously without awaiting any Task a
        /// PopRequested handler sets, which Xamarin.Forms awaits before finishing.
        /// </summary>
        public Task<Page> PopAsync(bool animated)
        {
            if (_stack.Count <= 1)
            {
                return Task.FromResult<Page>(null);
            }

            var page = CurrentPage;
            PopRequested?.Invoke(this, new NavigationRequestedEventArgs(page, animated));
            page.SendDisappearing();
            RemoveFromStack(page);
            if (HasAppeared)
            {
                CurrentPage?.SendAppearing();
            }

            OnPropertyChanged(nameof(CurrentPage));
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return Task.FromResult(page);
        }

        public Task PopToRootAsync()
        {
            return PopToRootAsync(true);
        }

        public Task PopToRootAsync(bool animated)
        {
            if (_stack.Count <= 1)
            {
                return Task.CompletedTask;
            }

            var root = RootPage;
            var popped = _stack.Skip(1).ToList();
            PopToRootRequested?.Invoke(this, new NavigationRequestedEventArgs(root, animated));
            CurrentPage.SendDisappearing();
            foreach (var page in Enumerable.Reverse(popped))
            {
                RemoveFromStack(page);
            }

            if (HasAppeared)
            {
                root.SendAppearing();
            }

            OnPropertyChanged(nameof(CurrentPage));
            PoppedToRoot?.Invoke(this, new PoppedToRootEventArgs(root, popped));
            return Task.CompletedTask;
        }

        internal void InsertPageBeforeCore(Page page, Page before)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            var index = _stack.IndexOf(before);
            if (index < 0)
            {
                throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            }

            if (_stack.Contains(page))
            {
                throw new ArgumentException("Cannot insert page which is already in the navigation stack");
            }

            InsertPageBeforeRequested?.Invoke(this, new NavigationRequestedEventArgs(page, before, false));
            _stack.Insert(index, page);
            OnChildAdded(page);
            if (index == 0)
            {
                OnPropertyChanged(nameof(RootPage));
            }
        }

        internal void RemovePageCore(Page page)
        {
            if (page == CurrentPage && _stack.Count > 1)
            {
                PopAsync();
                return;
            }

            if (!_stack.Contains(page))
            {
                throw new ArgumentException("Page to remove must be contained on this Navigation Page");
            }

            if (page == RootPage && _stack.Count == 1)
            {
                throw new InvalidOperationException("Cannot remove root page when it is also the currently displayed page.");
            }

            RemovePageRequested?.Invoke(this, new NavigationRequestedEventArgs(page, true));
            RemoveFromStack(page);
        }

        protected override bool OnBackButtonPressed()
        {
            var current = CurrentPage;
            return current != null && current.SendBackButtonPressed();
        }

        internal override IEnumerable<Page> VisibleChildPages()
        {
            var current = CurrentPage;
            return current == null ? Enumerable.Empty<Page>() : new[] { current };
        }

        private void PushPage(Page page)
        {
            _stack.Add(page);
            OnChildAdded(page);
            OnPropertyChanged(nameof(CurrentPage));
            if (_stack.Count == 1)
            {
                OnPropertyChanged(nameof(RootPage));
            }
        }

        private void RemoveFromStack(Page page)
        {
            var index = _stack.IndexOf(page);
            _stack.RemoveAt(index);
            OnChildRemoved(page, index);
        }

        private static void OnTitleViewChanged(Element bindable, View oldView, View newView)
        {
            if (oldView != null && oldView.Parent == bindable)
            {
                oldView.Parent = null;
            }

            if (newView != null)
            {
                newView.Parent = bindable;
            }
        }
    }

    [ContentProperty(nameof(Children))]
    public abstract class MultiPage<T> : Page, IPageContainer<T>
        where T : Page
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(MultiPage<>), null, BindingMode.TwoWay);

        private readonly ObservableCollection<T> _children = new ObservableCollection<T>();
        private T _currentPage;

        protected MultiPage()
        {
            _children.CollectionChanged += OnChildrenChanged;
        }

        public event EventHandler CurrentPageChanged;

        public event EventHandler<NotifyCollectionChangedEventArgs> PagesChanged;

        public IList<T> Children => _children;

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public T CurrentPage
        {
            get => _currentPage;
            set
            {
                if (_currentPage == value)
                {
                    return;
                }

                if (value != null && !_children.Contains(value))
                {
                    throw new ArgumentException("Page is not a child of this MultiPage", nameof(value));
                }

                var previous = _currentPage;
                OnPropertyChanging();
                _currentPage = value;
                ShowInContainer(this, previous, value);
                OnPropertyChanged();
                SelectedItem = value;
                OnCurrentPageChanged();
            }
        }

        internal override IEnumerable<Element> LogicalChildrenInternal => _children;

        protected virtual void OnCurrentPageChanged()
        {
            CurrentPageChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override bool OnBackButtonPressed()
        {
            return CurrentPage != null && CurrentPage.SendBackButtonPressed();
        }

        internal override IEnumerable<Page> VisibleChildPages()
        {
            return CurrentPage == null ? Enumerable.Empty<Page>() : new Page[] { CurrentPage };
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T page in e.OldItems)
                {
                    if (page == _currentPage)
                    {
                        CurrentPage = _children.FirstOrDefault();
                    }

                    page.SendDisappearing();
                    OnChildRemoved(page, e.OldStartingIndex);
                }
            }

            if (e.NewItems != null)
            {
                foreach (T page in e.NewItems)
                {
                    OnChildAdded(page);
                }
            }

            if (_currentPage == null && _children.Count > 0)
            {
                CurrentPage = _children[0];
            }

            PagesChanged?.Invoke(this, e);
        }
    }

    public class TabbedPage : MultiPage<Page>
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(TabbedPage), Color.Default);

        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(TabbedPage), Color.Default);

        public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create(nameof(SelectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);

        public static readonly BindableProperty UnselectedTabColorProperty = BindableProperty.Create(nameof(UnselectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);

        public Color BarBackgroundColor
        {
            get => (Color)GetValue(BarBackgroundColorProperty);
            set => SetValue(BarBackgroundColorProperty, value);
        }

        public Color BarTextColor
        {
            get => (Color)GetValue(BarTextColorProperty);
            set => SetValue(BarTextColorProperty, value);
        }

        public Color SelectedTabColor
        {
            get => (Color)GetValue(SelectedTabColorProperty);
            set => SetValue(SelectedTabColorProperty, value);
        }

        public Color UnselectedTabColor
        {
            get => (Color)GetValue(UnselectedTabColorProperty);
            set => SetValue(UnselectedTabColorProperty, value);
        }
    }

    public interface IFlyoutPageController
    {
        event EventHandler<BackButtonPressedEventArgs> BackButtonPressed;

        bool CanChangeIsPresented { get; set; }
    }

    public interface IMasterDetailPageController
    {
        event EventHandler<BackButtonPressedEventArgs> BackButtonPressed;
    }

    public class FlyoutPage : Page, IFlyoutPageController
    {
        public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create(nameof(IsPresented), typeof(bool), typeof(FlyoutPage), false,
            propertyChanged: (b, o, n) => ((FlyoutPage)b).IsPresentedChanged?.Invoke(b, EventArgs.Empty));

        private Page _flyout;
        private Page _detail;

        public event EventHandler IsPresentedChanged;

        public event EventHandler<BackButtonPressedEventArgs> BackButtonPressed;

        public bool CanChangeIsPresented { get; set; } = true;

        public Page Flyout
        {
            get => _flyout;
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                if (value.Title == null)
                {
                    throw new InvalidOperationException("Title property must be set on Flyout page");
                }

                ReplacePage(ref _flyout, value);
            }
        }

        public Page Detail
        {
            get => _detail;
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                ReplacePage(ref _detail, value);
            }
        }

        public bool IsPresented
        {
            get => (bool)GetValue(IsPresentedProperty);
            set => SetValue(IsPresentedProperty, value);
        }

        internal override IEnumerable<Element> LogicalChildrenInternal => new Element[] { _flyout, _detail }.Where(p => p != null);

        public virtual bool ShouldShowToolbarButton()
        {
            return true;
        }

        protected override bool OnBackButtonPressed()
        {
            if (IsPresented)
            {
                IsPresented = false;
                return true;
            }

            var args = new BackButtonPressedEventArgs();
            BackButtonPressed?.Invoke(this, args);
            if (args.Handled)
            {
                return true;
            }

            return Detail != null && Detail.SendBackButtonPressed();
        }

        internal override IEnumerable<Page> VisibleChildPages()
        {
            return new[] { _flyout, _detail }.Where(p => p != null);
        }

        private void ReplacePage(ref Page field, Page value)
        {
            var old = field;
            if (old == value)
            {
                return;
            }

            OnPropertyChanging(old == _flyout ? nameof(Flyout) : nameof(Detail));
            if (old != null)
            {
                if (HasAppeared)
                {
                    old.SendDisappearing();
                }

                field = null;
                OnChildRemoved(old, 0);
            }

            field = value;
            OnChildAdded(value);
            if (HasAppeared)
            {
                value.SendAppearing();
            }

            OnPropertyChanged(ReferenceEquals(field, _flyout) ? nameof(Flyout) : nameof(Detail));
        }
    }

    public class MenuItem : BaseMenuItem
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem), null);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem), null,
            propertyChanged: (b, o, n) => ((MenuItem)b).OnCommandChanged((ICommand)o, (ICommand)n));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItem), null,
            propertyChanged: (b, o, n) => ((MenuItem)b).UpdateEnabled());

        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(MenuItem), null);

        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

        public event EventHandler Clicked;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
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

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public void Activate()
        {
            if (!IsEnabled)
            {
                return;
            }

            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }

            OnClicked();
        }

        protected virtual void OnClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        private void OnCommandChanged(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
            {
                oldCommand.CanExecuteChanged -= OnCanExecuteChanged;
            }

            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += OnCanExecuteChanged;
            }

            UpdateEnabled();
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            SetValueFromBinding(IsEnabledProperty, Command?.CanExecute(CommandParameter) ?? true);
        }
    }

    public abstract class BaseMenuItem : Element
    {
    }

    public enum ToolbarItemOrder
    {
        Default,
        Primary,
        Secondary
    }

    public class ToolbarItem : MenuItem
    {
        public ToolbarItem()
        {
        }

        public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
        {
            Text = name;
            IconImageSource = icon;
            Order = order;
            Priority = priority;
            if (activated != null)
            {
                Clicked += (s, e) => activated();
            }
        }

        [Obsolete("Activated is obsolete as of version 1.3.0. Please use Clicked instead.")]
        public event EventHandler Activated;

        public ToolbarItemOrder Order { get; set; }

        public int Priority { get; set; }

        protected override void OnClicked()
        {
            base.OnClicked();
#pragma warning disable 618
            Activated?.Invoke(this, EventArgs.Empty);
#pragma warning restore 618
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public class NavigationRequestedEventArgs : NavigationEventArgs
    {
        public NavigationRequestedEventArgs(Page page, bool animated, bool realize = true)
            : base(page)
        {
            Animated = animated;
            Realize = realize;
        }

        public NavigationRequestedEventArgs(Page page, Page before, bool animated)
            : this(page, animated)
        {
            BeforePage = before;
        }

        public bool Animated { get; set; }

        public Page BeforePage { get; set; }

        public bool Realize { get; set; }

        public Task<bool> Task { get; set; }
    }
}
