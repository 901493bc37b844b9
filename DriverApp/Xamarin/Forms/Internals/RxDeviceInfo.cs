/*
 * Extension methods give DeviceInfo, IResourceDictionary, TableModel and ToolbarTracker an
 * Events() call that returns the matching reactive wrapper built around the same instance. Each
 * call constructs a new wrapper and nothing is cached.
 */
using System.Linq.Expressions;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Internals
{
    public static class EventExtensions
    {
        public static RxDeviceInfoEvents Events(this DeviceInfo item)
        {
            return new RxDeviceInfoEvents(item);
        }

        public static RxIResourceDictionaryEvents Events(this IResourceDictionary item)
        {
            return new RxIResourceDictionaryEvents(item);
        }

        public static RxTableModelEvents Events(this TableModel item)
        {
            return new RxTableModelEvents(item);
        }

        public static RxToolbarTrackerEvents Events(this ToolbarTracker item)
        {
            return new RxToolbarTrackerEvents(item);
        }
    }
}
