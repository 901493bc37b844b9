// Stand-in for Mono.Android's Android.Runtime: JNI handle ownership, [GeneratedEnum] and the resource id manager.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
