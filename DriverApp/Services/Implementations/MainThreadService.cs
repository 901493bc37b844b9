/*
 * Runs an asynchronous function on the UI thread through Xamarin.Essentials and returns its
 * result.
 */
using System;
using System.Threading.Tasks;
using DriverApp.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverApp.Services.Implementations
{
    public class MainThreadService : IMainThreadService
    {
        public Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => MainThread.InvokeOnMainThreadAsync(funcTask);
    }
}
