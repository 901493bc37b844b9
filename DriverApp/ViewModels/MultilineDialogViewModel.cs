/*
 * Backs a modal multi-line text input dialog. Setting Parameter copies its title, starting text
 * and placeholder into bindable properties. Save and Cancel close the dialog through the
 * navigation service with a MultilineDialogResult. Only Save sets Success and returns the edited
 * Text.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Services.Interfaces;
using ReactiveUI;

namespace DriverApp.ViewModels
{
    public class MultilineDialogViewModel : BaseViewModel, IDialog<MultilineDialogParameters, MultilineDialogResult>
    {
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Created with RunContinuationsAsynchronously, so code awaiting the result does not run
        /// inline on the thread that completes it.
        /// </summary>
        public TaskCompletionSource<MultilineDialogResult> Result { get; } = new TaskCompletionSource<MultilineDialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);

        private string _text;
        public string Text
        {
            get => _text;
            set => this.RaiseAndSetIfChanged(ref _text, value);
        }

        private string _placeholder;
        public string Placeholder
        {
            get => _placeholder;
            set => this.RaiseAndSetIfChanged(ref _placeholder, value);
        }

        private MultilineDialogParameters _parameter;
        public MultilineDialogParameters Parameter
        {
            get => _parameter;
            set => this.RaiseAndSetIfChanged(ref _parameter, value);
        }

        public ReactiveCommand<Unit, Unit> Save { get; }
        public ReactiveCommand<Unit, Unit> Cancel { get; }

        public MultilineDialogViewModel(INavigationService navigationService, ICommandCreator commandCreator)
        {
            _navigationService = navigationService;

            this.WhenActivated(d =>
            {
                // The subscription exists only while activated. A Parameter set before activation
                // is applied when WhenAnyValue emits its current value on subscribe.
                this.WhenAnyValue(x => x.Parameter)
                    .Subscribe(parameter =>
                    {
                        Title = parameter.Title;
                        Text = parameter.Text;
                        Placeholder = parameter.Placeholder;
                    })
                    .DisposeWith(d);
            });

            Save = commandCreator.CreateFromTask(OnSave);
            Cancel = commandCreator.CreateFromTask(OnCancel);
        }
        
        /// <summary>
        /// Returns whatever Text holds at that moment, including edits made after the parameters
        /// were copied in.
        /// </summary>
        private async Task OnSave()
        {
            await _navigationService.CloseDialog(this, new MultilineDialogResult
            {
                Success = true,
                Text = Text
            });
        }

        /// <summary>
        /// Text is left unset here; callers should read it only when Success is true.
        /// </summary>
        private async Task OnCancel()
        {
            await _navigationService.CloseDialog(this, new MultilineDialogResult
            {
                Success = false
            });
        }
    }
}
