// Stand-in for Mono.Android's Android.App.Application: the process's application object and its context.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        private static Application _current;

        public Application() : base(null)
        {
            _current = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : this()
        {
        }

        /// <summary>
        /// Unlike Android's, Context here creates an Application if none exists yet.
        /// </summary>
        public static Context Context => _current ??= new Application();

        public virtual void OnCreate()
        {
        }
    }
}
