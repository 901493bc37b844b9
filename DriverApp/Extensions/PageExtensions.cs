/*
 * Runs a cancel command once, when a page, or the ancestor of it that was pushed, is popped from
 * its NavigationPage. A weak table keyed by page remembers which pages are already watched, so
 * repeated calls add no second subscription. The table holds each subscription no longer than its
 * page lives.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using ReactiveUI;
using Xamarin.Forms;

namespace DriverApp.Extensions
{
    public static class PageExtensions
    {
        private static readonly ConditionalWeakTable<Page, object> _watchedPages = new ConditionalWeakTable<Page, object>();

        public static void CancelOnPopped(this Page page, ReactiveCommand<Unit, Unit> cancel)
        {
            // Climbs parents to the element whose parent is the NavigationPage, which is the page
            // that was pushed. A page not inside a NavigationPage returns without being watched.
            Element pushedPage = page;
            while (pushedPage.Parent != null && !(pushedPage.Parent is NavigationPage))
            {
                pushedPage = pushedPage.Parent;
            }

            if (!(pushedPage.Parent is NavigationPage navigationPage))
            {
                return;
            }

            // This check comes after the NavigationPage is found, so a page called before it is
            // placed in one can still be watched on a later call.
            if (_watchedPages.TryGetValue(page, out _))
            {
                return;
            }

            // Take(1) ends the subscription after the first matching pop, which also detaches the
            // Popped handler.
            var subscription = Observable
                .FromEventPattern<NavigationEventArgs>(
                    handler => navigationPage.Popped += handler,
                    handler => navigationPage.Popped -= handler)
                .Where(x => x.EventArgs.Page == pushedPage)
                .Take(1)
                .Select(_ => Unit.Default)
                .InvokeCommand(cancel);

            _watchedPages.Add(page, subscription);
        }

        /// <summary>
        /// The type arguments only add constraints; the call forwards to the Page overload.
        /// </summary>
        public static void CancelOnPopped<TViewModel, TView>(this TView view, ReactiveCommand<Unit, Unit> cancel)
            where TViewModel : class
            where TView : Page, IViewFor<TViewModel>
        {
            CancelOnPopped(view, cancel);
        }
    }
}
