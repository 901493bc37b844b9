/*
 * Lets ReactiveUI activation drive ordinary VisualElements through a ViewLifecycleEffect attached
 * to each element. ReactiveUI asks each registered fetcher for an affinity and picks the highest.
 * This fetcher claims 20 only for VisualElements that are not pages and not ICanActivate, and it
 * returns 0 for everything else.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DriverApp.Effects;
using DriverApp.Extensions;
using ReactiveUI;
using Xamarin.Forms;

namespace DriverApp.Services.Implementations
{
    [SuppressMessage("Microsoft.Usage", "CA2213: Disposable fields should be disposed")]
    internal class ViewLifecycleActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view)
        {
            // These checks run before the VisualElement check, so pages and ICanActivate views
            // that are also VisualElements still get 0.
            if (view.IsAssignableTo<ICanActivate>())
            {
                return 0;
            }

            if (view.IsAssignableTo<Page>())
            {
                return 0;
            }

            if (view.IsAssignableTo<Cell>())
            {
                return 0;
            }

            if (view.IsAssignableTo<VisualElement>())
            {
                // Make this better than other built-ins
                return 20;
            }

            return 0;
        }

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            if (view is VisualElement element)
            {
                // The effect is fetched or added only when someone subscribes, and disposing
                // returns only the effect subscription. DistinctUntilChanged drops repeats, so a
                // sequence true, true, false emits true, false.
                return Observable.Create<bool>(o =>
                    {
                        var effect = ViewLifecycleEffect.GetOrAdd(element);
                        var subscription = effect.IsActiveObservable.Subscribe(o);
                        return subscription;
                    })
                    .DistinctUntilChanged();
            }
            // Non-VisualElement views get null; their affinity is 0, matching the fact that this
            // fetcher has no activation for them.
            return null;
        }
    }
}
