// Stand-in for SignaturePad.Forms' SignatureImageFormat: the image formats a signature is exported in.
namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png,
        Jpeg
    }
}
