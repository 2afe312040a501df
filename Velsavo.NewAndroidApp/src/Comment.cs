/*
 * Plain data holder for one comment: the author's number, image, user name, first and last names,
 * gender and power level, plus the comment's ID, text and post time.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    public class Comment
    {
		public Comment()
		{
		}
		public int CommentID { get; set; }
		public int UserNumber { get; set; }
		public string UserImage { get; set; }
		public string UserName { get; set; }
		public short PowerLevel { get; set; }
		public string gender { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public DateTime PostTime { get; set; }
		public string CommentText { get; set; }
    }
}
