/*
 * Base for app services that wraps each call in an Application Insights request operation named
 * after the concrete service type and the calling member. ProcessRequest starts the operation and
 * marks it successful or failed depending on whether the delegate throws. It reports any
 * exception, rethrows it, and stops the operation in every case. The Task overload routes through
 * the generic async overload with a dummy result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DriverApp.Services.ErrorTracking;
using Microsoft.ApplicationInsights.DataContracts;

namespace DriverApp.Services
{
    public abstract class AppServiceBase
    {
        private readonly IDriverAppTelemetryClient _telemetryClient;

        protected AppServiceBase(IDriverAppTelemetryClient telemetryClient)
        {
            _telemetryClient = telemetryClient;
        }

        /// <summary>
        /// CallerMemberName fills operationName with the calling method. For example, a method Load
        /// in a subclass Foo gives the operation name "Foo Load".
        /// </summary>
        protected async Task<T> ProcessRequest<T>(Func<Task<T>> request, [CallerMemberName] string operationName = null)
        {
            using (var operation = _telemetryClient.StartOperation<RequestTelemetry>($"{GetType().Name} {operationName}"))
            {
                try
                {
                    // Success is set only after the awaited task completes. ConfigureAwait(false)
                    // lets the rest run off the caller's context.
                    var result = await request().ConfigureAwait(false);
                    operation.Telemetry.Success = true;
                    return result;
                }
                catch (Exception e)
                {
                    operation.Telemetry.Success = false;
                    _telemetryClient.TrackException(e);
                    // A bare throw keeps the original stack trace, so callers see the same
                    // exception after it is tracked.
                    throw;
                }
                finally
                {
                    // Runs in finally before the using block disposes the operation, on success
                    // and failure alike.
                    _telemetryClient.StopOperation(operation);
                }
            }
        }

        /// <summary>
        /// Synchronous twin of the async overload with the same telemetry steps, for delegates that
        /// return a value directly.
        /// </summary>
        protected T ProcessRequest<T>(Func<T> request, [CallerMemberName] string operationName = null)
        {
            using (var operation = _telemetryClient.StartOperation<RequestTelemetry>($"{GetType().Name} {operationName}"))
            {
                try
                {
                    var result = request();
                    operation.Telemetry.Success = true;
                    return result;
                }
                catch (Exception e)
                {
                    operation.Telemetry.Success = false;
                    _telemetryClient.TrackException(e);
                    throw;
                }
                finally
                {
                    _telemetryClient.StopOperation(operation);
                }
            }
        }

        protected Task ProcessRequest(Func<Task> request, [CallerMemberName] string operationName = null)
        {
            // Wraps the void task in one returning true so the generic async overload can be
            // reused. The true result is discarded.
            return ProcessRequest(async () =>
            {
                await request().ConfigureAwait(false);
                return true;
            }, operationName);
        }
    }
}
