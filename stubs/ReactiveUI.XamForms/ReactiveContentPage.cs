// Stand-in for ReactiveUI.XamForms' ReactiveContentPage<TViewModel>: a ContentPage whose ViewModel is kept in sync with its BindingContext.
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    public class ReactiveContentPage<TViewModel> : ContentPage, IViewFor<TViewModel>
        where TViewModel : class
    {
        public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(nameof(ViewModel), typeof(TViewModel), typeof(ReactiveContentPage<TViewModel>), default(TViewModel),
            propertyChanged: (b, o, n) => b.BindingContext = n);

        public TViewModel ViewModel
        {
            get => (TViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ViewModel = BindingContext as TViewModel;
        }
    }
}
