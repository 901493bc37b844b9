/*
 * Drives a wizard page where the user picks a cause and then a matching solution. The cause list
 * comes from one of two sets in the DTO, chosen by BreakdownAssistanceIsSuccessful. Each change of
 * SelectedCause does three things: it rebuilds Solutions, sets CauseOtherChosen when the value
 * starts with "Anders", and writes the value into the shared ICauseHelperService, which
 * CommentsQuestionViewModel reads. Setting IsMovedToSafeLocation to true forces the
 * "Pechverplaatsing" cause. All subscriptions live in _disposables until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DriverApp.Models.Wizard;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces.Wizard;
using DynamicData;
using ReactiveUI;

namespace DriverApp.ViewModels.Wizard
{
    public class CauseAndSolutionQuestionViewModel: ReactiveObject, IQuestionPage, IValidateable, IDisposable
    {
        /// <summary>
        /// Question ids under which TryGetAnswers reports the chosen cause and solution.
        /// </summary>
        private const string QUESTION_ID_SELECTED_CAUSE = "CAUSE_TYPE";
        private const string QUESTION_ID_SELECTED_SOLUTION = "CARRIED_OUT_ACTIVITIES";
        private readonly CauseAndSolutionsDto _causeAndSolutions;
        private readonly ICauseHelperService _causeHelperService;
        /// <summary>
        /// GetCauseAndSolutionByJobActivityResult reads this field directly, so its default of
        /// false selects the unsuccessful cause set.
        /// </summary>
        private bool _breakdownAssistanceIsSuccessful;
        private bool _isMovedToSafeLocation;
        private OptionValue _selectedCause;
        private bool _causeOtherChosen;
        private OptionValue _selectedSolution;
        private bool _hasSolutions;

        public bool BreakdownAssistanceIsSuccessful
        {
            get => _breakdownAssistanceIsSuccessful;
            set => this.RaiseAndSetIfChanged(ref _breakdownAssistanceIsSuccessful, value);
        }

        public bool IsMovedToSafeLocation
        {
            get => _isMovedToSafeLocation;
            set => this.RaiseAndSetIfChanged(ref _isMovedToSafeLocation, value);
        }

        public ObservableCollection<OptionValue> Causes { get; }

        public OptionValue SelectedCause
        {
            get => _selectedCause;
            set => this.RaiseAndSetIfChanged(ref _selectedCause, value);
        }

        public bool CauseOtherChosen
        {
            get => _causeOtherChosen;
            set => this.RaiseAndSetIfChanged(ref _causeOtherChosen, value);
        }

        public ObservableCollection<OptionValue> Solutions { get; }

        public OptionValue SelectedSolution
        {
            get => _selectedSolution;
            set => this.RaiseAndSetIfChanged(ref _selectedSolution, value);
        }

        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public CauseAndSolutionQuestionViewModel(CauseAndSolutionsDto causeAndSolutions, string cause, ICauseHelperService causeHelperService)
        {
            Causes = new ObservableCollection<OptionValue>();
            Solutions = new ObservableCollection<OptionValue>();

            _causeAndSolutions = causeAndSolutions;
            _causeHelperService = causeHelperService;

            // Fills Causes first so the preselection below has a list to search; if no value
            // matches cause, SelectedCause stays null.
            SetCauses();

            if (!string.IsNullOrWhiteSpace(cause))
            {
                SelectedCause = Causes.FirstOrDefault(x => x.Value.ToString() == cause);
            }

            // WhenAnyValue fires once on subscribe, so this block also runs during construction.
            // That is before the SelectedCause subscriptions below exist, which is why it calls
            // SetSolutions itself. On each later toggle it reloads the other cause set and
            // re-selects the constructor's cause argument, not the user's last pick.
            this.WhenAnyValue(x => x.BreakdownAssistanceIsSuccessful)
                .Subscribe(_ =>
                {
                    SetCauses();
                    SelectedCause = Causes.FirstOrDefault(x => x.Value.ToString() == cause);
                    SetSolutions();
                }).DisposeWith(_disposables);

            // Only a true value acts; the initial false and any switch back to false are filtered
            // out.
            this.WhenAnyValue(x => x.IsMovedToSafeLocation)
                    .Where(x => x)
                    .Subscribe(_ =>
                    {
                        SelectedCause = Causes
                            .FirstOrDefault(x => x.Value.ToString() == "Pechverplaatsing");

                        SetSolutions();
                    }).DisposeWith(_disposables);

            // For example, a cause value of "Anders ..." sets CauseOtherChosen to true. Null
            // selections are skipped, so clearing the cause keeps the previous flag.
            this.WhenAnyValue(x => x.SelectedCause)
                .Where(x => x != null)
                .Select(x => x.Value.ToString().StartsWith("Anders"))
                .Subscribe(x => CauseOtherChosen = x).DisposeWith(_disposables);

            this.WhenAnyValue(x => x.SelectedCause)
                .Where(x => x != null)
                .Subscribe(x => _causeHelperService.SelectedCause = x.Value.ToString()).DisposeWith(_disposables);

            this.WhenAnyValue(x => x.SelectedCause)
                .Where(c => c != null)
                .Subscribe(_ => SetSolutions()).DisposeWith(_disposables);
        }

        /// <summary>
        /// Assumes a cause is selected, as IsValid checks, because _selectedCause.Value is
        /// dereferenced without a null test.
        /// </summary>
        public void TryGetAnswers(IList<Answer> answers)
        {
            answers.Add(new Answer { QuestionId = QUESTION_ID_SELECTED_CAUSE, Value = _selectedCause.Value.ToString() });
			//solutions can also be empty if the cause is "leeg weer voorgekomen"
            if (_selectedSolution != null)
            {
                answers.Add(new Answer { QuestionId = QUESTION_ID_SELECTED_SOLUTION, Value = _selectedSolution.Value.ToString() });
            }
        }

        public Task<bool> IsValid()
        {
            // A cause whose solution list is empty validates without a solution; otherwise one
            // must be picked.
            return Task.FromResult(_selectedCause != null && (Solutions.Count == 0 || _selectedSolution != null));
        }

        public bool HasSolutions { get => _hasSolutions; set => this.RaiseAndSetIfChanged(ref _hasSolutions, value); }

        public void SetBreakdownIsSuccessful(bool isSuccessful)
        {
            BreakdownAssistanceIsSuccessful = isSuccessful;
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        private void SetCauses()
        {
            Causes.Clear();

            // Builds one option per cause entry, with the cause string as both label and value,
            // sorted alphabetically by label.
            Causes.AddRange(
                GetCauseAndSolutionByJobActivityResult()
                    .Select(x => x.Cause)
                    .Select(c => new OptionValue { Label = c, Value = c.ToString() })
                    .OrderBy(x => x.Label)
                );
        }

	    private void SetSolutions()
	    {
			//AO-11837 Do not return solutions if no cause is selected (this can occur on startup);
		    if (string.IsNullOrWhiteSpace(SelectedCause?.Value?.ToString()))
		    {
			    return;
		    }
		    Solutions.Clear();
		    // Flattens the AvailableSolutions of every entry whose Cause equals the selected
		    // value, then sorts them by label.
		    Solutions.AddRange(
			    this.GetCauseAndSolutionByJobActivityResult()
				    .Where(x => x.Cause == SelectedCause.Value.ToString())
				    .SelectMany(x => x.AvailableSolutions)
				    .Select(s => new OptionValue { Label = s, Value = s.ToString() })
				    .OrderBy(x => x.Label)
				    .ToList()
		    );

		    // For example, a cause with no solutions leaves Solutions empty and HasSolutions
		    // false.
		    HasSolutions = Solutions.Any();
	    }

        private IEnumerable<CauseDto> GetCauseAndSolutionByJobActivityResult()
        {
            if (!_breakdownAssistanceIsSuccessful)
            {
                return _causeAndSolutions.BreakdownUnsuccessfulCauses;
            }
            return _causeAndSolutions.BreakdownSuccessfulCauses;
        }
    }
}
