/*
 * Fetches the account's security progress and shows a matching progress image and level
 * description. A button leads on to identity verification. A failed fetch leaves the default level
 * of 5.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Net;

namespace Velsavo.NewAndroidApp
{
	[Activity(ParentActivity=typeof(ChooseAPasswordInMoreFrag), Label = "Back", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class ProtectYourAccountActivity : Activity
	{
		/// <summary>
		/// Default level, kept when the fetch fails or returns null.
		/// </summary>
		private int ProtectionLevel = 5;
		
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
		
			SetContentView(Resource.Layout.ProtectYourAccountView);

			ImageView ProtectionStatusLevel = FindViewById<ImageView>(Resource.Id.ProtectionLevel);

			TextView LevelDescription = FindViewById<TextView>(Resource.Id.LevelDescriptionTextField);

			Button startVerification = FindViewById<Button>(Resource.Id.StartVerificationButton);

			SecurityFlow sf = new SecurityFlow();

			SecurityProgressResult spr = null;

			try
			{
				spr = await sf.getSecurityProgress(MainActivity.authentication);
			}
			catch(WebException ex)
			{
				spr = null;
			}

			if(spr != null)
			{
				ProtectionLevel = spr.percentageValueText;
			}

			// Only 5, 20, 50 and 100 are mapped. Any other value leaves the layout's own image and
			// text. Levels 5 and 20 share the level-one description.
			if(ProtectionLevel == 5)
			{
				ProtectionStatusLevel.SetImageResource(Resource.Drawable.fiveofprogress);
				LevelDescription.SetText(Resource.String.leveloneaccount);
			}
			else if(ProtectionLevel == 20)
			{
				ProtectionStatusLevel.SetImageResource(Resource.Drawable.twooftenprogress);
				LevelDescription.SetText(Resource.String.leveloneaccount);
			}
			else if(ProtectionLevel == 50)
			{
				ProtectionStatusLevel.SetImageResource(Resource.Drawable.fiveoftenprogress);
				LevelDescription.SetText(Resource.String.leveltwoaccount);
			}
			else if(ProtectionLevel == 100)
			{
				ProtectionStatusLevel.SetImageResource(Resource.Drawable.tenoftenprogress);
				LevelDescription.SetText(Resource.String.levelthreeaccount);
			}

			// OnCreate awaits the fetch first, so the button gets its handler only after the
			// request completes or fails.
			startVerification.Click += delegate {
				Intent intent = new Intent(this, typeof(SecurityFlowValidateIdentityActivity));
				StartActivity(intent);
			};
		}
	}
}
