using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.Model;

using RNOP.UIDS.CDMA.DAL.VIPCustomer;
using RNOP.Framework.Attributes;


namespace RNOP.UIDS.CDMA.BLL.VIPCustomer
{   //重点用户组管理,逻辑调用DAL层
    /// <summary>
    /// Business-layer facade for key-customer groups; every call goes straight to the DAL class of
    /// the same name, and its result is returned unchanged.
    /// </summary>
    [ServiceImplementation]
    public class VIPCustomerGroup : IVIPGroupManage
    {
         DAL.VIPCustomer.VIPCustomerGroup dal_group;

        public VIPCustomerGroup()
        {
            // Each BLL instance owns its own DAL instance, created here rather than shared.
            dal_group = new DAL.VIPCustomer.VIPCustomerGroup();
        }

        /// <summary>
        /// 删除父节点分组及子分组
        /// </summary>
        /// <param name="groupId">父节点分组Id</param>
        /// <param name="subGroupIds">子分组Ids</param>
        /// <returns></returns>
        public bool RemoveGroup(int groupId, int[] subGroupIds)
        {
            // The DAL receives the parent and its children in one array, with the parent at index
            // 0. Example: groupId 5 with subGroupIds {7, 9} gives {5, 7, 9}. An empty subGroupIds
            // gives {5}, and a null one throws before the DAL is reached.
            int[] groupIds = new int[subGroupIds.Length + 1];
            groupIds[0] = groupId;
            subGroupIds.CopyTo(groupIds, 1);

            return dal_group.RemoveGroup(groupIds);
        }

        /// <summary>
        /// 获取重点用户组织信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetGroups()
        {
            return dal_group.GetGroups();
        }

        /// <summary>
        /// 获取重点用户组织信息
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public DataTable GetGroups(int cityId)
        {
            return dal_group.GetGroups(cityId);
        }

        /// <summary>
        /// 获取重点用户组织信息
        /// </summary>
        /// <param name="cityId">城市Id</param> 
        /// <param name="isContainNonCityGroup">是否包括非城市组</param>
        /// <returns></returns>
        public DataTable GetGroups(int cityId, bool isContainNonCityGroup)
        {
            // isContainNonCityGroup decides whether groups not tied to a city are included along
            // with those of cityId.
            return dal_group.GetGroups(cityId,isContainNonCityGroup);
        }

        /// <summary>
        /// 获取单个重点用户组信息
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public DataTable GetGroup(int groupId)
        {
            return dal_group.GetGroup(groupId);
        }

        /// <summary>
        /// 添加分组，自动生成Id
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="fatherId"></param>
        /// <param name="cityId"></param>
        /// <param name="creator"></param>
        /// <param name="describe"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public bool InsertGroup(string groupName, int fatherId, int cityId, string creator, string describe, string remark)
        {
            // The id is left to the DAL here; the overload below takes a caller-chosen groupId
            // instead.
            return dal_group.InsertGroup(groupName, fatherId, cityId, creator, describe, remark);
        }

        /// <summary>
        /// 添加分组，手动指定Id
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="fatherId"></param>
        /// <param name="cityId"></param>
        /// <param name="creator"></param>
        /// <param name="describe"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public bool InsertGroup(int groupId, string groupName, int fatherId, int cityId, string creator, string describe, string remark)
        {
            return dal_group.InsertGroup(groupId, groupName, fatherId, cityId, creator, describe, remark);
        }

        /// <summary>
        /// 更新分组
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="fatherId"></param>
        /// <param name="cityId"></param>
        /// <param name="creator"></param>
        /// <param name="describe"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public bool UpdateGroup(int groupId, string groupName, int fatherId, int cityId, string creator, string describe, string remark)
        {
            return dal_group.UpdateGroup(groupId, groupName, fatherId, cityId, creator, describe, remark);
        }

        /// <summary>
        /// 更改父节点分组
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="newParentGroupId"></param>
        /// <returns></returns>
        public bool ChangeParentGroup(int groupId, int newParentGroupId)
        {
            return dal_group.ChangeParentGroup(groupId,newParentGroupId);
        }
    }
}
