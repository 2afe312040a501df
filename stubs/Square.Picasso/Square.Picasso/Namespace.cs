// Stand-in for the namespaces Square.Picasso, PicassoJarBinding and Multimethod.PicassoJarBinding (other Picasso bindings): the app imports them but calls nothing in them.
namespace Square.Picasso
{
	static class Namespace
	{
	}
}

namespace PicassoJarBinding
{
	static class Namespace
	{
	}
}

namespace Multimethod.PicassoJarBinding
{
	static class Namespace
	{
	}
}
