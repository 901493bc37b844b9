/*
 * Navigates a wizard's pages by stepping through an ordered list of page indexes, the current
 * sequence, rather than through the page list itself. Subclasses call SetPageOrder with indexes
 * found by IndexOf to reroute the wizard. GetIndexOfNextPage, GetIndexOfPreviousPage, GetProgress
 * and GetAnswers then all read that same sequence. AttachToWizard must be called once before any
 * of them.
 */
using DriverApp.Services.Interfaces.Wizard;
using System;
using System.Collections.Generic;
using System.Linq;
using Answer = DriverApp.Services.Api.Dto.Answer;

namespace DriverApp.Services.Implementations.Wizard.Behaviors
{
    public abstract class DynamicWizardBehaviorBase : IWizardNavigationStrategy, IAnswerCollector
    {
        protected List<int> CurrentSequence { get; private set; }
        protected IWizard Wizard { get; private set; }

        /// <summary>
        /// int.MaxValue is returned when the current page is the last one in the sequence or is not
        /// in it at all.
        /// </summary>
        public virtual int GetIndexOfNextPage()
        {
            if (TryGetPage(1, out var index))
            {
                return index;
            }

            return int.MaxValue;
        }

        public void AttachToWizard(IWizard wizard)
        {
            if (Wizard != null)
            {
                throw new InvalidOperationException("CompleteActivityWizardBehavior is already attached to a wizard");
            }

            Wizard = wizard;
            // The starting sequence lists every page in its own order; for example, three pages
            // give [0, 1, 2].
            CurrentSequence = Wizard.Pages.Select((_, index) => index).ToList();
        }

        public virtual IReadOnlyCollection<Answer> GetAnswers()
        {
            var answers = new List<Answer>();
            // Only pages in the current sequence contribute answers, so pages dropped by a reroute
            // are left out.
            foreach (var page in GetPagesInCurrentSequence())
            {
                page.TryGetAnswers(answers);
            }

            return answers;
        }

        public int GetIndexOfPreviousPage()
        {
            CheckAttachedToWizard();
            if (TryGetPage(-1, out var index))
            {
                return index;
            }

            // no previous, navigate back
            return -1;
        }

        public int GetProgress()
        {
            // Integer division comes first: with four pages in the sequence and the current page
            // third, 100 / 4 = 25 and 25 * 3 = 75. A current page outside the sequence gives
            // IndexOf -1, and so a result of 0.
            return 100 / CurrentSequence.Count * (CurrentSequence.IndexOf(Wizard.CurrentPageIndex) + 1);
        }

        public void CheckAttachedToWizard()
        {
            if (Wizard == null)
            {
                throw new InvalidOperationException("Strategy not attached to wizard. Please call AttachToWizard before usage");
            }
        }

        public bool TryGetPage(int delta, out int nextPageIndex)
        {
            nextPageIndex = -1;
            var current = Wizard.CurrentPageIndex;
            // Looks up where the current page sits in the sequence, not in the page list; a page
            // outside the sequence makes the method return false.
            var sequenceIndex = CurrentSequence.FindIndex(x => x == current);

            if (sequenceIndex < 0)
            {
                return false;
            }

            var nextIndex = sequenceIndex + delta;
            if (nextIndex >= 0 && nextIndex < CurrentSequence.Count)
            {
                nextPageIndex = CurrentSequence[nextIndex];
                return true;
            }

            return false;
        }

        protected void SetPageOrder(params int[] sequence)
        {
            CurrentSequence = sequence.ToList();
        }

        protected int IndexOf<T>()
            where T : IQuestionPage
        {
            var pagesAndIndexAsTuple = Wizard.Pages
                .Select((page, index) => (page, index));

            foreach (var (page, index) in pagesAndIndexAsTuple)
            {
                // Matches the exact runtime type, so a subclass of T is not found; -1 is returned
                // when no page matches.
                if (page.GetType() == typeof(T))
                {
                    return index;
                }
            }

            return -1;
        }

        private IEnumerable<IQuestionPage> GetPagesInCurrentSequence()
        {
            foreach (var pageIndex in CurrentSequence)
            {
                yield return Wizard.Pages[pageIndex];
            }
        }
    }
}
