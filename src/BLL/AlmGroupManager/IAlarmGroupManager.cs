/*
 * Declares the alarm group operations: lookup by group ID or by vendor and security flag, a
 * duplicate-name check, new ID generation, insert, delete and two forms of update, each write
 * reporting its outcome as a bool.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.DAL.AlmGroupManager;

namespace RNOP.UIDS.CDMA.BLL.AlmGroupManager
{
    public interface IAlarmGroupManager
    {
        AlarmGroupData Query(string groupID);

        IList<AlarmGroupData> Query(int vendorId, int securityFlag);

        bool IsDuplicatedName(int vendorID, string groupName);

        string GetNewGroupId(int vendorID);

        bool InsertNewGroup(AlmGroup almGroup);

        bool DelGroup(string groupID);

        bool UpdateGroup(AlmGroup almGroup);

        bool UpdateGroup(string groupID, int securityFlag);
    }
}
