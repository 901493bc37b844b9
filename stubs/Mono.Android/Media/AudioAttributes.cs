// Stand-in for Mono.Android's Android.Media.AudioAttributes: how a sound is played (usage and content type).
namespace Android.Media
{
    public enum AudioUsageKind
    {
        Alarm = 4
    }

    public enum AudioContentType
    {
        Sonification = 4
    }

    public sealed class AudioAttributes : Java.Lang.Object
    {
        private AudioAttributes(AudioUsageKind usage, AudioContentType contentType)
        {
            Usage = usage;
            ContentType = contentType;
        }

        public AudioUsageKind Usage { get; }

        public AudioContentType ContentType { get; }

        public class Builder : Java.Lang.Object
        {
            private AudioUsageKind _usage;
            private AudioContentType _contentType;

            public Builder SetUsage(AudioUsageKind usage)
            {
                _usage = usage;
                return this;
            }

            public Builder SetContentType(AudioContentType contentType)
            {
                _contentType = contentType;
                return this;
            }

            public AudioAttributes Build() => new AudioAttributes(_usage, _contentType);
        }
    }
}
