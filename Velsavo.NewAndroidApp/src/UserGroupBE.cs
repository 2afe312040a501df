/*
 * Full user group record: its ID, name, owner number and creation date, plus a nullable predefined
 * group ID.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
    public class UserGroupBE
    {
        public DateTime GroupCreateDate;
        public String GroupName;
        public Int32 OwnerUserNo;
        public PreDefinedUserGroup? PreDefinedGroupID;
        public Int64 UserGroupID;
    }
}
