/*
 * Abstract base that gives each question a label and an id; these two properties raise no change
 * notifications.
 */
using ReactiveUI;

namespace DriverApp.Domain
{
    public abstract class QuestionItem : ReactiveObject
    {
        public string Label { get; set; }
        public string QuestionId { get; set; }
    }
}
