/*
 * Runs an async function on the main thread and returns its result.
 */
using System;
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces
{
    public interface IMainThreadService
    {
        Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask);
    }
}
