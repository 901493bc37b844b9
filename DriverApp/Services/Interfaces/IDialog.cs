/*
 * Dialog view model contract: callers await the Result task source, which carries the dialog's
 * result.
 */
using System.Threading.Tasks;
using DriverApp.Models.Results;

namespace DriverApp.Services.Interfaces
{
    public interface IDialog<TResult>
        where TResult : DialogResult
    {
        TaskCompletionSource<TResult> Result { get; }
    }
}
