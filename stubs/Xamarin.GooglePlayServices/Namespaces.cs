// Stand-in for the namespaces Android.Gms.Common.Apis, Android.Gms.Location, Android.Gms.Maps and Android.Gms.Maps.Model: the app imports them but calls nothing in them.
namespace Android.Gms.Common.Apis
{
	static class Namespace
	{
	}
}

namespace Android.Gms.Location
{
	static class Namespace
	{
	}
}

namespace Android.Gms.Maps
{
	static class Namespace
	{
	}
}

namespace Android.Gms.Maps.Model
{
	static class Namespace
	{
	}
}
