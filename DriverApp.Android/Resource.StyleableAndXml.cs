#pragma warning disable 1591

namespace DriverApp.Droid {
	
	
	/// <summary>Resource designer</summary>
	public partial class Resource {
		
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7f130000
			public const int file_paths = 2131951616;
			
			// aapt resource value: 0x7f130001
			public const int image_share_filepaths = 2131951617;
			
			// aapt resource value: 0x7f130002
			public const int security_config = 2131951618;
			
			// aapt resource value: 0x7f130003
			public const int xamarin_essentials_fileprovider_file_paths = 2131951619;
			
			static Xml() {
				// Runs before any Xml constant is read, letting the Android runtime update these
				// resource ID values.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Holds constants only; never instantiated.
			/// </summary>
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
