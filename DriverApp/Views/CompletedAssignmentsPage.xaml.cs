/*
 * Shows completed assignments and, on each activation, runs the view model's Reload command,
 * keeping that run alive only until the page deactivates.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.XamForms;
using DriverApp.ViewModels.CompletedAssignments;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedAssignmentsPage : ReactiveContentPage<CompletedAssignmentsViewModel>
    {
        public CompletedAssignmentsPage()
        {
            InitializeComponent();
            // If ViewModel is null at activation, the whole chain is skipped and nothing reloads.
            this.WhenActivated(d => ViewModel?.Reload.Execute().Subscribe().DisposeWith(d));
        }
    }
}
