/*
 * Wraps alarm group data access. Static Query overloads fetch groups by id, by vendor and security
 * flag, or by vendor and name. Instance methods check names, generate ids and insert, delete or
 * update groups, mostly by passing straight through to AlarmGroupData. Only id generation queries
 * the database directly, reading the highest sequence part of the vendor's existing group ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.DAL.Share;


namespace RNOP.UIDS.CDMA.DAL.AlmGroupManager
{
    /// <summary>
    /// 告警组管理
    /// </summary>
    public class AlarmGroupManager
    {
        /// <summary>
        /// 根据告警组ID查询
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public static AlarmGroupData Query(string groupId)
        {
            return AlarmGroupData.GetById(groupId.ToString());
        }

        /// <summary>
        /// 根据厂家查询
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="securityFlag"></param>
        /// <returns></returns>
        public static IList<AlarmGroupData> Query(int vendorId, int securityFlag)
        {
            return AlarmGroupData.GetList(vendorId, securityFlag);
        }

        /// <summary>
        /// 根据厂家和名称查询
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static IList<AlarmGroupData> Query(int vendorId, string groupName)
        {
            return AlarmGroupData.GetList(vendorId, groupName);
        }

        /// <summary>
        /// 判断是否有重复名称
        /// </summary>
        /// <param name="vendorID"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public bool IsDuplicatedName(int vendorID, string groupName)
        {
            // Any non-empty result for this vendor and name counts as a duplicate; a null or empty
            // list means the name is free.
            if (AlarmGroupData.GetList(vendorID, groupName) == null || AlarmGroupData.GetList(vendorID, groupName).Count == 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        public string GetNewGroupId(int vendorID)
        {
            // substr(group_id,4,4) takes four characters starting at the fourth, which for an id
            // such as A020007 is the sequence 0007.
            string sql = string.Format("select max(substr(group_id,4,4)) from alm_Group_Info where vendor_id={0} ", vendorID);
            DataTable dt = AdoNetHelper.Instance.QueryDataTable(sql);
            // A vendor with no groups gets a null max, whose text is empty, so it starts at
            // sequence 0001; e.g. vendor 2 gives A020001.
            if (dt == null || dt.Rows[0][0].ToString() == string.Empty)
            {
                return string.Format("A0{0}0001", vendorID);
            }
            else
            {
                // E.g. a max of 0007 for vendor 2 becomes 8, which D4 pads to 0008, giving
                // A020008.
                int num = Convert.ToInt32(dt.Rows[0][0]) + 1;
                string numStr = string.Format("{0:D4}", num);
                return string.Format("A0{0}{1}", vendorID, numStr);
            }
        }

        /// <summary>
        /// 插入一个新的告警组
        /// </summary>
        /// <param name="almGroup"></param>
        /// <returns></returns>
        public bool InsertNewGroup(AlmGroup almGroup)
        {
            return AlarmGroupData.InsertNewGroup(almGroup);
        }

        /// <summary>
        /// 删除告警组
        /// </summary>
        /// <param name="groupID"></param>
        public bool DelGroup(string groupID)
        {
            return AlarmGroupData.DelGroup(groupID);
        }


        public bool UpdateGroup(AlmGroup almGroup)
        {
            return AlarmGroupData.UpdateGroup(almGroup);
        }

        public bool UpdateGroup(string groupID, int securityFlag)
        {
            return AlarmGroupData.UpdateGroup(groupID, securityFlag);
        }

    }

}
