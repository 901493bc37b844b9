/*
 * Builds ReactiveUI commands from async delegates and logs each start and finish of their
 * execution. Both overloads read the delegate's target type and method name, create the command,
 * and pass it to SubscribeIsExecuting. That method creates a logger for the target type and writes
 * one information entry whenever IsExecuting changes.
 */
using DriverApp.Services.Interfaces;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace DriverApp.Services.Implementations
{
    public class CommandCreator : ICommandCreator
    {
        private readonly ILoggerFactory _loggerFactory;

        public CommandCreator(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
        }

        public ReactiveCommand<TParam, Unit> CreateFromTask<TParam>(Func<TParam, Task> execute)
        {
            var targetType = execute.Target.GetType();
            var method = execute.Method.Name;
            var reactiveCommand = ReactiveCommand.CreateFromTask(execute);
            return SubscribeIsExecuting(reactiveCommand, targetType, method);
        }

        public ReactiveCommand<Unit, Unit> CreateFromTask(Func<Task> execute)
        {
            var targetType = execute.Target.GetType();
            var method = execute.Method.Name;
            var reactiveCommand = ReactiveCommand.CreateFromTask(execute);
            return SubscribeIsExecuting(reactiveCommand, targetType, method);
        }

        private ReactiveCommand<TParam, Unit> SubscribeIsExecuting<TParam>(ReactiveCommand<TParam, Unit> command, Type targetType, string method)
        {
            // The logger category is the delegate's target type, so entries appear under the
            // owning class rather than under CommandCreator.
            var logger = _loggerFactory.CreateLogger(targetType);
            var targetName = targetType.Name;
            // Skip(1) drops the initial false that IsExecuting emits on subscription, so no
            // "Finished" entry is logged before the command has ever run.
            command.IsExecuting.Skip(1).Subscribe(isExecuting =>
            {
                if (isExecuting)
                {
                    logger.LogInformation($"Started executing method {method} on target {targetName}");
                }
                else
                {
                    logger.LogInformation($"Finished executing method {method} on target {targetName}");
                }
            });
            return command;
        }
    }
}
