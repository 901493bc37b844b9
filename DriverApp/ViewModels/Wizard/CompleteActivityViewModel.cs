/*
 * Dialog view model that builds a wizard from its Parameter and moves through it with the
 * Previous, Next and Cancel commands. InitializeAsync must run after Parameter is set. If the
 * wizard cannot be created, it alerts the user and closes as cancelled. Once the wizard reports
 * completion, it closes with the collected answers and Success true; cancelling closes with null
 * answers and Success false.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services.Api;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DriverApp.Services.Interfaces.Wizard;
using Microsoft.Extensions.Logging;
using ReactiveUI;

namespace DriverApp.ViewModels.Wizard
{
    public class CompleteActivityViewModel : BaseViewModel, IInitializeAsync, IDialog<CompleteActivityDialogParameters, CompleteActivityDialogResult>
    {
        private readonly IUserDialogs _dialogService;
        private readonly ILogger<CompleteActivityViewModel> _log;
        private readonly INavigationService _navigationService;
        private readonly IWizardFactory _wizardFactory;
        private IWizard _wizard;

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Cancel { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Next { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Previous { get; }

        public IWizard Wizard { get => _wizard; private set => this.RaiseAndSetIfChanged(ref _wizard, value); }

        public CompleteActivityDialogParameters Parameter { get; set; }

        /// <summary>
        /// RunContinuationsAsynchronously keeps code awaiting the result from running inline on the
        /// thread that completes it.
        /// </summary>
        public TaskCompletionSource<CompleteActivityDialogResult> Result { get; } =
            new TaskCompletionSource<CompleteActivityDialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);

        public CompleteActivityViewModel(
            INavigationService navigationService,
            IWizardFactory wizardFactory,
            IUserDialogs userDialogs,
            ILogger<CompleteActivityViewModel> log,
            ICommandCreator commandCreator)
        {
            _navigationService = navigationService;
            _wizardFactory = wizardFactory;
            _dialogService = userDialogs;
            _log = log;

            Previous = commandCreator.CreateFromTask(OnPrevious);
            Next = commandCreator.CreateFromTask(OnNext);
            Cancel = commandCreator.CreateFromTask(OnCancel);
        }

        public async Task InitializeAsync()
        {
            // Reads Parameter, so it throws if Parameter was not assigned before initialization.
            Title = Parameter.Title;
            try
            {
                IsLoading = true;
                Wizard = await _wizardFactory.Create(Parameter.Parameter);
                // A null wizard is handled like a failed API call: log, alert, then close as
                // cancelled.
                if (Wizard == null)
                {
                    _log.LogWarning($"Couldn't create wizard for activity: {Parameter.Parameter}");
                    await _dialogService.AlertAsync(AppResource.no_connection_alert);
                    await OnCancel();
                }
            }
            catch (ApiException exception)
            {
                _log.LogCritical(exception, $"Creating of wizard for activity: {Parameter.Parameter} threw an exception: {exception.Message}");
                ErrorTracker.TrackError(exception);
                await _dialogService.AlertAsync(AppResource.no_connection_alert);
                await OnCancel();
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task OnPrevious()
        {
            // Assumes initialization produced a wizard; Wizard is not null-checked here.
            await Wizard.MovePrevious();
        }

        private async Task OnNext()
        {
            // Completion is checked only after moving, so the step that finishes the wizard closes
            // the dialog and collects its answers.
            await Wizard.MoveNext();
            if (Wizard.IsComplete)
            {
                await _navigationService.CloseDialog(this, new CompleteActivityDialogResult
                {
                    Answers = _wizard.GetAnswers(),
                    Success = true
                });
            }
        }

        private Task OnCancel()
        {
            return _navigationService.CloseDialog(this, new CompleteActivityDialogResult { Answers = null, Success = false });
        }
    }
}
