// Stand-in for Xamarin.Insights: crash reporting that records nothing anywhere.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Xamarin
{
	public static class Insights
	{
		public enum Severity
		{
			Warning,
			Error,
			Critical
		}

		public static bool IsInitialized { get; private set; }

		public static void Initialize (string apiKey, Context appContext, bool ensureJavaStackTraces = true)
		{
			IsInitialized = true;
		}

		public static void Report (Exception exception = null, Severity warningLevel = Severity.Warning)
		{
		}

		public static void Report (Exception exception, IDictionary<string, string> extraData, Severity warningLevel = Severity.Warning)
		{
		}
	}
}
