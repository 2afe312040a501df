// Stand-in for the namespaces Android.Support.V4.Media and Android.Support.V4.Media.Session: the app imports them but calls nothing in them.
namespace Android.Support.V4.Media
{
	static class Namespace
	{
	}
}

namespace Android.Support.V4.Media.Session
{
	static class Namespace
	{
	}
}
