/*
 * Empty abstract base that gives every completed-assignments list entry, such as the date card,
 * one shared type.
 */
namespace DriverApp.Models.CompletedAssignments
{
    public abstract class CompletedAssignmentCard
    {
    }
}
