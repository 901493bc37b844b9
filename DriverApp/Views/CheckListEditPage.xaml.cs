/*
 * Loads the page's XAML, then gives the template selector resource one DataTemplate per checklist
 * field kind, so the list can build a matching view for each field. On each activation it ties the
 * view model's Cancel to the page being popped.
 */
using System.Reactive.Disposables;
using DriverApp.Extensions;
using DriverApp.Models.CheckList;
using DriverApp.ViewModels.CheckListTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views
{
    public partial class CheckListEditPage : ReactiveContentPage<CheckListEditViewModel>
    {
        public CheckListEditPage()
        {
            this.InitializeComponent();

            // InitializeComponent must run first so Resources holds this key; the cast fails
            // unless the resource is a CheckListEditFieldDataTemplateSelector.
            var templateSelector = (CheckListEditFieldDataTemplateSelector)Resources["TemplateSelector"];
            templateSelector.BoolField = CreateCheckListItemTemplate();
            templateSelector.OptionsField = CreatePickerItemTemplate();
            templateSelector.TextField = new DataTemplate(LoadTextItemTemplate);
            templateSelector.NumberField = new DataTemplate(LoadNumericItemTemplate);
            // Phone and email fields share one view builder and differ only in the keyboard
            // passed.
            templateSelector.PhoneField = new DataTemplate(() => CreateChecklistItemView(Keyboard.Telephone));
            templateSelector.EmailField = new DataTemplate(() => CreateChecklistItemView(Keyboard.Email));
            templateSelector.PhotoField = new DataTemplate(LoadDataTemplate);

            // The block runs on every activation; d collects disposables that are released at
            // deactivation.
            this
                .WhenActivated(d =>
                {
                    this
                        .CancelOnPopped(this.ViewModel.Cancel);

                    System
                        .Reactive.Disposables
                        .Disposable
                        .Empty
                        .DisposeWith(d);
                });
        }
    }
}
