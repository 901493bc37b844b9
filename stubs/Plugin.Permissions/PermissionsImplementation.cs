// Stand-in for Plugin.Permissions' PermissionsImplementation: keeps the last answer per permission that the activity hands over, in Results.
using System.Collections.Generic;
using Android.Content.PM;

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        private readonly Dictionary<string, Permission> _results = new Dictionary<string, Permission>();

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public IReadOnlyDictionary<string, Permission> Results => _results;

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            for (var i = 0; i < permissions.Length && i < grantResults.Length; i++)
            {
                _results[permissions[i]] = grantResults[i];
            }
        }
    }
}
