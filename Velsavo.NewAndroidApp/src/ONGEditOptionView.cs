namespace Velsavo.NewAndroidApp
{
	public static class ONGEditOptionView
	{
		/// <summary>
		/// Page indexes of ONGMoreActivity: 0 optimize, 1 maximize, 2 monetize.
		/// </summary>
		public enum EditOptions {
			SHOW_MAXIMIZE_SCREEN = 1
		}
	}
}
