// Stand-in for the Branch SDK's BranchXamarinSDK.Droid.Resource: the library's resource ids, set by the app's Resource.UpdateIdValues.
namespace BranchXamarinSDK.Droid
{
	public partial class Resource
	{
		public partial class String
		{
			public static int library_name;
		}
	}
}
