/*
 * Bindable state of an image-upload progress notification: title, text, cancel-button text,
 * whether the progress is determinate, and the percent complete. Each setter goes through
 * RaiseAndSetIfChanged, so bound views are notified only when a value actually changes.
 */
using ReactiveUI;

namespace DriverApp.Models.Notification
{
    public class UploadImagesNotification : ReactiveObject
    {
        public string Title
        {
            get { return _title; }
            set { this.RaiseAndSetIfChanged(ref _title, value); }
        }

        public string Text
        {
            get { return _text; }
            set { this.RaiseAndSetIfChanged(ref _text, value); }
        }

        public string CancelText
        {
            get { return _cancelText; }
            set { this.RaiseAndSetIfChanged(ref _cancelText, value); }
        }

        public bool IsDeterministic
        {
            get { return _isDeterministic; }
            set { this.RaiseAndSetIfChanged(ref _isDeterministic, value); }
        }

        /// <summary>
        /// Backed by _progress; nothing here limits the value to the range 0 to 100.
        /// </summary>
        public int PercentComplete
        {
            get { return _progress; }
            set { this.RaiseAndSetIfChanged(ref _progress, value); }
        }

        private string _cancelText;

        private bool _isDeterministic;

        private int _progress;

        private string _text;

        private string _title;
    }
}
