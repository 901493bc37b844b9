using System;

namespace DriverApp.Setup
{
    // https://github.com/mono/linker/issues/805
    // Preserve attribute used to avoid the linker removing specified code.
    // Example: in iOS the DLL's aren't actively used and therefore the linker will remove the code
    public sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// The linker matches this attribute by name, so the class name must stay.
        /// </summary>
        public bool AllMembers = false;
        public bool Conditional = false;
    }
}
