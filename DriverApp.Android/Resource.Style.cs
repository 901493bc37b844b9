#pragma warning disable 1591

namespace DriverApp.Droid {
	
	
	/// <summary>
	///  Helper class that wraps all resource IDs
	/// </summary>
	public partial class Resource {
		
		public partial class Style {
			
			/// <summary>
			/// Refreshes resource IDs before any Style member is first read.
			/// </summary>
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
