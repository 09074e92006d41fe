/*
 * Declares key user group management. Groups form a tree through fatherId and belong to a city.
 * Calls list, add, update and remove groups, or move a group under another parent.
 */
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.VIPCustomer
{
    /// <summary>
    /// 重点用户组管理：分组的查询、增加、修改、删除和更改父分组
    /// </summary>
    public interface IVIPGroupManage
    {
        /// <summary>
        /// Receives the group's sub-group ids along with its own id.
        /// </summary>
        bool RemoveGroup(int groupId, int[] subGroupIds);
        DataTable GetGroups();
        DataTable GetGroups(int cityId);
        DataTable GetGroups(int cityId, bool isContainNonCityGroup);
        DataTable GetGroup(int groupId);
        bool InsertGroup(string groupName, int fatherId, int cityId, string creator, string describe, string remark);
        /// <summary>
        /// Unlike the overload above, this one takes the new group's id from the caller.
        /// </summary>
        bool InsertGroup(int groupId, string groupName, int fatherId, int cityId, string creator, string describe, string remark);
        bool UpdateGroup(int groupId, string groupName, int fatherId, int cityId, string creator, string describe, string remark);
        bool ChangeParentGroup(int groupId, int newParentGroupId);
    }
}
