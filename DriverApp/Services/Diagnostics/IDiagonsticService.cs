/*
 * Memberless contract implemented by DiagonsticService; its work happens at construction.
 */
namespace DriverApp.Services.Diagnostics
{
    public interface IDiagnosticService
    {
    }
}
