// Stand-in for ReactiveUI.XamForms' ViewModelViewHost: a ContentView showing the view that the view locator finds for its ViewModel.
using System;
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    public class ViewModelViewHost : ContentView, IViewFor
    {
        public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(nameof(ViewModel), typeof(object), typeof(ViewModelViewHost), null,
            propertyChanged: (b, o, n) => ((ViewModelViewHost)b).ShowViewFor(n));

        public static readonly BindableProperty DefaultContentProperty = BindableProperty.Create(nameof(DefaultContent), typeof(View), typeof(ViewModelViewHost), null,
            propertyChanged: (b, o, n) => ((ViewModelViewHost)b).ShowViewFor(((ViewModelViewHost)b).ViewModel));

        public object ViewModel
        {
            get => GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public View DefaultContent
        {
            get => (View)GetValue(DefaultContentProperty);
            set => SetValue(DefaultContentProperty, value);
        }

        public IViewLocator ViewLocator { get; set; }

        private void ShowViewFor(object viewModel)
        {
            if (viewModel == null)
            {
                Content = DefaultContent;
                return;
            }

            var locator = ViewLocator ?? ReactiveUI.ViewLocator.Current;
            // Resolves with no contract here, while ReactiveUI's ViewModelViewHost also passes its
            // ViewContract to the locator.
            var view = locator.ResolveView(viewModel) ?? throw new Exception($"Couldn't find view for '{viewModel}'.");
            if (!(view is View content))
            {
                throw new Exception($"View '{view.GetType().FullName}' is not a subclass of '{typeof(View).FullName}'.");
            }

            view.ViewModel = viewModel;
            Content = content;
        }
    }
}
