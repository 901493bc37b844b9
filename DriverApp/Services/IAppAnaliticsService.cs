/*
 * Analytics contract for named events and pages, implemented by AppAnaliticsService.
 */
namespace DriverApp.Services
{
    public interface IAppAnaliticsService
    {
        void TrackEvent(string eventName);

        void TrackPage(string pageName);
    }
}
