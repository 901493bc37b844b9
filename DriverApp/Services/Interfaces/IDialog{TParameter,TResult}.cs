/*
 * Dialog contract that adds a settable input parameter to the awaited result.
 */
using DriverApp.Models.Results;

namespace DriverApp.Services.Interfaces
{
    public interface IDialog<TParameter, TResult> : IDialog<TResult>
        where TResult : DialogResult
    {
        TParameter Parameter { get; set; }
    }
}
