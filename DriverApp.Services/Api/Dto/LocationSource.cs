/*
 * Translates between the API and domain LocationSource enums in both directions. Google,
 * RelationAddress and Road map to their namesakes, and every other value maps to Unknown.
 * Converting there and back is therefore lossless only for those three and Unknown.
 */
namespace DriverApp.Services.Api.Dto
{
    public static class LocationSourceExtensions
    {
        /// <summary>
        /// For example, Domain.LocationSource.Road gives LocationSource.Road, while any value
        /// outside the three named cases falls to the default branch.
        /// </summary>
        public static LocationSource FromLocationSource(this Domain.LocationSource source)
        {
            switch (source)
            {
                case Domain.LocationSource.Google:
                    return LocationSource.Google;
                case Domain.LocationSource.RelationAddress:
                    return LocationSource.RelationAddress;
                case Domain.LocationSource.Road:
                    return LocationSource.Road;
                default:
                    return LocationSource.Unknown;
            }
        }

        public static Domain.LocationSource AsLocationSource(this LocationSource source)
        {
            switch (source)
            {
                case LocationSource.Google:
                    return Domain.LocationSource.Google;
                case LocationSource.RelationAddress:
                    return Domain.LocationSource.RelationAddress;
                case LocationSource.Road:
                    return Domain.LocationSource.Road;
                default:
                    return Domain.LocationSource.Unknown;
            }
        }
    }
}
