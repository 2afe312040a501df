/*
 * Application subclass whose OnCreate, after the base call, initializes Xamarin.Insights with a
 * key from string resources, then cookies through WebDataRequest and authentication through
 * MainActivity.
 */
using System;

using Android.App;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	[Application]
	public class MobileApplication : Application
	{
		public MobileApplication(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

        public override void OnCreate()
        {
            base.OnCreate();

			Xamarin.Insights.Initialize (GetString(Resource.String.xamarin_api_id), this.ApplicationContext);
            WebDataRequest.InitializeCookies();
            MainActivity.InitAuthentication();
        }
    }
}
