/*
 * Empty abstract base that lets activity cards and header items share one planning-list type.
 */
namespace DriverApp.Models.PlanningPage
{
    public abstract class CardItem
    {
    }
}
