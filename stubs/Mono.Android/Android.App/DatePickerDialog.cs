// Stand-in for Android.App.DatePickerDialog: a dialog for picking a date; DateSet tells the date picked.
using System;
using Android.Content;

namespace Android.App
{
	public class DatePickerDialog : AlertDialog
	{
		public DatePickerDialog (Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
			: base (context)
		{
			Date = new DateTime (year, monthOfYear + 1, dayOfMonth);
			DateSet += callBack;
		}

		internal DateTime Date { get; private set; }

		public event EventHandler<DateSetEventArgs> DateSet;

		/// <summary>Picks a date as the user does.</summary>
		internal void Pick (DateTime date)
		{
			Date = date;
			DateSet?.Invoke (this, new DateSetEventArgs (date));
			Dismiss ();
		}

		public class DateSetEventArgs : EventArgs
		{
			public DateSetEventArgs (DateTime date)
			{
				Date = date;
			}

			public DateTime Date { get; }
		}
	}
}
