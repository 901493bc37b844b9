/*
 * Ignore reads a task's Exception so that an unawaited faulted task does not surface as an
 * unobserved exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DriverApp.Extensions
{
    public static class TaskExtensions
    {
        private static readonly Action<Task> _ignoreTaskContinuation = t => { var ignore = t.Exception; };

        public static void Ignore(this Task task)
        {
            // A completed task is read at once. Otherwise a continuation reads Exception later,
            // running only when the task faults or is canceled, and on the completing thread where
            // possible.
            if (task.IsCompleted)
            {
                var ignore = task.Exception;
            }
            else
            {
                task.ContinueWith(
                    _ignoreTaskContinuation,
                    CancellationToken.None,
                    TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
                    TaskScheduler.Default);
            }
        }
    }
}
