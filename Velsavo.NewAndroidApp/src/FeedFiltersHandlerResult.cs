/*
 * Returns the group IDs selected for the feed filters, beside the inherited Success and Message.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class FeedFiltersHandlerResult : GeneralResponseResult
    {
        public List<Int64> SelectedGroup;
    }
}
