/*
 * Wraps the INotifyPropertyChanged and INotifyPropertyChanging events as observables of their
 * event args, and adds AsUnit for when only the occurrence of an event matters.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;

namespace DriverApp.Extensions
{
    public static class ObservePropertyChangedExtensions
    {
        public static IObservable<PropertyChangedEventArgs> WhenPropertyChanged(this INotifyPropertyChanged source)
        {
            // Every property change is emitted, with no filtering by name; the handler is attached
            // per subscription and detached when the subscription is disposed.
            return Observable
                .FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                    h => source.PropertyChanged += h,
                    h => source.PropertyChanged -= h)
                .Select(x => x.EventArgs);
        }

        /// <summary>
        /// Only events whose PropertyName equals propertyName exactly, with case sensitivity, pass
        /// through. An event with a null or empty name is dropped.
        /// </summary>
        public static IObservable<PropertyChangingEventArgs> WhenPropertyChanging<T>(this T source, string propertyName) where T : INotifyPropertyChanging
        {
            return Observable
                .FromEventPattern<PropertyChangingEventHandler, PropertyChangingEventArgs>(
                    h => source.PropertyChanging += h,
                    h => source.PropertyChanging -= h)
                .Where(x => string.Equals(x.EventArgs.PropertyName, propertyName, StringComparison.Ordinal))
                .Select(x => x.EventArgs);
        }

        /// <summary>
        /// Replaces each value with Unit.Default, e.g. turning a stream of property args into one
        /// Unit per event.
        /// </summary>
        public static IObservable<Unit> AsUnit<T>(this IObservable<T> source) => source.Select(_ => Unit.Default);
    }
}
