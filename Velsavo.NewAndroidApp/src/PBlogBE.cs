	/*
	 * Data object for a blog. It holds titles, addresses, author numbers, post and subscriber
	 * counts, rating figures and a preview of the first post, and Preserve keeps all of it through
	 * the Android linker. Three constants hold fallback avatar addresses, one each for female,
	 * male and not specified.
	 */
	using System;
	using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Android.Runtime.Preserve(AllMembers = true)]
	public class PBlogBE
	{
		/// <summary>
		/// These are const, so other assemblies bake the value in when they build, and changing it
		/// needs them rebuilt.
		/// </summary>
		public const String GenericLogoFemale = "https://static.blogs.example/premiumblogs/_images/avatar_f.png";
		public const String GenericLogoMale = "https://static.blogs.example/premiumblogs/_images/avatar_m.png";
		public const String GenericLogoNotSpecified = "https://static.blogs.example/premiumblogs/_images/avatar_n.png";
		
		public string AbsoluteUrl;
		public int AuthorUserNo;
		public List<int> AuthorUserNos;
		/// <summary>
		/// The icon is held twice, as a Uri and as a string, and nothing in this class keeps the
		/// two in step.
		/// </summary>
		public Uri BlogIconUrl;
		public string BlogIconUrlString;
		public Boolean CopyProtectPosts;
		public DateTime CreateDate;
		public DateTime CurrentDate;
		public string Description;
		public string DisplayAbsoluteUrl;
		/// <summary>
		/// Rating appears as a float, as an integer percentage and as text, and each is set on its
		/// own.
		/// </summary>
		public float DisplayRating;
		public int DisplayRatingPercentage;
		public string DisplayRatingText;
		public Boolean Exists;
		public string FirstPostPreviewHTML;
		public TimeSpan FirstPostTimeSpan;
		public string FirstPostTitle;
		public string FirstPostVideoOrImageTitle;
		public string FirstPostVideoOrImageUrl;
		public Boolean HasMultipleAuthors;
		public int LanguageRegionId;
		public DateTime LastPostDate;
		public DateTime LastUpdateDate;
		public Boolean NotifyAuthor;
		public int NumberOfReviews;
		public int PremiumBlogId;
		public int ProductID;
		public float Rating; 
		public int ShoutoutCount;
		public Boolean ShowExplanatoryDiv;
		public int SubscriberCount;
		public string SubscriberNotificationMessage;
		public string Title;
		public int TotalDraftPosts;
		public int TotalNumberOfPosts;
		public int TotalPublishedPosts;
		public int TotalUnapprovedPosts;
		public string Url;
	}
}
