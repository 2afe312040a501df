// Stand-in for Android.Resource (android.R): Android's own resource ids that the app uses.
namespace Android
{
	public sealed class Resource
	{
		public static class Id
		{
			public const int Home = 16908332;
		}

		public static class Layout
		{
			public const int SimpleListItem1 = 17367043;
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
		}

		public static class Style
		{
			public const int ThemeMaterialLightDialogAlert = 16974394;
		}
	}
}
