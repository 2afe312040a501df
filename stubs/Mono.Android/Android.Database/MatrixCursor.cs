// Stand-in for Android.Database.MatrixCursor: a cursor over rows held in memory.
using System;
using System.Collections.Generic;

namespace Android.Database
{
	public class MatrixCursor : Java.Lang.Object, ICursor
	{
		readonly string[] columns;
		readonly List<Java.Lang.Object[]> rows = new List<Java.Lang.Object[]> ();
		int position = -1;

		public MatrixCursor (string[] columnNames)
		{
			columns = columnNames;
		}

		public void AddRow (Java.Lang.Object[] columnValues)
		{
			rows.Add (columnValues);
		}

		public int Count => rows.Count;

		public int GetColumnIndex (string columnName) => Array.IndexOf (columns, columnName);

		public int GetColumnIndexOrThrow (string columnName)
		{
			int i = GetColumnIndex (columnName);
			return i >= 0 ? i : throw new ArgumentException ("column '" + columnName + "' does not exist");
		}

		public string GetString (int columnIndex) => rows [position] [columnIndex]?.ToString ();

		bool MoveTo (int to)
		{
			position = Math.Clamp (to, -1, rows.Count);
			return position >= 0 && position < rows.Count;
		}

		public bool MoveToFirst () => MoveTo (0);

		public bool MoveToLast () => MoveTo (rows.Count - 1);

		public bool MoveToPrevious () => MoveTo (position - 1);
	}
}
