/*
 * Kinds of job activity, numbered from 0 in declaration order with NoAssociatedAction as the
 * default. DriverActivity carries one as JobActivityType.
 */
namespace DriverApp.Domain
{
    public enum JobActivityType
    {
        NoAssociatedAction,
        Load,
        LoadMultiple,
        Unload,
        UnloadDestination,
        IntermediateLocation,
        ConsignmentPoint,
        CarryOut,
        PreTrip,
        TaxiOrder,
        RemovalOrder,
        DetailSalesOrder,
        BreakDownActivity,
        SalvageActivity,
        Im,
        ImOrder,
        ImActivity
    }
}
