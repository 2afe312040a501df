// The start: does the host's part (starts the server stand-in, points the device's network at it, trusts its certificate) and runs the app on the device stand-in; the user's touches come from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.App;

namespace Velsavo.Start
{
	static class Program
	{
		const string Help = "touches: screen | tap ID | longtap ID | pull ID | type ID TEXT | pick ID N | scroll ID N | back | button positive|negative|neutral|TEXT | link URL | choosefile | open [ACTIVITY key=value key:int=1 ...] | service SERVICE ACTION key=value ... | notification N | contact NAME;EMAIL;PHONE | wait | quit";

		/// <summary>start [DATA-FOLDER] [--wipe]: the device keeps its data (preferences, files) and the server its state (server-state.json) in DATA-FOLDER (./device-data); --wipe clears it first.</summary>
		static void Main (string[] args)
		{
			var data = System.IO.Path.GetFullPath (args.FirstOrDefault (a => !a.StartsWith ("--")) ?? "device-data");
			var state = System.IO.Path.Combine (data, "server-state.json");
			if (args.Contains ("--wipe") && System.IO.File.Exists (state))
				System.IO.File.Delete (state);
			var server = new VelsavoServer.Server (state);
			server.Start ();
			WebRequest.DefaultWebProxy = server.Proxy;
			server.TrustOnDevice ();
			Phone.Boot (typeof (Velsavo.NewAndroidApp.MainActivity).Assembly, data, args.Contains ("--wipe"));
			var contacts = System.IO.Path.Combine (data, "contacts.txt");
			if (System.IO.File.Exists (contacts))
				foreach (var c in System.IO.File.ReadAllLines (contacts))
					AddContact (c);
			Show ();
			string line;
			while ((line = Console.ReadLine ()) != null) {
				var w = line.Trim ().Split (' ', 3, StringSplitOptions.RemoveEmptyEntries);
				var all = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0)
					continue;
				try {
					switch (w [0]) {
					case "screen":
					case "wait":
						break;
					case "tap":
						Phone.Tap (w [1]);
						break;
					case "longtap":
						Phone.LongTap (w [1]);
						break;
					case "pull":
						Phone.Pull (w [1]);
						break;
					case "type":
						Phone.Type (w [1], w.Length > 2 ? w [2].Replace ("\\n", "\n") : "");
						break;
					case "scroll":
						Phone.Scroll (w [1], int.Parse (w [2]));
						break;
					case "pick":
						Phone.Pick (w [1], int.Parse (w [2]));
						break;
					case "back":
						Phone.Back ();
						break;
					case "button":
						Phone.PressDialogButton (line.Trim ().Substring (6).Trim ());
						break;
					case "link":
						Phone.FollowLink (w [1]);
						break;
					case "choosefile":
						Phone.ChooseFile ();
						break;
					case "open":
						Phone.Open (w.Length > 1 ? w [1] : null, Extras (all.Skip (2)));
						break;
					case "service":
						Phone.StartService (all [1], all [2], Extras (all.Skip (3)));
						break;
					case "notification":
						Phone.TapNotification (int.Parse (w [1]));
						break;
					case "contact":
						AddContact (line.Trim ().Substring (7).Trim ());
						System.IO.File.AppendAllLines (contacts, new[] { line.Trim ().Substring (7).Trim () });
						break;
					case "quit":
						Phone.PowerOff ();
						break;
					default:
						Console.WriteLine (Help);
						continue;
					}
				} catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException || e is IndexOutOfRangeException || e is TimeoutException) {
					Console.WriteLine ("! " + e.Message);
				}
				Show ();
			}
			Phone.PowerOff ();
		}

		static void Show ()
		{
			if (!Phone.WaitIdle (TimeSpan.FromSeconds (30)))
				Console.WriteLine ("(the app is still busy)");
			Console.Write (Phone.Screen ());
		}

		/// <summary>A contact of the phone's address book (kept in DATA-FOLDER/contacts.txt, one a line): name;email;phone, either of the last two may be empty.</summary>
		static void AddContact (string line)
		{
			var f = (line + ";;").Split (';').Select (x => x.Trim ()).ToArray ();
			Xamarin.Contacts.AddressBook.DeviceContacts.Add (new Xamarin.Contacts.Contact {
				DisplayName = f [0], Emails = f [1] == "" ? new Xamarin.Contacts.Email [0] : new[] { new Xamarin.Contacts.Email { Address = f [1] } },
				Phones = f [2] == "" ? new Xamarin.Contacts.Phone [0] : new[] { new Xamarin.Contacts.Phone { Number = f [2] } }
			});
		}

		/// <summary>key=value is a string extra; key:int=, key:long=, key:bool= give those types.</summary>
		static Dictionary<string, object> Extras (IEnumerable<string> pairs) => pairs.Select (p => p.Split ('=', 2)).ToDictionary (p => p [0].Split (':') [0], p => {
			var type = p [0].Contains (':') ? p [0].Split (':') [1] : "string";
			return type == "int" ? int.Parse (p [1]) : type == "long" ? long.Parse (p [1]) : type == "bool" ? bool.Parse (p [1]) : (object) p [1];
		});
	}
}
