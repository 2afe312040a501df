// Stand-in for Android.Views.ViewPropertyAnimator: nothing animates, so each value is set on the view at once.
namespace Android.Views
{
	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View view;

		internal ViewPropertyAnimator (View view)
		{
			this.view = view;
		}

		public ViewPropertyAnimator TranslationY (float value)
		{
			view.TranslationY = value;
			return this;
		}

		public ViewPropertyAnimator Alpha (float value)
		{
			view.Alpha = value;
			return this;
		}
	}
}
