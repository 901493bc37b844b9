// Stand-in for Mono.Android's Android.Hardware.Camera: the legacy camera type and its picture callback.
namespace Android.Hardware
{
    public sealed class Camera : Java.Lang.Object
    {
        public interface IPictureCallback
        {
            void OnPictureTaken(byte[] data, Camera camera);
        }
    }
}
