/*
 * Runs an action on a reference only when it is not null, and returns the same reference so calls
 * can be chained.
 */
using System;

namespace DriverApp.Extensions
{
    public static class NullableExtensions
    {
        public static T IfValue<T>(this T source, Action<T> action) where T : class
        {
            if (source != null)
                action(source);

            return source;
        }
    }
}
