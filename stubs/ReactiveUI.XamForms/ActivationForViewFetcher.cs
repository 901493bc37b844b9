// Stand-in for ReactiveUI.XamForms' ActivationForViewFetcher: pages and cells activate on Appearing/Disappearing, views while visible.
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view)
        {
            return typeof(Page).GetTypeInfo().IsAssignableFrom(view.GetTypeInfo())
                || typeof(View).GetTypeInfo().IsAssignableFrom(view.GetTypeInfo())
                || typeof(Cell).GetTypeInfo().IsAssignableFrom(view.GetTypeInfo())
                ? 10
                : 0;
        }

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            var activation = GetActivationFor(view as ICanActivate)
                ?? GetActivationFor(view as Page)
                ?? GetActivationFor(view as View)
                ?? GetActivationFor(view as Cell)
                ?? Observable.Never<bool>();

            return activation.DistinctUntilChanged();
        }

        private static IObservable<bool> GetActivationFor(ICanActivate canActivate)
        {
            return canActivate?.Activated.Select(_ => true).Merge(canActivate.Deactivated.Select(_ => false));
        }

        private static IObservable<bool> GetActivationFor(Page page)
        {
            if (page == null)
            {
                return null;
            }

            var appearing = Observable.FromEventPattern<EventHandler, EventArgs>(h => page.Appearing += h, h => page.Appearing -= h).Select(_ => true);
            var disappearing = Observable.FromEventPattern<EventHandler, EventArgs>(h => page.Disappearing += h, h => page.Disappearing -= h).Select(_ => false);
            return Observable.Defer(() => page.HasAppeared ? Observable.Return(true) : Observable.Empty<bool>()).Concat(appearing.Merge(disappearing));
        }

        private static IObservable<bool> GetActivationFor(View view)
        {
            if (view == null)
            {
                return null;
            }

            return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(h => view.PropertyChanged += h, h => view.PropertyChanged -= h)
                .Where(e => e.EventArgs.PropertyName == nameof(VisualElement.IsVisible))
                .Select(_ => view.IsVisible)
                .StartWith(view.IsVisible);
        }

        private static IObservable<bool> GetActivationFor(Cell cell)
        {
            if (cell == null)
            {
                return null;
            }

            var appearing = Observable.FromEventPattern<EventHandler, EventArgs>(h => cell.Appearing += h, h => cell.Appearing -= h).Select(_ => true);
            var disappearing = Observable.FromEventPattern<EventHandler, EventArgs>(h => cell.Disappearing += h, h => cell.Disappearing -= h).Select(_ => false);
            return appearing.Merge(disappearing);
        }
    }
}
