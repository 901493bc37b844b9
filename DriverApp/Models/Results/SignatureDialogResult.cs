/*
 * Dialog result carrying the captured signature as raw bytes.
 */
namespace DriverApp.Models.Results
{
    public class SignatureDialogResult : DialogResult
    {
        public byte[] Signature { get; set; }
    }
}
