// Stand-in for Android.App.ProgressDialog: an alert dialog showing a message and a progress indicator.
using Android.Content;

namespace Android.App
{
	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog (Context context)
			: base (context)
		{
		}

		public bool Indeterminate { get; set; }

		internal ProgressDialogStyle Style { get; private set; }

		public void SetProgressStyle (ProgressDialogStyle style) => Style = style;
	}
}
