/*
 * Lets code observe whether a visual element is loaded. GetOrAdd attaches at most one
 * ViewLifecycleEffect per element. RaiseLoaded and RaiseUnloaded push true and false into a
 * subject, and IsActiveObservable exposes that subject.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Xamarin.Forms;
using ReactiveUI;
using DriverApp.Extensions;

namespace DriverApp.Effects
{
    public class ViewLifecycleEffect : RoutingEffect
    {
        public IObservable<bool> IsActiveObservable
        {
            // Each access builds a new filtered view of the subject, and DistinctUntilChanged
            // drops repeats for each subscriber, so two RaiseLoaded calls in a row emit true only
            // once. A subscriber never receives values raised before it subscribed.
            get { return _activationSubject.AsObservable().DistinctUntilChanged(); }
        }

        private readonly Subject<bool> _activationSubject = new Subject<bool>();

        /// <summary>
        /// The private constructor forces creation through GetOrAdd. The resolve name passed to
        /// RoutingEffect joins DriverApp and the class name with a dot.
        /// </summary>
        private ViewLifecycleEffect()
            : base("DriverApp." + nameof(ViewLifecycleEffect))
        {

        }

        public void RaiseLoaded()
        {
            _activationSubject.OnNext(true);
        }

        public void RaiseUnloaded()
        {
            _activationSubject.OnNext(false);
        }

        public static ViewLifecycleEffect GetOrAdd(VisualElement element)
        {
            // Reusing an existing effect keeps one subject per element, so every subscriber to
            // that element sees the same events.
            var effect = element.Effects.OfType<ViewLifecycleEffect>().FirstOrDefault();

            if (effect == null)
            {
                effect = new ViewLifecycleEffect();

                element.Effects.Add(effect);
            }

            return effect;
        }
    }
    
}
