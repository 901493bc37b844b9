/*
 * Contract for a planning-detail view model: the activity it shows, a loading flag, reactive load
 * and status-change commands, the status button's label, and an asynchronous status change.
 */
using System.Reactive;
using System.Threading.Tasks;
using DriverApp.Domain;
using DriverApp.Models;
using ReactiveUI;

namespace DriverApp.ViewModels.PlanningDetailTabbedPage
{
    public interface IPlanningDetailViewModel
    {
        ActivityIdParameter Parameter { get; }

        bool IsLoading { get; set; }

        ReactiveCommand<Unit, Unit> Load { get; }

        string StatusButtonText { get; }

        ReactiveCommand<Unit, Unit> StatusChange { get; }

        Task ChangeStatus(ActivityStatus newStatus);
    }
}
