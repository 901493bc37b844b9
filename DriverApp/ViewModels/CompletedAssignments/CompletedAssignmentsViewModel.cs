/*
 * Fetches the driver's completed assignments when the Reload command runs and rebuilds Items as a
 * flat list of cards: a date header card, then one job card for each assignment. A new header card
 * is added whenever an assignment's en-route date is earlier than the date of the last header.
 * Loading errors are logged, sent to the error tracker and shown to the user as a no-connection
 * alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Models.CompletedAssignments;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DynamicData;
using Microsoft.Extensions.Logging;
using ReactiveUI;

namespace DriverApp.ViewModels.CompletedAssignments
{
    public class CompletedAssignmentsViewModel : BaseViewModel
    {
        private readonly IDriverService _driverService;
        private readonly ILogger<CompletedAssignmentsViewModel> _logger;
        private readonly IUserDialogs _userDialogs;

        /// <summary>
        /// Holds both kinds of card, DateCompletedAssignmentCard headers and
        /// JobCompletedAssignmentCard entries, in display order. The collection is replaced as a
        /// whole on each successful reload.
        /// </summary>
        public ObservableCollection<CompletedAssignmentCard> Items { get; }
        public ReactiveCommand<Unit, Unit> Reload { get; }

        public CompletedAssignmentsViewModel(
            IUserDialogs userDialogs,
            IDriverService driverService,
            ICommandCreator commandCreator,
            ILogger<CompletedAssignmentsViewModel> logger)
        {
            _userDialogs = userDialogs;
            _driverService = driverService;
            _logger = logger;

            Items = new();

            Title = AppResource.completed_assignments_title;

            Reload = commandCreator.CreateFromTask(OnReload);
        }

        /// <summary>
        /// The Reload command calls this overload, which always passes forceRefresh as true.
        /// </summary>
        private Task OnReload() => OnReload(forceRefresh: true);

        private async Task OnReload(bool forceRefresh)
        {
            try
            {
                // Stops a second reload from starting while one is already in progress, for
                // example after repeated taps.
                if (IsLoading)
                {
                    return;
                }

                IsLoading = true;

                var activities = await _driverService.GetCompletedAssignments();
            
                CreateAssignmentCards(activities.Items);
            }
            catch (ApiException ex)
            {
                // ApiException is caught before the general handler so API failures get their own
                // log message. Both handlers track the error and show the same alert.
                _logger.LogError(ex, "Loading completed assignments threw an ApiException");

                ErrorTracker.TrackError(ex);

                await _userDialogs.AlertAsync(AppResource.no_connection_alert);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to load completed assignments");

                ErrorTracker.TrackError(ex);

                await _userDialogs.AlertAsync(AppResource.no_connection_alert);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private void CreateAssignmentCards(System.Collections.Generic.List<SalvorCompletedAssignmentListItem>? items)
        {
            var newCards = new System.Collections.Generic.List<CompletedAssignmentCard>();

            // Starting at MaxValue means the first item always gets a header. For en-route dates
            // 5, 5 and 4 of one month the cards are: header 5, job, job, header 4, job.
            var lastDate = DateTimeOffset.MaxValue;

            foreach (var item in items)
            {
                if (lastDate.Date > item.EnRouteTimestamp.Date)
                {
                    lastDate = item.EnRouteTimestamp;

                    var dateCompletedAssignmentCard = new DateCompletedAssignmentCard(item.EnRouteTimestamp);

                    newCards.Add(dateCompletedAssignmentCard);
                }

                var jobCompletedAssignmentCard = new JobCompletedAssignmentCard(item);
                
                newCards.Add(jobCompletedAssignmentCard);
            }

            // The new cards are built in a separate list before Items is touched, so an exception
            // while building leaves the old cards on screen.
            Items.Clear();
            Items.AddRange(newCards);
        }
    }
}
