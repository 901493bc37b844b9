/*
 * Base for typed notification payloads: it keeps the raw string dictionary and offers lookups that
 * do not throw for a missing key. GetGuidOrDefault gives Guid.Empty when the key is absent or the
 * value does not parse, so "abc" yields Guid.Empty. GetStringOrDefault gives an empty string for
 * an absent key but passes a stored null through unchanged.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Models.Notification
{
    public abstract class TypedNotificationDataBase
    {
        public IDictionary<string, string> Data { get; }

        protected TypedNotificationDataBase(IDictionary<string, string> data)
        {
            Data = data;
        }

        protected Guid GetGuidOrDefault(string key)
        {
            return Data.TryGetValue(key, out string value) && Guid.TryParse(value, out var guid)
                       ? guid
                       : Guid.Empty;
        }

        protected string GetStringOrDefault(string key)
        {
            return Data.TryGetValue(key, out string value)
                       ? value
                       : string.Empty;
        }
    }
}
