/*
 * Walks through a fixed list of question pages, with an IWizardNavigationStrategy deciding the
 * next and previous index and the progress value. CurrentPageIndex is the single piece of
 * navigation state. CurrentPage, HasNextPage, HasPreviousPage, IsOnLastPage and Progress are all
 * derived from it reactively and recomputed each time it changes. MoveNext validates the current
 * page first, and it sets IsComplete when the strategy reports no next page. Answers come from the
 * separate answer collector.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces.Wizard;
using DriverApp.Extensions;
using ReactiveUI;

namespace DriverApp.Services.Implementations.Wizard
{
    public class Wizard : ReactiveObject, IWizard
    {
        private readonly IAnswerCollector _answerCollector;

        private readonly ObservableAsPropertyHelper<IQuestionPage> _currentPage;
        private readonly ObservableAsPropertyHelper<bool> _hasNextPage;
        private readonly ObservableAsPropertyHelper<bool> _hasPreviousPage;
        private readonly ObservableAsPropertyHelper<bool> _isOnLastPage;
        private readonly IWizardNavigationStrategy _navigationStrategy;

        private readonly ObservableAsPropertyHelper<int> _progress;

        private int _currentPageIndex;

        private bool _isComplete;

        public IQuestionPage CurrentPage => _currentPage.Value;

        public int CurrentPageIndex
        {
            get => _currentPageIndex;
            private set => this.RaiseAndSetIfChanged(ref _currentPageIndex, value);
        }

        public bool HasNextPage => _hasNextPage.Value;
        public bool HasPreviousPage => _hasPreviousPage.Value;

        public bool IsComplete
        {
            get => _isComplete;
            private set => this.RaiseAndSetIfChanged(ref _isComplete, value);
        }

        public bool IsOnLastPage => _isOnLastPage.Value;

        public IReadOnlyList<IQuestionPage> Pages { get; }

        public int Progress => _progress.Value;

        public Wizard(IWizardNavigationStrategy navigationStrategy, IReadOnlyList<IQuestionPage> pages, IAnswerCollector answerCollector)
            : base()
        {
            Pages = pages;
            _answerCollector = answerCollector;

            // The index is 0 before the strategy is attached, so the strategy starts from the
            // first page.
            CurrentPageIndex = 0;

            _navigationStrategy = navigationStrategy;
            // Attaching must come before the derived properties are wired, because WhenAnyValue
            // emits at once and those lambdas call into the strategy.
            _navigationStrategy.AttachToWizard(this);
            // ElementAtOrDefault gives null for an index outside Pages, for example 0 on an empty
            // list.
            _currentPage = this.WhenAnyValue(
                    x => x.CurrentPageIndex,
                    (index) => Pages.ElementAtOrDefault(index))
                .ToProperty(this, x => x.CurrentPage);

            // int.MaxValue is the strategy's marker for no next page, and -1 its marker for no
            // previous page. The index argument is ignored and only triggers the recomputation.
            _hasNextPage = this.WhenAnyValue(x => x.CurrentPageIndex, (int _) =>
            {
                var nextPage = _navigationStrategy.GetIndexOfNextPage();
                return nextPage != int.MaxValue;
            }).ToProperty(this, x => x.HasNextPage);
            _hasPreviousPage = this.WhenAnyValue(x => x.CurrentPageIndex, (int _) =>
            {
                var previousPage = _navigationStrategy.GetIndexOfPreviousPage();
                return previousPage != -1;
            }).ToProperty(this, x => x.HasPreviousPage);
            _progress = this.WhenAnyValue(x => x.CurrentPageIndex, (int _) =>
            {
                return _navigationStrategy.GetProgress();
            }).ToProperty(this, x => x.Progress);
            _isOnLastPage = this.WhenAnyValue(x => x.CurrentPageIndex, (int _) =>
            {
                // Always the exact negation of HasNextPage, since both ask the strategy for the
                // same value.
                return _navigationStrategy.GetIndexOfNextPage() == int.MaxValue;
            }).ToProperty(this, x => x.IsOnLastPage);
        }

        public async Task MoveNext()
        {
            // ElementAt throws when CurrentPageIndex is outside Pages.
            var currentPage = Pages.ElementAt(CurrentPageIndex);
            if (currentPage is IValidateable validateablePage)
            {
                var success = await validateablePage.IsValid();
                // A failed validation leaves both the index and IsComplete unchanged.
                if (!success)
                    return;
            }

            var next = _navigationStrategy.GetIndexOfNextPage();

            // For example, on index 2 a strategy answer of 3 moves to page 3. An answer of
            // int.MaxValue stays on 2 and sets IsComplete, which nothing shown ever resets.
            if (next != int.MaxValue)
            {
                CurrentPageIndex = next;
            }
            else
            {
                IsComplete = true;
            }
        }

        public Task MovePrevious()
        {
            // Going back skips validation; with -1 the index stays as it is.
            var prevIndex = _navigationStrategy.GetIndexOfPreviousPage();
            if (prevIndex != -1)
            {
                CurrentPageIndex = prevIndex;
            }
            return Task.CompletedTask;
        }

        public IReadOnlyCollection<Answer> GetAnswers()
        {
            return _answerCollector.GetAnswers();
        }
    }
}
