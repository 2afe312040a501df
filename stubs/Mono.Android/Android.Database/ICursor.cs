// Stand-in for Android.Database.ICursor: rows and columns a content provider answers with.
using Android.Runtime;

namespace Android.Database
{
	public interface ICursor : IJavaObject
	{
		int Count { get; }
		int GetColumnIndex (string columnName);
		int GetColumnIndexOrThrow (string columnName);
		string GetString (int columnIndex);
		bool MoveToFirst ();
		bool MoveToLast ();
		bool MoveToPrevious ();
	}
}
