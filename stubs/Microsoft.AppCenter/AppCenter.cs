// Stand-in for Microsoft.AppCenter's AppCenter: start-up and user id are recorded, nothing is sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Keeps the arguments of Start and SetUserId in AppSecret, StartedServices and UserId, which
    /// the public AppCenter class does not expose.
    /// </summary>
    public static class AppCenter
    {
        public static string AppSecret { get; private set; }

        public static List<Type> StartedServices { get; } = new List<Type>();

        public static string UserId { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret ?? throw new ArgumentNullException(nameof(appSecret));
            lock (StartedServices)
            {
                foreach (var service in services)
                {
                    if (!StartedServices.Contains(service))
                    {
                        StartedServices.Add(service);
                    }
                }
            }
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }
    }
}
