/*
 * Shows three gauges, each turned to a fraction passed in the fragment's arguments and labelled
 * with that fraction as a whole percentage. It also wires an OK button that closes the host
 * activity and help links that open HistoryPageActivity at a named section. The values are read
 * once, when the view is created, so the arguments must be set before the fragment is shown.
 */
namespace Velsavo.NewAndroidApp
{
	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Runtime;
	using Android.Support.V4.App;
	using Android.Util;
	using Android.Views;
	using Android.Widget;

public class MaximizeFragment : Android.Support.V4.App.Fragment
{
		//Float represents percentile filled in for rotation of gauge
		private float MaximizeYourNetworkGaugePercentile;
		private float BuildALargeNetworkGaugePercentile;
		private float StimulateYourNetworkGaugePercentile;

		/// <summary>
		/// Read from the "FromTrustFlow" argument; it only changes the title, and only when true.
		/// </summary>
		private bool fromTrustFlow;

	public override void OnCreate(Bundle savedInstanceState)
	{
		base.OnCreate(savedInstanceState);
	}

	public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
	{   
		base.OnCreateView(inflater, container, savedInstanceState);

		// Passing false leaves attaching the view to the fragment manager, while container still
		// supplies layout parameters.
		View view = inflater.Inflate(Resource.Layout.MaximizeTrust, container, false);

			// With no arguments, every fraction stays 0 and the flag stays false, so each gauge
			// turns to -90 and reads "0%".
			if (this.Arguments != null)
			{
				MaximizeYourNetworkGaugePercentile = this.Arguments.GetFloat("MaximizeYourNetworkGaugePercentile");
				BuildALargeNetworkGaugePercentile = this.Arguments.GetFloat("BuildALargeNetworkGaugePercentile");
				StimulateYourNetworkGaugePercentile = this.Arguments.GetFloat("StimulateYourNetworkGaugePercentile");
				fromTrustFlow = this.Arguments.GetBoolean("FromTrustFlow");
			}


			ImageView gauge1 = view.FindViewById<ImageView>(Resource.Id.maximizeTrust_gauge1);
			TextView gauge1Text = view.FindViewById<TextView>(Resource.Id.maximizeTrust_gauge1Text);
			// Maps a fraction from 0 to 1 linearly onto -90 to 90 degrees, with 0.5 upright: 0.25
			// gives -90*(0.25/0.5) = -45, and 0.75 gives 90*(0.25/0.5) = 45. Exactly 0.5 leaves
			// the rotation set by the layout.
			if (MaximizeYourNetworkGaugePercentile < .5) {
				gauge1.Rotation = (float) (-90 * ((.5 - MaximizeYourNetworkGaugePercentile) / .5));
			} else if (MaximizeYourNetworkGaugePercentile > .5) {
				gauge1.Rotation = (float) (90 * ((MaximizeYourNetworkGaugePercentile - .5) / .5));
			}
			// The cast truncates rather than rounds, so 0.999 shows "99%".
			gauge1Text.Text =  ((int) (MaximizeYourNetworkGaugePercentile * 100)) + "%";


			ImageView gauge2 = view.FindViewById<ImageView>(Resource.Id.maximizeTrust_gauge2);
			TextView gauge2Text = view.FindViewById<TextView>(Resource.Id.maximizeTrust_gauge2Text);
			// Same mapping as the first gauge.
			if (BuildALargeNetworkGaugePercentile < .5) {
				gauge2.Rotation = (float) (-90 * ((.5 - BuildALargeNetworkGaugePercentile) / .5));
			} else if (BuildALargeNetworkGaugePercentile > .5) {
				gauge2.Rotation = (float) (90 * ((BuildALargeNetworkGaugePercentile - .5) / .5));
			}
			gauge2Text.Text = ((int) (BuildALargeNetworkGaugePercentile * 100)) + "%";

	
			ImageView gauge3 = view.FindViewById<ImageView>(Resource.Id.maximizeTrust_gauge3);
			TextView gauge3Text = view.FindViewById<TextView>(Resource.Id.maximizeTrust_gauge3Text);
			// Same mapping as the first gauge.
			if (StimulateYourNetworkGaugePercentile < .5) {
				gauge3.Rotation = (float) (-90 * ((.5 - StimulateYourNetworkGaugePercentile) / .5));
			} else if (StimulateYourNetworkGaugePercentile > .5) {
				gauge3.Rotation = (float) (90 * ((StimulateYourNetworkGaugePercentile - .5) / .5));
			}
			gauge3Text.Text = ((int) (StimulateYourNetworkGaugePercentile * 100)) + "%";

			Button okButton = view.FindViewById<Button>(Resource.Id.maximizeTrust_okButton);
			// Closes the whole host activity, not just this fragment.
			okButton.Click += delegate {
				Activity.Finish();
			};

			TextView helpText = view.FindViewById<TextView>(Resource.Id.maximizeTrust_helpText);
			// Each help link passes the section to open as the REQUESTED_DESTINATION extra.
			helpText.Click += delegate {
				Intent intent = new Intent(Activity, typeof(HistoryPageActivity));
				intent.PutExtra("REQUESTED_DESTINATION", "NetworkStrength");
				Activity.StartActivity(intent);
			};

			TextView gauge1Help = view.FindViewById<TextView>(Resource.Id.maximizeTrust_gauge1Help);
			gauge1Help.Click += delegate {
				Intent intent = new Intent(Activity, typeof(HistoryPageActivity));
				intent.PutExtra("REQUESTED_DESTINATION", "NetworkQuantity");
				Activity.StartActivity(intent);
			};
			TextView gauge2Help = view.FindViewById<TextView>(Resource.Id.maximizeTrust_gauge2Help);
			gauge2Help.Click += delegate {
				Intent intent = new Intent(Activity, typeof(HistoryPageActivity));
				intent.PutExtra("REQUESTED_DESTINATION", "NetworkQuality");
				Activity.StartActivity(intent);
			};

			//Set Title
			TextView titleText = view.FindViewById<TextView>(Resource.Id.maximizeTrust_titleText);
			// Otherwise the title keeps the layout's own text.
			if (fromTrustFlow) {
				titleText.Text = "MAXIMIZE your circle of trust";
			}

		return view;
	}
}
}
