/*
 * Business-layer facade over the data-access alarm group code: every method passes its arguments
 * unchanged to the data layer and returns that result as is. The two Query overloads call static
 * data-layer methods. Id creation, insert, delete and the two update overloads go through one
 * data-layer instance, held in a field that is created with this object. The class has no other
 * state and requires no call order.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.DAL.AlmGroupManager;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.AlmGroupManager
{
    [Framework.Attributes.ServiceImplementation]
    public class AlarmGroupManager:IAlarmGroupManager
    {

        #region 查询告警组

        /// <summary>
        /// 根据告警组ID号查询告警组的数据
        /// </summary>
        /// <param name="groupID"></param>
        /// <returns></returns>
        public DAL.AlmGroupManager.AlarmGroupData Query(string groupID)
        {
            return DAL.AlmGroupManager.AlarmGroupManager.Query(groupID);
        }
        /// <summary>
        /// 根据厂家和权限属性查询告警组
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="securityFlag"></param>
        /// <returns></returns>
        public IList<DAL.AlmGroupManager.AlarmGroupData> Query(int vendorId, int securityFlag)
        {
            return DAL.AlmGroupManager.AlarmGroupManager.Query(vendorId, securityFlag);
        }

        #endregion

        #region 验证名称
        /// <summary>
        /// 验证当前厂家是否存在相同的告警组名称
        /// </summary>
        /// <param name="vendorID"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public bool IsDuplicatedName(int vendorID, string groupName)
        {

            // The data layer is queried by vendor and name, and the result is true only when
            // exactly one row comes back, so zero matches and also two or more both give false.
            if (DAL.AlmGroupManager.AlarmGroupManager.Query(vendorID,groupName).Count == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region 新建告警组
        /// <summary>
        /// 获取新的告警ID号
        /// </summary>
        /// <param name="vendorID"></param>
        /// <returns></returns>
        public string GetNewGroupId(int vendorID)
        {

            return alarmGroupManager.GetNewGroupId(vendorID);
        }

        /// <summary>
        /// 插入新的告警组
        /// </summary>
        /// <param name="almGroup"></param>
        /// <returns></returns>
        public bool InsertNewGroup(RNOP.UIDS.CDMA.DAL.AlmGroupManager.AlmGroup almGroup)
        {
            return alarmGroupManager.InsertNewGroup(almGroup);
        }

        #endregion

        #region 删除、更新告警组

        /// <summary>
        /// 根据告警组识别号删除告警组

        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public bool DelGroup(string groupId)
        {
            return alarmGroupManager.DelGroup(groupId );
        }

        /// <summary>
        /// 更新某一个告警组
        /// </summary>
        /// <param name="almGroup"></param>
        /// <returns></returns>
        public bool UpdateGroup(RNOP.UIDS.CDMA.DAL.AlmGroupManager.AlmGroup almGroup)
        {

            return alarmGroupManager.UpdateGroup(almGroup);
        }
        /// <summary>
        /// 更新某一告警组的权限属性
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="securityFlag"></param>
        /// <returns></returns>
        public bool UpdateGroup(string groupID,int securityFlag)
        {
            return alarmGroupManager.UpdateGroup(groupID ,securityFlag);
        }

        #endregion


        /// <summary>
        /// Created once per facade instance and used by every non-query method; the static Query
        /// calls never touch it.
        /// </summary>
        private RNOP.UIDS.CDMA.DAL.AlmGroupManager.AlarmGroupManager alarmGroupManager = new RNOP.UIDS.CDMA.DAL.AlmGroupManager.AlarmGroupManager();

    }
}
