/*
 * Pairs a short numeric ID with a text, both set by the constructor and reassignable afterwards.
 */
namespace Velsavo.NewAndroidApp
{
	public class TrustFlowToaster
	{
		public short ToasterID { get; set; }

		public string ToasterText { get; set; }

		public TrustFlowToaster(short toasterID, string toasterText)
		{
			ToasterID = toasterID;
			ToasterText = toasterText;
		}
	}
}
