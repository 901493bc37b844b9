/*
 * Turns view-model types into Xamarin.Forms pages and moves them on the stack of whatever
 * INavigation the injected getter returns. Each page is built the same way: the view model is
 * resolved from the service provider, the ReactiveUI view locator supplies its view, that view
 * must be a Page, and the two are bound. Root screens become the Detail of a MainPage kept at the
 * bottom of the stack, replacing whatever page was there before. Dialogs and popups are pushed and
 * then awaited through their Result source, so the caller resumes only when something completes
 * that Result, for example CloseDialog.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DriverApp.Models;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.ViewModels;
using DriverApp.ViewModels.Authentication;
using DriverApp.ViewModels.CompletedAssignments;
using DriverApp.ViewModels.NightPlanning;
using DriverApp.ViewModels.Planning;
using DriverApp.ViewModels.PlanningDetailTabbedPage;
using DriverApp.Services.Interfaces;
using DriverApp.Views;
using DriverApp.Views.Popups;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using ReactiveUI.XamForms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace DriverApp.Services.Implementations
{
    public class NavigationService : INavigationService
    {
        private readonly Func<INavigation> _navigationGetter;
        private readonly IServiceProvider _serviceProvider;
        private readonly IViewLocator _viewLocator;

        /// <summary>
        /// The getter runs on every access instead of the value being cached, so each call works on
        /// whichever INavigation the delegate yields at that moment.
        /// </summary>
        private INavigation Navigation => _navigationGetter();

        public NavigationService(IViewLocator viewLocator, Func<INavigation> navigationGetter, IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            _navigationGetter = navigationGetter;
            _viewLocator = viewLocator;
        }

        public async Task OpenSettings()
        {
            // Settings is pushed on top of the current stack, so it does not go into the MainPage
            // Detail the way the root screens do.
            var page = GetPageForViewModel<SettingsViewModel>();
            await Navigation.PushAsync(page);
        }

        public Task OpenPlanning()
        {
            return NavigateToRoot<PlanningViewModel>();
        }

        public Task OpenNightModePlanning()
        {
            return NavigateToRoot<NightPlanningViewModel>();
        }

        public Task OpenCompletedAssignments()
        {
            return NavigateToRoot<CompletedAssignmentsViewModel>();
        }

        public async Task OpenLogin(bool animated)
        {
            var loginPage = GetPageForViewModel<LoginViewModel>();
            // When pages exist, login is inserted beneath the bottom page and everything above it
            // is popped, so login ends up as the only page. An empty stack just gets a push.
            if (Navigation.NavigationStack.Count > 0)
            {
                Navigation.InsertPageBefore(loginPage, Navigation.NavigationStack.First());
                await Navigation.PopToRootAsync();
            }
            else
            {
                await Navigation.PushAsync(loginPage);
            }
        }

        public Task OpenImActivity(ActivityIdParameter parameter)
        {
            return OpenActivityDetails<PlanningIMDetailViewModel>(parameter);
        }

        public Task OpenActivity(ActivityIdParameter parameter)
        {
            return OpenActivityDetails<PlanningDetailViewModel>(parameter);
        }

        /// <exception cref="ArgumentNullException">
        /// <paramref name="dialog"/> is <see langword="null" />.
        /// </exception>
        public async Task CloseDialog<TResult>(IDialog<TResult> dialog, TResult result)
            where TResult : DialogResult
        {
            if (dialog == null)
            {
                throw new ArgumentNullException(nameof(dialog));
            }


            // The result is set before any pop, so a caller waiting in OpenDialog resumes even
            // when this dialog is not on top. TrySetResult ignores a second close of the same
            // dialog.
            dialog.Result.TrySetResult(result);

            var lastPage = Navigation.NavigationStack.LastOrDefault();
            // The page is popped only when the top page is bound to this exact dialog instance.
            // Otherwise closing a dialog that is not on top would pop an unrelated page.
            if ((lastPage as IViewFor)?.ViewModel == dialog)
            {
                // pop it only when its the active page
                await Navigation.PopAsync();
            }
        }

        public async Task<TResult> OpenDialog<TViewModel, TResult>()
            where TViewModel : class, IDialog<TResult>
            where TResult : DialogResult
        {

            var (viewModel, page) = await CreateViewModelAndPageCoupleAsync<TViewModel>();

            await Navigation.PushAsync(page, true);
            // Completes when the view model's Result is set, for example by CloseDialog, and not
            // when the page leaves the stack.
            var result = await viewModel.Result.Task;

            return result;
        }

        public async Task<TResult> OpenDialog<TViewModel, TParameter, TResult>(TParameter parameters)
            where TViewModel : class, IDialog<TParameter, TResult>
            where TParameter : class
            where TResult : DialogResult
        {
            // The parameter is assigned after the view is bound and before InitializeAsync, so
            // initialization can already read it.
            var (viewModel, page) =
                await CreateViewModelAndPageCoupleAsync<TViewModel>(vm => vm.Parameter = parameters);

            // this task may already be resolved
            if (viewModel.Result.Task.IsCompleted)
            {
                // If initialization already produced a result, the page is never pushed and that
                // result returns at once.
                var result = await viewModel.Result.Task;
                return result;
            }

            await Navigation.PushAsync(page, true);
            var opResult = await viewModel.Result.Task;

            return opResult;
        }

        public async Task<TResult> OpenPopup<TPopup, TParameter, TResult>(TParameter parameter)
            where TPopup : Rg.Plugins.Popup.Pages.PopupPage, IPopup<TParameter, TResult>
            where TParameter : class
            where TResult : DialogResult
        {
            // Popups come straight from the service provider, bypassing the view locator. Init
            // receives the parameter before the popup is shown.
            var popup = _serviceProvider.GetRequiredService<TPopup>();
            popup.Init(parameter);

            await Navigation.PushPopupAsync(popup);
            var result = await popup.Result.Task;
            return result;
        }

        public Task ClosePopup()
        {
            // Only the top popup is removed and popup.Result is not touched, so an OpenPopup
            // caller keeps waiting until that Result is completed.
            return Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Differs from GetPageForViewModel only in the optional updater and in awaiting
        /// IInitializeAsync, which dialogs and activity details depend on.
        /// </summary>
        private async Task<(TViewModel ViewModel, Page Page)> CreateViewModelAndPageCoupleAsync<TViewModel>(Action<TViewModel> viewModelUpdater = null) where TViewModel : class
        {
            var viewModel = _serviceProvider.GetRequiredService<TViewModel>();
            var view = _viewLocator.ResolveView(viewModel);
            if (!(view is Page page))
            {
                throw new ArgumentException($"resolved view for {typeof(TViewModel)} is not a page.");
            }

            // The order is bind, then updater, then init. This lets the updater and
            // InitializeAsync both act on a view model that is already attached to its page.
            view.ViewModel = viewModel;
            viewModelUpdater?.Invoke(viewModel);

            if (viewModel is IInitializeAsync vmInit)
            {
                // wait till the init is done, because we may need the values 
                await vmInit.InitializeAsync();
            }

            return (viewModel, page);
        }

        /// <summary>
        /// Wrapping the page gives Detail its own navigation stack. OpenActivityDetails casts
        /// Detail to NavigationPage, so Detail is expected to be set through this method.
        /// </summary>
        private NavigationPage GetNavigationPageFor<TViewModel>()
        {
            var page = GetPageForViewModel<TViewModel>();
            return new NavigationPage(page);
        }

        /// <summary>
        /// Synchronous counterpart of CreateViewModelAndPageCoupleAsync, with no parameter hook and
        /// no InitializeAsync call.
        /// </summary>
        private Page GetPageForViewModel<TViewModel>()
        {
            var vm = _serviceProvider.GetRequiredService<TViewModel>();
            var view = _viewLocator.ResolveView(vm);
            if (!(view is Page page))
            {
                throw new ArgumentException($"resolved view for {typeof(TViewModel)} is not a page.");
            }

            view.ViewModel = vm;
            return page;
        }

        private async Task NavigateToRoot<TViewModel>() where TViewModel : class
        {
            // If a MainPage is already at the bottom, only its Detail is swapped and any pages
            // pushed above it are popped. Otherwise a fresh MainPage is built.
            switch (Navigation.NavigationStack.FirstOrDefault())
            {
                case MainPage mainPage:
                    mainPage.Detail = GetNavigationPageFor<TViewModel>();

                    await Navigation.PopToRootAsync();
                    break;
                default:
                    {
                        // It's either empty or previously showed the LoginPage.
                        var mainPageVm = GetPageForViewModel<MainViewModel>() as MainPage;
                        mainPageVm.Detail = GetNavigationPageFor<TViewModel>();

                        // Same insert-then-pop approach as OpenLogin, so the new MainPage replaces
                        // whatever was at the bottom without an extra push.
                        if (Navigation.NavigationStack.Count > 0)
                        {
                            Navigation.InsertPageBefore(mainPageVm, Navigation.NavigationStack.First());
                            await Navigation.PopToRootAsync();
                        }
                        else
                        {
                            await Navigation.PushAsync(mainPageVm);
                        }

                        break;
                    }
            }
        }

        private async Task OpenActivityDetails<TViewModel>(ActivityIdParameter parameter) where TViewModel : class, IInitializeParameters<ActivityIdParameter>
        {
            // Details open only over the planning list shown in MainPage's Detail. The stack is
            // first popped to root, and the page is pushed on the outer navigation rather than on
            // Detail's stack.
            if (Navigation.NavigationStack.FirstOrDefault() is MainPage mainPage && ((NavigationPage)mainPage.Detail).CurrentPage is PlanningPage)
            {
                await Navigation.PopToRootAsync();

                var (viewModel, page) = await CreateViewModelAndPageCoupleAsync<TViewModel>(vm => vm.Parameter = parameter);
                await Navigation.PushAsync(page);
            }
            else
            {
                // This relies on OpenPlanning leaving a PlanningPage as Detail's current page, so
                // the recursive call then takes the first branch.
                await OpenPlanning();
                await OpenActivityDetails<TViewModel>(parameter);
            }
        }
    }
}
