// Stand-in for the namespace Xamarin.Mobile: the app imports it but calls nothing in it.
namespace Xamarin.Mobile
{
	static class Namespace
	{
	}
}
