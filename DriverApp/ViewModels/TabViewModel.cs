/*
 * Tab page view model that holds a bindable reference to the planning detail view model that
 * contains it.
 */
using DriverApp.ViewModels.PlanningDetailTabbedPage;
using ReactiveUI;

namespace DriverApp.ViewModels
{
    public class TabViewModel : BaseViewModel
    {
        private IPlanningDetailViewModel _parentViewModel;

        public IPlanningDetailViewModel ParentViewModel
        {
            get => _parentViewModel;
            set => this.RaiseAndSetIfChanged(ref _parentViewModel, value);
        }
    }
}
