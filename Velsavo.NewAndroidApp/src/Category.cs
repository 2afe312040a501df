/*
 * Serializable record of one user group: its ID, name, member count and whether it can be deleted.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class Category
    {
        public Int64 UserGroupID;
        public String GroupName;
        public Int32 MemberCount;
        public bool Deletable;
    }
}
