/*
 * Reports whether a command succeeded; Success is false by default and can be set only from inside
 * this assembly.
 */
namespace DriverApp.Domain
{
    public class CommandResult
    {
        public bool Success { get; internal set; }
    }
}
