/*
 * Creates ReactiveUI commands from async delegates, with or without a parameter. Each command
 * yields Unit.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using ReactiveUI;

namespace DriverApp.Services.Interfaces
{
    public interface ICommandCreator
    {
        ReactiveCommand<Unit, Unit> CreateFromTask(Func<Task> execute);

        ReactiveCommand<TParam, Unit> CreateFromTask<TParam>(Func<TParam, Task> execute);
    }
}
