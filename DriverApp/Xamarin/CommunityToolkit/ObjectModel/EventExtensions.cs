/*
 * Exposes ObservableObject.PropertyChanged as an Rx observable, obtained through the Events()
 * extension method. Subscribing attaches a PropertyChangedEventHandler that forwards only the
 * event args, so subscribers see the changed property name but not the sender. Disposing the
 * subscription removes that handler again.
 */
using Xamarin.CommunityToolkit.ObjectModel;
using System;

namespace Xamarin.CommunityToolkit.ObjectModel {
public static class EventExtensions { 	public static RxObservableObjectEvents Events(this ObservableObject item) => new RxObservableObjectEvents(item);
}

public class RxObservableObjectEvents
{
        private readonly ObservableObject _data;

        public RxObservableObjectEvents(ObservableObject data)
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
