// Stand-in for Xamarin.GooglePlayServices.Tasks' Android.Gms.Tasks.Task and its TasksExtensions: a Play services task, awaitable from C#.
using System.Runtime.CompilerServices;

namespace Android.Gms.Tasks
{
    public sealed class Task : Java.Lang.Object
    {
        internal Task(System.Threading.Tasks.Task<Java.Lang.Object> task)
        {
            Completion = task;
        }

        internal System.Threading.Tasks.Task<Java.Lang.Object> Completion { get; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static System.Threading.Tasks.Task AsAsync(this Tasks.Task task) => task.Completion;

        public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Tasks.Task task) => task.Completion.GetAwaiter();
    }
}
