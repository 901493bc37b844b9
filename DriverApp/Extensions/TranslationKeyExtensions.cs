/*
 * Turns job types, cause types and coverage values into translation keys. Job and cause types not
 * listed fall back to a none or unknown key.
 */
using DriverApp.Domain;

namespace DriverApp.Extensions
{
    public static class TranslationKeyExtensions
    {
        public static string ToTranslationKey(this JobType jobType)
        {
            switch (jobType)
            {
                case JobType.Assistance:
                    return "planning_jobtype_breakdownassistance";
                case JobType.ImActivitySync:
                    return "planning_jobtype_im";
                case JobType.RecoveryPoint:
                    return "planning_jobtype_vehiclestorage";
                default:
                    return "planning_jobtype_none";
            }
        }

        public static string ToTranslationKey(this CauseType causeType)
        {
            switch (causeType)
            {
                case CauseType.Breakdown:
                // ToProblem shares the breakdown key.
                case CauseType.ToProblem:
                    return "im_causetype_breakdown";
                case CauseType.Accident:
                    return "im_causetype_accident";
                case CauseType.UnattendedVehicle:
                    return "im_causetype_unattendedvehicle";
                default:
                    return "im_causetype_unknown";
            }
        }

        /// <summary>
        /// The key is built from the enum member name, so renaming a member changes its key, e.g. a
        /// member AbC maps to "driver_coverage_abc". A number not defined in the enum gives its
        /// digits.
        /// </summary>
        public static string ToTranslationKey(this Coverage coverage)
        {
            return "driver_coverage_" + coverage.ToString().ToLowerInvariant();
        }
    }
}
