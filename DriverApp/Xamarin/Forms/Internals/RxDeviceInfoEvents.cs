/*
 * Wraps a DeviceInfo so its PropertyChanged event can be consumed as an Rx observable of
 * PropertyChangedEventArgs. Subscribing adds a handler that forwards only the args and drops the
 * sender, and disposing the subscription removes it. Nothing is attached to the DeviceInfo until
 * someone subscribes.
 */
using System.ComponentModel;

namespace Xamarin.Forms.Internals
{
    public class RxDeviceInfoEvents
    {
        private readonly DeviceInfo _data;

        public RxDeviceInfoEvents(DeviceInfo data)
        {
            _data = data;
        }

        public System.IObservable<System.ComponentModel.PropertyChangedEventArgs> PropertyChanged
            => System.Reactive.Linq.Observable.FromEvent<System.ComponentModel.PropertyChangedEventHandler, System.ComponentModel.PropertyChangedEventArgs>(eventHandler =>
            {
                return new System.ComponentModel.PropertyChangedEventHandler( (sender, e) =>
                {
                    eventHandler(e);
                });
            }, x =>
            {
                _data.PropertyChanged += x;
            }, x =>
            {
                _data.PropertyChanged -= x;
            });
    }
}
