// Stand-in for Mono.Android's Android.Content.Intent, ComponentName and ActivityFlags: an intent with its extras.
using System;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public class ComponentName : Java.Lang.Object
    {
        internal ComponentName(string packageName, Type type)
        {
            PackageName = packageName;
            Type = type;
        }

        public string PackageName { get; }

        /// <summary>
        /// Gives the .NET type's full name, not the Java class name that Android reports for the
        /// component.
        /// </summary>
        public string ClassName => Type.FullName;

        internal Type Type { get; }
    }

    public class Intent : Java.Lang.Object
    {
        private Bundle _extras;

        public Intent(Context packageContext, Type type)
        {
            // A null context gives a component with a null package here, where Android's
            // constructor throws.
            Component = new ComponentName(packageContext?.PackageName, type);
        }

        public string Action { get; set; }

        public ActivityFlags Flags { get; set; }

        public ComponentName Component { get; set; }

        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            ExtrasForWrite.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            ExtrasForWrite.PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            ExtrasForWrite.PutBoolean(name, value);
            return this;
        }

        public bool HasExtra(string name) => _extras != null && _extras.ContainsKey(name);

        public string GetStringExtra(string name) => _extras?.GetString(name);

        public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);

        public bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);

        private Bundle ExtrasForWrite => _extras ??= new Bundle();
    }
}
