/*
 * Contract for a multi-page question wizard: it exposes its pages, the current page and index,
 * navigation flags and progress, moves forward and back asynchronously, and collects the answers
 * given.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services.Interfaces.Wizard
{
    public interface IWizard
    {
        IQuestionPage CurrentPage { get; }

        int CurrentPageIndex { get; }

        bool HasNextPage { get; }

        bool HasPreviousPage { get; }

        bool IsComplete { get; }

        bool IsOnLastPage { get; }

        IReadOnlyList<IQuestionPage> Pages { get; }

        int Progress { get; }

        Task MoveNext();

        Task MovePrevious();

        IReadOnlyCollection<Answer> GetAnswers();
    }
}
