/*
 * Serializable summary of one feed story. It holds raw and display IDs, a type code, an optional
 * video address, the date, and a description split into text fragments plus formatting properties
 * under int keys. It also holds the posting user and text, extra sample users with a total,
 * attachments, a story-provision result, and like and comment counts with sample users and list
 * URLs. Further properties carry link positions, a trust-flow flag, and fields for cash-out and
 * community story templates. Because quotedStory and similarStories hold more summaries, stories
 * can nest inside one another.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
    [Preserve(AllMembers = true), Serializable]
    public class FanFeedStorySummary
    {
        public long rawStoryID;
        public long storyID;
        public short storyType;

        public string videoAddress;

        public DateTime storyDate;

        public string[] storyDescriptionTextFragments;
        /// <summary>
        /// Each int key maps to a dictionary of string property names and string values.
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> storyDescriptionTextFormattingProperties;

        public int postUser;
        public string postText;
        public FanFeedStorySummary quotedStory;
        public int[] postUserExtraSample;
        public int postUserTotalCount;

        public FanFeedStorySummaryAttachment[] attachments;

        public providingStoryResult provideStoryResult;

        public string commentListURL;
        public string likeListURL;
        public int likeCount;
        public int commentCount;
        public int[] likeUserSample;

        public UserInfo userinfo;
        public List<FanFeedStorySummary> similarStories;
        /// <summary>
        /// Visitor statuses keyed by a long ID, in the same shape as the list-level dictionary.
        /// </summary>
        public Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses;

        // hyperlink object
        public List<textLinkObject> links;

        // Trust Flow
        public bool trustFlowCreditable { get; set; }

        // Cash Out template parameter
        public string cashOutStoryQuestionText { get; set; }
        public string cashOutStoryLearnMoreLink { get; set; }
        public string cashOutStoryLearnMoreText { get; set; }
        public string cashOutStoryQuotedText { get; set; }
        public string cashOutStoryPhotoLink { get; set; }
        public int cashOutStoryPhotoHeight { get; set; }
        public int cashOutStoryPhotoWidth { get; set; }

        // Community Template

        public string communityTypeText { get; set; }
        public string communityProfileURL { get; set; }
        public string communityName { get; set; }
        public string communityDescription { get; set; }
        public int communityUserNumber { get; set; }
    }
}
