/*
 * Reverses IsAssignableFrom so a type can be tested against a generic target, e.g.
 * typeof(string).IsAssignableTo<object>() returns true.
 */
using System;
using System.Reflection;

namespace DriverApp.Extensions
{
    public static class TypeExtensions
    {
        public static bool IsAssignableTo<T>(this Type sourceType)
        {
            var target = typeof(T);
            return target.IsAssignableFrom(sourceType);
        }
    }
}
