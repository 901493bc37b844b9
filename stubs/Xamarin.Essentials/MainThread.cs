// Stand-in for Xamarin.Essentials' MainThread: there is no separate UI thread here, so the work runs on the caller.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => funcTask();
    }
}
