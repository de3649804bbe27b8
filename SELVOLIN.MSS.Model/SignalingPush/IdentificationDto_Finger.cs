/*
 * Pairs a fingerprint serial number with its template text.
 */
namespace SELVOLIN.MSS.Model.SignalingPush
{
   public class IdentificationDto_Finger
    {
        public int SerialNumber { get; set; }
        public string Template { get; set; }

    }
}
