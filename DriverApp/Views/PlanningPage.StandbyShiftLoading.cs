/*
 * Starts loading driver orders each time the page appears, and passes each loaded standby shift
 * cell's header to the view model.
 */
using System;
using DriverApp.Models.PlanningPage;
using Xamarin.Forms;

namespace DriverApp.Views;

public partial class PlanningPage
{
    protected override void OnAppearing()
    {
        ViewModel.StartLoadingDriverOrdersCommand.Execute().Subscribe();

        base.OnAppearing();
    }

    void StandbyShiftCell_Loaded(object sender, DataTemplate dataTemplate)
    {
        // The header is read from the parent of the sending Frame; the casts throw
        // InvalidCastException if the sender or binding context has another type.
        var dataContext = ((Frame)sender).Parent.BindingContext;
        ViewModel.HandleLoadStandbyShift((PlanningStandbyShiftCardListHeader)dataContext);
    }


}
