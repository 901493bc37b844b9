/*
 * Lets a user draw a signature and passes the result to the view model. While the page is active,
 * each Save click renders the pad to PNG bytes asynchronously. Renders run one at a time in click
 * order, and each result invokes the Ok command on the main thread. Popping the page triggers
 * Cancel, and both subscriptions end on deactivation.
 */
using System;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DriverApp.Extensions;
using DriverApp.ViewModels.DamageTab;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverApp.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignaturePopupPage : ReactiveContentPage<SignaturePopupViewModel> {
        public SignaturePopupPage() {
            InitializeComponent();
            this.WhenActivated(
                d => {
                    SaveButton
                       .Events()
                       .Clicked
                       //Note: workaround for https://github.com/xamarin/Xamarin.Forms/issues/5042
                       .Select(_ => Observable.FromAsync(() => GetImageBytesAsync(SignatureView)))
                       .Concat()
                       .ObserveOn(RxApp.MainThreadScheduler)
                       .InvokeCommand(ViewModel.Ok)
                       .DisposeWith(d);
                    this.CancelOnPopped(ViewModel.Cancel);
                });
        }

        static async Task<byte[]> GetImageBytesAsync(SignaturePad.Forms.SignaturePadView signature) {
            var stream = await signature.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png, true, true);
            // A missing image stream yields an empty array, so Ok receives zero bytes rather than
            // null.
            if (stream == null) {
                return Array.Empty<byte>();
            }
            using (stream) {
                switch (stream) {
                    // A MemoryStream already holds the image, so its contents are copied out
                    // directly.
                    case MemoryStream memory:
                        return memory.ToArray();
                    default:
                        // The buffer is sized from the stream's reported Length, and reading loops
                        // because ReadAsync may return fewer bytes than requested.
                        var data = new byte[stream.Length];
                        var read = 0;
                        while (read < data.Length) {
                            var count = await stream.ReadAsync(data, read, data.Length - read);
                            if (count == 0) {
                                break;
                            }
                            read += count;
                        }
                        return data;
                }
            }
        }
    }
}
