/*
 * Popup contract: Init receives the parameter, and Result carries the outcome.
 */
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces
{
    public interface IPopup<TParameter, TResult>
    {
        TaskCompletionSource<TResult> Result { get; }

        void Init(TParameter parameter);
    }
}
