/*
 * Shows the choose-a-password screen, whose single button opens ProtectYourAccountActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	[Activity(ParentActivity=typeof(MobileProfileWebViewActivity), Label="Back")]			
	public class ChooseAPasswordInMoreFrag : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.ChooseAPasswordView);
			Button startVerification = FindViewById<Button>(Resource.Id.StartVerificationButton);
			startVerification.Click += delegate {
				Intent intent = new Intent(this, typeof(ProtectYourAccountActivity));
				StartActivity(intent);
			};
		}

		/// <summary>
		/// The back key is swallowed, so this screen is left through its button or the declared
		/// parent activity.
		/// </summary>
		public override void OnBackPressed ()
		{
			return;
		}
	}
}
