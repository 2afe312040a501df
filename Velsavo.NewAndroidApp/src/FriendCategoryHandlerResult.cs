/*
 * Category reply: a success flag, the available groups, listOfBelongsTo as full group records,
 * listOfBelongs as bare IDs, and error text.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    public class FriendCategoryHandlerResult
    {
        public bool success;
        public List<Category> listOfGroup;
        public List<UserGroupBE> listOfBelongsTo;
        public List<Int64> listOfBelongs;
        public string errorText;
    }
}
