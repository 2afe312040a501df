/*
 * Response shapes for search: a mixed suggestion list, a plain list of users, and hashtag results
 * given as story summaries plus a visitor status for each story keyed by a long.
 */
using System;
using System.Collections.Generic;


namespace Velsavo.NewAndroidApp{

	[Serializable]
	public class SearchHandlerResult : GeneralResponseResult
	{
		/// <summary>
		/// Each suggestion holds a hashtag or a user, with isVelsavoUser telling which.
		/// </summary>
		public List<SearchSuggestion> Suggestions;
	}

	[Serializable]
	public class SearchSuggestion
	{
		public bool isVelsavoUser;
		public String HashTag;
		public UserInfo UserInfo;
	}

	[Serializable]
	public class UserSearchHandlerResult : GeneralResponseResult
	{
		public List<UserInfo> searchResultsList;
	}

	[Serializable]
	public class HashtagSearchHandlerResult : GeneralResponseResult  
	{  
		public List<FanFeedStorySummary> StorySummaries;
		/// <summary>
		/// This is a dictionary kept apart from StorySummaries, so a consumer joins the two by key
		/// rather than by list position.
		/// </summary>
		public Dictionary<long, FanFeedStoryVisitorStatus> StoryVisitorStatusList;	
	}


}
