// Part of the device stand-in: the app's resources, read from its Resource class (names and numbers), its Resources/ folder (values and layouts) and its manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Content.Res
{
	internal static class AppResources
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		static readonly Dictionary<string, int> ids = new Dictionary<string, int> ();
		static readonly Dictionary<string, string> names = new Dictionary<string, string> ();
		static readonly Dictionary<string, string> values = new Dictionary<string, string> ();
		static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type> ();
		static readonly Dictionary<int, XElement> layouts = new Dictionary<int, XElement> ();
		static string folder;
		static int nextId = 0x7f7f0000;

		/// <summary>Loads the app's resources from its Resource class and the Resources/ and Properties/ folders beside its assembly.</summary>
		internal static void Load (Assembly app)
		{
			var dir = Path.GetDirectoryName (app.Location);
			folder = Path.Combine (dir, "Resources");
			var resource = app.GetTypes ().First (t => t.Name == "Resource" && t.GetNestedType ("Id") != null);
			foreach (var kind in resource.GetNestedTypes ())
				foreach (var f in kind.GetFields (BindingFlags.Public | BindingFlags.Static).Where (f => f.FieldType == typeof (int)))
					Register (Kind (kind.Name) + "/" + f.Name, (int) f.GetValue (null));
			foreach (var file in Directory.Exists (Path.Combine (folder, "values")) ? Directory.GetFiles (Path.Combine (folder, "values"), "*.xml") : new string [0])
				foreach (var e in XDocument.Load (file).Root.Elements ())
					values [(e.Name.LocalName == "item" ? (string) e.Attribute ("type") : e.Name.LocalName) + "/" + (string) e.Attribute ("name")] = e.Value;
			var r = Device.Resources;
			foreach (var v in values)
				if (ids.TryGetValue (v.Key, out int id))
					switch (v.Key.Substring (0, v.Key.IndexOf ('/'))) {
					case "string":
						r.Strings [id] = Value (v.Value);
						break;
					case "color":
						r.Colors [id] = Color (Value (v.Value));
						break;
					case "dimen":
						r.Dimensions [id] = TypedArray.ParseDimension (Value (v.Value));
						break;
					}
			var manifest = Path.Combine (dir, "Properties", "AndroidManifest.xml");
			if (File.Exists (manifest)) {
				var m = XDocument.Load (manifest).Root;
				Device.Package = new PackageInfo {
					PackageName = (string) m.Attribute ("package"),
					VersionCode = (int?) m.Attribute (android + "versionCode") ?? 0,
					VersionName = (string) m.Attribute (android + "versionName"),
				};
			}
			foreach (var a in app.GetReferencedAssemblies ().Select (Assembly.Load).Append (app).Append (typeof (View).Assembly))
				foreach (var t in Types (a).Where (t => typeof (View).IsAssignableFrom (t)))
					viewTypes [t.FullName.ToLowerInvariant ()] = t;
			LayoutInflater.Reader = Inflate;
		}

		static IEnumerable<Type> Types (Assembly a)
		{
			try {
				return a.GetTypes ();
			} catch (ReflectionTypeLoadException e) {
				return e.Types.Where (t => t != null);
			}
		}

		static string Kind (string nested) => nested switch {
			"Animation" => "anim",
			"Attribute" => "attr",
			"Dimension" => "dimen",
			"Boolean" => "bool",
			_ => nested.ToLowerInvariant (),
		};

		static int Register (string name, int id)
		{
			ids [name] = id;
			int slash = name.IndexOf ('/');
			names.TryAdd (name.Substring (0, slash + 1) + id, name.Substring (slash + 1));
			return id;
		}

		/// <summary>The name of a resource of that kind ("id", "layout", "drawable", ...), or null.</summary>
		internal static string Name (string kind, int id) => names.GetValueOrDefault (kind + "/" + id);

		/// <summary>The number of a resource named kind/name; an id a layout declares that the Resource class lacks gets a new number.</summary>
		static int Id (string reference)
		{
			var name = reference.TrimStart ('@', '+').Replace ("android:", "");
			if (ids.TryGetValue (name, out int id))
				return id;
			if (name.StartsWith ("id/"))
				return Register (name, nextId++);
			throw new Resources.NotFoundException (reference);
		}

		/// <summary>A value from a resource file or attribute: references (@string/x, @color/x, @dimen/x) are followed, string escapes undone.</summary>
		internal static string Value (string raw)
		{
			raw = raw.Trim ();
			if (raw.StartsWith ("@") && !raw.StartsWith ("@android:") && raw.Contains ('/')) {
				var key = raw.Substring (1);
				return values.TryGetValue (key, out var v) ? Value (v) : throw new Resources.NotFoundException (raw);
			}
			if (raw.Length > 1 && raw [0] == '"' && raw [raw.Length - 1] == '"')
				raw = raw.Substring (1, raw.Length - 2);
			var sb = new StringBuilder ();
			for (int i = 0; i < raw.Length; i++)
				if (raw [i] == '\\' && i + 1 < raw.Length) {
					char c = raw [++i];
					sb.Append (c == 'n' ? '\n' : c == 't' ? '\t' : c);
				} else
					sb.Append (raw [i]);
			return sb.ToString ();
		}

		static int Color (string s)
		{
			if (s.Length == 4 || s.Length == 5)
				s = "#" + string.Concat (s.Substring (1).Select (c => new string (c, 2)));
			return Android.Graphics.Color.ParseColor (s);
		}

		/// <summary>Does what LayoutInflater.Inflate does, from the layout's XML file; Android's own item layouts (simple_list_item_1, ...) are one TextView.</summary>
		static View Inflate (Context context, int resource, ViewGroup root, bool attachToRoot)
		{
			View view;
			if (resource >> 24 == 1) {
				view = new TextView (context);
				if (root != null)
					view.LayoutParameters = root.CreateLayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			} else {
				XElement top;
				lock (layouts)
					if (!layouts.TryGetValue (resource, out top)) {
						var name = Name ("layout", resource);
						var file = Directory.Exists (Path.Combine (folder, "layout")) ? Directory.GetFiles (Path.Combine (folder, "layout"))
							.FirstOrDefault (f => string.Equals (Path.GetFileNameWithoutExtension (f), name, StringComparison.OrdinalIgnoreCase)) : null;
						if (file == null)
							throw new Resources.NotFoundException ("Resource ID #0x" + resource.ToString ("x") + " (layout " + name + ")");
						layouts [resource] = top = XDocument.Load (file).Root;
					}
				if (top.Name.LocalName == "merge") {
					if (root == null || !attachToRoot)
						throw new Java.Lang.IllegalStateException ("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
					AddChildren (context, top, root);
					return root;
				}
				view = Create (context, top, root);
			}
			if (root == null || !attachToRoot)
				return view;
			root.AddView (view);
			return root;
		}

		static void AddChildren (Context context, XElement e, ViewGroup parent)
		{
			foreach (var c in e.Elements ())
				if (c.Name.LocalName == "include")
					Inflate (context, Id ((string) c.Attribute ("layout")), parent, true);
				else if (c.Name.LocalName != "requestFocus")
					parent.AddView (Create (context, c, parent));
		}

		/// <summary>The view of an element with its attributes and children; its layout parameters are the parent's kind.</summary>
		static View Create (Context context, XElement e, ViewGroup parent)
		{
			var name = e.Name.LocalName == "view" ? (string) e.Attribute ("class") : e.Name.LocalName;
			var key = name.ToLowerInvariant ().Replace ("android.view.", "android.views.");
			var type = new [] { key, "android.widget." + key, "android.views." + key, "android.webkit." + key }.Select (k => viewTypes.GetValueOrDefault (k)).FirstOrDefault (t => t != null)
				?? throw new Java.Lang.ClassNotFoundException ("Error inflating class " + name);
			var ctor = type.GetConstructor (new [] { typeof (Context), typeof (IAttributeSet) });
			View v;
			try {
				v = (View) (ctor != null ? ctor.Invoke (new object [] { context, new Attributes (e) }) : Activator.CreateInstance (type, context));
			} catch (TargetInvocationException x) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (x.InnerException).Throw ();
				throw;
			}
			string Attr (string n) => (string) e.Attribute (android + n);
			if (parent != null)
				v.LayoutParameters = parent.CreateLayoutParams (Size (Attr ("layout_width")), Size (Attr ("layout_height")));
			if (Attr ("id") is string id)
				v.Id = Id (id);
			if (Attr ("visibility") is string vis)
				v.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			if (Attr ("enabled") is string en)
				v.Enabled = bool.Parse (en);
			if (Attr ("text") is string text && v is TextView tv)
				tv.Text = Value (text);
			if (Attr ("checked") is string ch && v is CompoundButton cb)
				cb.Checked = bool.Parse (ch);
			if (Attr ("src") is string src && src.StartsWith ("@drawable/") && v is ImageView iv)
				iv.SetImageResource (Id (src));
			if (Attr ("orientation") is string o && v is LinearLayout ll)
				ll.Orientation = o == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
			if (v is ViewGroup g)
				AddChildren (context, e, g);
			return v;
		}

		static int Size (string s) => s == null || s == "wrap_content" ? ViewGroup.LayoutParams.WrapContent
			: s == "match_parent" || s == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
			: (int) (TypedArray.ParseDimension (Value (s)) + 0.5f);

		/// <summary>Styled attribute values by index of attrs, from the layout element's attributes of those names.</summary>
		internal static IDictionary<int, string> ResolveAttributes (IAttributeSet set, int[] attrs)
		{
			var found = new Dictionary<int, string> ();
			if (set is Attributes a)
				for (int i = 0; i < attrs.Length; i++)
					if (Name ("attr", attrs [i]) is string n && a.Element.Attributes ().FirstOrDefault (x => x.Name.LocalName == n && x.Name.Namespace != android) is XAttribute x)
						found [i] = Value (x.Value);
			return found;
		}

		/// <summary>The attributes of a view element in a layout file.</summary>
		sealed class Attributes : Java.Lang.Object, IAttributeSet
		{
			readonly XAttribute[] list;

			internal Attributes (XElement e)
			{
				Element = e;
				list = e.Attributes ().Where (a => !a.IsNamespaceDeclaration).ToArray ();
			}

			internal XElement Element { get; }
			public int AttributeCount => list.Length;
			public string GetAttributeName (int index) => list [index].Name.LocalName;
			public string GetAttributeValue (int index) => list [index].Value;
		}
	}
}
