/*
 * Acts as an in-process event hub. Producers call the On… methods of the concrete
 * DriverServiceEvents, and consumers subscribe through the read-only IObservable properties of
 * IDriverServiceEvents. Each event kind has its own Rx subject, and the small classes below are
 * the payloads carried on them. Activity-detail and autograph refreshes replay their latest value
 * to late subscribers. Schedule, failure, en-route and arrived events reach only those subscribed
 * when they are raised.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using DriverApp.Domain;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services.Events
{
    /// <summary>
    /// Exposes subscription only; publishing needs the concrete class, whose On… methods are not
    /// part of this interface.
    /// </summary>
    public interface IDriverServiceEvents
    {
        IObservable<IEnumerable<TowingOrder>> ScheduleRefreshed { get; }
        IObservable<ActivityDetailsRefreshedEvent> ActivityDetailsRefreshed { get; }
        IObservable<ActivityDetailsRefreshFailedEvent> ActivityDetailsRefreshFailed { get; }
        IObservable<SalvorAutographRefreshedEvent> SalvorAutographRefreshed { get; }
        IObservable<ReportedEnrouteEvent> ReportedEnroute { get; }
        IObservable<ReportedArrivedEvent> ReportedArrived { get; }
    }

    public class DriverServiceEvents : IDriverServiceEvents
    {
        /// <summary>
        /// A plain Subject keeps nothing, so a schedule published before anyone subscribes is lost.
        /// </summary>
        private readonly Subject<IEnumerable<TowingOrder>> _scheduleRefreshed = new Subject<IEnumerable<TowingOrder>>();
        /// <summary>
        /// Buffer size 1 keeps just the latest refreshed activity, so a screen that subscribes
        /// after the refresh still receives it; an older event is dropped when a newer one arrives.
        /// </summary>
        private readonly ReplaySubject<ActivityDetailsRefreshedEvent> _activityDetailsRefreshed = new ReplaySubject<ActivityDetailsRefreshedEvent>(1);
        private readonly Subject<ActivityDetailsRefreshFailedEvent> _activityDetailsRefreshFailed = new Subject<ActivityDetailsRefreshFailedEvent>();
        private readonly ReplaySubject<SalvorAutographRefreshedEvent> _salvorAutographRefreshed = new ReplaySubject<SalvorAutographRefreshedEvent>(1);
        private readonly Subject<ReportedEnrouteEvent> _reportedEnroute = new Subject<ReportedEnrouteEvent>();
        private readonly Subject<ReportedArrivedEvent> _reportedArrived = new Subject<ReportedArrivedEvent>();

        public IObservable<IEnumerable<TowingOrder>> ScheduleRefreshed => _scheduleRefreshed;
        public IObservable<ActivityDetailsRefreshedEvent> ActivityDetailsRefreshed => _activityDetailsRefreshed;
        public IObservable<ActivityDetailsRefreshFailedEvent> ActivityDetailsRefreshFailed => _activityDetailsRefreshFailed;
        public IObservable<SalvorAutographRefreshedEvent> SalvorAutographRefreshed => _salvorAutographRefreshed;
        public IObservable<ReportedEnrouteEvent> ReportedEnroute => _reportedEnroute;
        public IObservable<ReportedArrivedEvent> ReportedArrived => _reportedArrived;

        /// <summary>
        /// OnNext runs subscribers synchronously on the caller's thread, so a slow or throwing
        /// subscriber affects the code that raised the event.
        /// </summary>
        public void OnScheduleRefreshed(IEnumerable<TowingOrder> orders) => _scheduleRefreshed.OnNext(orders);
        public void OnActivityDetailsRefreshed(ActivityDetailsRefreshedEvent e) => _activityDetailsRefreshed.OnNext(e);
        public void OnActivityDetailsRefreshFailed(ActivityDetailsRefreshFailedEvent e) => _activityDetailsRefreshFailed.OnNext(e);
        public void OnSalvorAutographRefreshed(SalvorAutographRefreshedEvent e) => _salvorAutographRefreshed.OnNext(e);
        public void OnReportedEnroute(ReportedEnrouteEvent e) => _reportedEnroute.OnNext(e);
        public void OnReportedArrived(ReportedArrivedEvent e) => _reportedArrived.OnNext(e);
    }

    public class ActivityDetailsRefreshedEvent
    {
        public Guid ActivityId { get; set; }
        public Api.Dto.DriverActivity Activity { get; set; }
    }

    /// <summary>
    /// Carries the ApiException that made the refresh of ActivityId fail; nothing is replayed, so
    /// only current subscribers see it.
    /// </summary>
    public class ActivityDetailsRefreshFailedEvent
    {
        public Guid ActivityId { get; set; }
        public ApiException Exception { get; set; }
    }

    public class SalvorAutographRefreshedEvent
    {
        public string Autograph { get; set; }
    }

    public class ReportedEnrouteEvent
    {
        public Guid ActivityId { get; set; }
        public Guid OrderId { get; set; }
        public bool IsIm { get; set; }
        public VehicleLocation Destination { get; set; }
        public string LicensePlate { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public bool LicensePlateIsForeign { get; set; }
        public JobActivityType ActivityType { get; set; }
    }

    public class ReportedArrivedEvent
    {
        public Guid ActivityId { get; set; }
        public Guid OrderId { get; set; }
        public bool IsIm { get; set; }
    }
}
