/*
 * Binds a DriverViewModel's insurance data to the page's card views and labels as the view model
 * and its properties change. Each subscription is disposed together with Disposables. Whether the
 * edit command gets wired to the tap targets depends on App.isUserLogIn, read at the moment
 * OpenEditDriverPage becomes non-null.
 */
using DriverApp.Resources;
using DriverApp.ViewModels.DriverTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverPage : ReactiveContentPage<DriverViewModel>
    {
        public DriverPage()
        {
            InitializeComponent();

            // On iOS only, the content is pushed down by 20 units at the top.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Padding = new Thickness(0, 20, 0, 0);
            }


            // WhereNotNull keeps the card's CardView from being set to null while InsuranceDetails
            // is still unset.
            this.WhenAnyValue(x => x.ViewModel.InsuranceDetails)
                 .WhereNotNull()
                 .BindTo(this, x => x.InsuranceDetails.CardView)
                 .DisposeWith(Disposables);

            this.WhenAnyValue(x => x.ViewModel.InsuranceDetails.InsuranceCompanyLabel)
                .BindTo(this, x => x.CompanyInsuranceName.ConvertLabel)
                .DisposeWith(Disposables);

            this.WhenAnyValue(x => x.ViewModel.InsuranceDetails.PolicyNumber)
                .BindTo(this, x => x.CompanyPolicyNumber.ConvertLabel)
                .DisposeWith(Disposables);

            // The whole view model, not a child object, becomes this card's CardView once it is
            // non-null.
            this.WhenAnyValue(x => x.ViewModel)
                .WhereNotNull()
                .BindTo(this, x => x.TypeOfCoverage.CardView)
                .DisposeWith(Disposables);

            this.WhenAnyValue(x => x.ViewModel.TypeOfCoverageName)
                .BindTo(this, x => x.CoverageLabel.ConvertLabel)
                .DisposeWith(Disposables);

            this.WhenAnyValue(x => x.ViewModel.ValidTillDate)
                .BindTo(this, x => x.InsuranceValidDate.ConvertLabel)
                .DisposeWith(Disposables);

            this.WhenAnyValue(x => x.ViewModel)
                .WhereNotNull()
                .BindTo(this, x => x.InsuranceCompanyInformation.CardView)
                .DisposeWith(Disposables);

            // The command value itself is dropped; only the login flag read at emission time
            // matters, and it is read again on each non-null change.
            this.WhenAnyValue(x => x.ViewModel.OpenEditDriverPage)
                 .WhereNotNull()
                 .Select(x => App.isUserLogIn)
                 .Subscribe(isUserLogIn =>
                 {
                     // When the flag is true, both access icons are hidden and no tap command is
                     // bound.
                     if (isUserLogIn)
                     {
                         InsuranceCompanyInformation.ConvertFrame.NotAccessIconSFPro.IsVisible = false;
                         AccessIcon.IsVisible = false;
                     }
                     else
                     {
                         // The same OpenEditDriverPage command is bound to both the access icon
                         // and the company card.
                         this.BindCommand(ViewModel, x => x.OpenEditDriverPage, x => x.AccessIcon.GestureTapCommand)
                         .DisposeWith(Disposables);

                         this.BindCommand(ViewModel, x => x.OpenEditDriverPage, x => x.InsuranceCompanyInformation.GestureTapCommand)
                         .DisposeWith(Disposables);
                     }
                  })
                 .DisposeWith(Disposables);

            // The label text is reassigned on every activation of the page, not only once at
            // construction.
            this.WhenActivated(disposable =>
            {
                
                InsuranceCompanyInformation.ConvertFrame1.Label.Text = AppResources.NoInsurance;
            });


        }
    }
}
