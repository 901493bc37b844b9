// Stand-in for Rg.Plugins.Popup's PopupNavigation: a real popup stack; a pushed popup appears over the application, a popped one disappears.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }

    internal class PopupNavigationImpl : IPopupNavigation
    {
        private readonly List<PopupPage> _popupStack = new List<PopupPage>();

        public event EventHandler<PopupNavigationEventArgs> Pushing;

        public event EventHandler<PopupNavigationEventArgs> Pushed;

        public event EventHandler<PopupNavigationEventArgs> Popping;

        public event EventHandler<PopupNavigationEventArgs> Popped;

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_popupStack)
                {
                    return _popupStack.ToList();
                }
            }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            lock (_popupStack)
            {
                if (_popupStack.Contains(page))
                {
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                }
            }

            Pushing?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            lock (_popupStack)
            {
                _popupStack.Add(page);
            }

            if (Application.Current != null)
            {
                page.Parent = Application.Current;
            }

            page.SendAppearing();
            Pushed?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            // No native view is created and no animation runs, so the task is already complete on
            // return; the plugin's task finishes only after the popup is shown.
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (_popupStack)
            {
                page = _popupStack.LastOrDefault() ?? throw new IndexOutOfRangeException("No Page in PopupStack");
            }

            return RemovePageAsync(page, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in Enumerable.Reverse(PopupStack))
            {
                await RemovePageAsync(page, animate);
            }
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            lock (_popupStack)
            {
                if (!_popupStack.Contains(page))
                {
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                }
            }

            Popping?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            page.SendDisappearing();
            lock (_popupStack)
            {
                _popupStack.Remove(page);
            }

            if (page.Parent == Application.Current)
            {
                page.Parent = null;
            }

            Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            return Task.CompletedTask;
        }
    }
}
