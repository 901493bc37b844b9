/*
 * Exposes the geofences as an observable DynamicData cache keyed by Guid.
 */
using System;
using DriverApp.Models.Geofence;
using DynamicData;

namespace DriverApp.Services.Interfaces
{
    public interface IGeofencingService
    {
        IObservableCache<Geofence, Guid> Geofences { get; }
    }
}
