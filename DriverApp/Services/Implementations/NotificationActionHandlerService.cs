/*
 * Turns an incoming notification action into a navigation call, choosing by the action's runtime
 * type. Each case builds any parameter it needs and delegates to INavigationService. Actions of
 * any other type complete without doing anything.
 */
using System;
using System.Threading.Tasks;
using DriverApp.Models;
using DriverApp.Models.Notification;
using DriverApp.Services.Interfaces;

namespace DriverApp.Services.Implementations
{
    public class NotificationActionHandlerService : INotificationActionHandlerService
    {
        private readonly INavigationService _navigationService;

        public NotificationActionHandlerService(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public Task HandleNotificationAction(INotificationAction action)
        {
            // A null action matches no type pattern, so it also ends in the completed task.
            return action switch
            {
                OpenDetails openDetails => Handle(openDetails),
                OpenImDetails openImDetails => Handle(openImDetails),
                OpenNightModePlanning openNightModePlanning => Handle(openNightModePlanning),
                OpenPlanning openPlanning => Handle(openPlanning),
                _ => Task.CompletedTask
            };
        }

        private Task Handle(OpenNightModePlanning openNightModePlanning)
        {
            return _navigationService.OpenNightModePlanning();
        }

        private Task Handle(OpenPlanning openPlanning)
        {
            return _navigationService.OpenPlanning();
        }

        private Task Handle(OpenImDetails openImDetails)
        {
            // Only the activity id comes from the notification; ForIm receives Guid.Empty for its
            // second argument.
            var parameter = ActivityIdParameter.ForIm(openImDetails.ActivityId, Guid.Empty);
            return _navigationService.OpenImActivity(parameter);
        }

        private Task Handle(OpenDetails openDetails)
        {
            // Parsing ignores case, so "unloaddestination" yields
            // JobActivityType.UnloadDestination. A name outside the enum makes Enum.Parse throw
            // right here, before any task is returned.
            var activityType = (Domain.JobActivityType)Enum.Parse(typeof(Domain.JobActivityType), openDetails.JobActivityType, true);
            var parameter = ActivityIdParameter.ForOrder(openDetails.ActivityId, openDetails.OrderId, activityType);
            return _navigationService.OpenActivity(parameter);
        }
    }
}
