// Stand-in for the namespaces Xamarin.Facebook.AppEvents, Xamarin.Facebook.Share.* and Com.Facebook.Share.* (another Facebook binding): the app imports them but calls nothing in them.
namespace Xamarin.Facebook.AppEvents
{
	static class Namespace
	{
	}
}

namespace Xamarin.Facebook.Share.Model
{
	static class Namespace
	{
	}
}

namespace Xamarin.Facebook.Share.Widget
{
	static class Namespace
	{
	}
}

namespace Com.Facebook.Share.Model
{
	static class Namespace
	{
	}
}

namespace Com.Facebook.Share.Widget
{
	static class Namespace
	{
	}
}
