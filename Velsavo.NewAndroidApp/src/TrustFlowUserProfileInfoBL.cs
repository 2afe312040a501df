/*
 * Profile data for trust views. Each profile has a user with a cover photo, trust date,
 * transaction count, top flag and location. It also carries toaster texts and progress flags that
 * turn the status bar, social actions and filter bar parts of the screen on or off. Toasters come
 * in groups of entries, and each entry has an Int16 id and an array of resolved texts.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{

	[Serializable]
    public class TrustFlowToasterGroup{

        public List<TrustFlowDisplayToaster> toasterGroupList;

    }

    [Serializable]
    public class TrustFlowDisplayToaster{
        public Int16 toasterID;
        public string[] resolvedToasterTexts;

    }

    [Serializable]
    public class TrustFlowUserProfileInfo{

		public UserInfo userInfo{ get; set; }

		public Int32 CurrentTopUserLimit{ get; set; }

        public ProfileCoverPhoto CoverPhoto{ get; set; }
		public Boolean SetAutoProgressOn{ get; set; }
		public Boolean ActivityRemainderShown{ get; set; }
		public Int32 ShareRemainder{ get; set; }
		/// <summary>
		/// This remainder is a Decimal, while ShareRemainder is an Int32.
		/// </summary>
		public Decimal PurchaseRemainder{ get; set; }
		public Int32 TransactionCount{ get; set; }
		public DateTime TrustDate{ get; set; }
		public Boolean IsTop25{ get; set; }
		public string Location{ get; set; }

		public TrustFlowToasterGroup ToasterGroup{ get; set; }
        public TrustFlowStatusBarProgress StatusBarProgress{ get; set; }
        public TrustFlowSocialActionsProgress SocialActionsProgress{ get; set; }
		public TrustFlowFilterBarProgress FilterBarProgress{ get; set; }
		public TrustFlowDisplayLane DefaultDisplayLane{ get; set; }
		/// <summary>
		/// The session date is kept as raw ticks in a long, while TrustDate is a DateTime.
		/// </summary>
		public Int64 SessionDateTicks{ get; set; }
		public Int64 BufferEntryID{ get; set; }

    }

	[Serializable]
	public class TrustFlowStatusBarProgress
	{
		public bool ShowStatusBar{ get; set; }
		public bool ShowStatusBarList{ get; set; }
		public bool ShowStatusBarGauge{ get; set; }
		public bool ShowStatusBarSearch{ get; set; }
	}
	[Serializable]
	public class TrustFlowSocialActionsProgress
	{
		public bool ShowSocialActions{ get; set; }
	}
	[Serializable]
	public class TrustFlowFilterBarProgress
	{
		public bool ShowFilterBar{ get; set; }
		public bool ShowFilterBarMore{ get; set; }
	}
}
