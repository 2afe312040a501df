/*
 * Category tree response: lists of categories grouped under integer keys, a map of integer
 * durations to text, and a success flag with error text.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	public class ProductListingCategoriesHandlerResult{
		public Dictionary<int, List<ProvideListingCategory>> hierarchy;
		public Dictionary<int,string> durations;
		public bool success;
		public string errorMessage;
	}


	[Serializable]
	public class ProvideListingCategory
	{
		public int CategoryID;
		public string Name;
		public int Order;
		public int ParentCategoryID;
		
		/// <summary>
		/// Fits the Comparison delegate used by List.Sort. For example, Orders 3 and 1 give a
		/// positive result, so the category with Order 1 sorts first. A null argument throws.
		/// </summary>
		public static int CompareByOrder(ProvideListingCategory original, ProvideListingCategory alternate) 
		{
 			return original.Order.CompareTo(alternate.Order);
		}

		public override string ToString()
		{
			// A null Name prints as unspecified instead of a quoted value. GetType reports the
			// runtime type, so a subclass shows its own name.
			return "{" + GetType().Name + " (category " + CategoryID + ", name " + ((Name != null) ? ("\"" + Name + "\"") : "unspecified") + ", position " + Order + ", parent category " + ParentCategoryID + ")}";
		}

	}
}
