/*
 * Maps counter-group rows to objects and filters them by any mix of optional fields. Both static
 * overloads build a query condition by adding an equality filter for each argument that is set,
 * and skipping null ids and null or empty strings. They then ask the shared entity builder for the
 * list sorted by OrderId. The longer overload also filters by vendor and version; with both of
 * those null it behaves like the shorter one.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    [TableMap("plat_pm_counter_group", CacheScope.None)]
    public class PlatPmCounterGroup
    {
        /// <summary>
        /// Resolved once through the service locator and shared by both query overloads.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        #region 静态方法
        /// <summary>
        /// The extra brace blocks only scope each check and have no effect. If every argument is
        /// null or empty, no filter is added and the whole table comes back sorted by OrderId.
        /// </summary>
        public static IList<PlatPmCounterGroup> GetPlatPmCounterGroupList(int? groupId, string groupName, int? parentId,string levelId, string promoteInfo)
        {
            QueryCondition qc = QueryCondition.Create<PlatPmCounterGroup>();
            {
                if (groupId != null)
                {
                    qc.AddAndElement("GroupId", ConditionOp.Equal, groupId);
                }
            }
            {
                if (!string.IsNullOrEmpty(groupName))
                {
                    qc.AddAndElement("GroupName", ConditionOp.Equal, groupName);
                }
            }
            {
                if (parentId != null)
                {
                    qc.AddAndElement("ParentId", ConditionOp.Equal, parentId);
                }
            }
            {
                if (!string.IsNullOrEmpty(levelId))
                {
                    qc.AddAndElement("LevelId", ConditionOp.Equal, levelId);
                }
            }
            {
                if (!string.IsNullOrEmpty(promoteInfo))
                {
                    qc.AddAndElement("PromoteInfo", ConditionOp.Equal, promoteInfo);
                }
            }
            SortSpec sc = SortSpec.Create<PlatPmCounterGroup>("OrderId");
            // Several filters are combined with AND, so a row must match every argument that was
            // supplied.
            return Builder.GetList<PlatPmCounterGroup>(qc, sc);
        }

        /// <summary>
        /// 根据条件获取KPI维护相关数据列表
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="parentId"></param>
        /// <param name="levelId"></param>
        /// <param name="promoteInfo"></param>
        /// <returns></returns>
        public static IList<PlatPmCounterGroup> GetPlatPmCounterGroupList(int? vendorId, int? versionId, int? groupId, string groupName, int? parentId, string levelId, string promoteInfo)
        {
            QueryCondition qc = QueryCondition.Create<PlatPmCounterGroup>();
            if (vendorId != null)
            {
                qc.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            if (versionId != null)
            {
                qc.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            if (groupId != null)
            {
                qc.AddAndElement("GroupId", ConditionOp.Equal, groupId);
            }
            if (!string.IsNullOrEmpty(groupName))
            {
                qc.AddAndElement("GroupName", ConditionOp.Equal, groupName);
            }
            if (parentId != null)
            {
                qc.AddAndElement("ParentId", ConditionOp.Equal, parentId);
            }
            if (!string.IsNullOrEmpty(levelId))
            {
                qc.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            }
            if (!string.IsNullOrEmpty(promoteInfo))
            {
                qc.AddAndElement("PromoteInfo", ConditionOp.Equal, promoteInfo);
            }
            SortSpec sc = SortSpec.Create<PlatPmCounterGroup>("OrderId");
            return Builder.GetList<PlatPmCounterGroup>(qc, sc);
        }
        #endregion

        #region 属性

        private string sComment;
        [FieldMap("s_comment")]
        public string SComment
        {
            get { return sComment; }
            set { sComment = value; }
        }

        private string vComment;
        [FieldMap("v_comment")]
        public string VComment
        {
            get { return vComment; }
            set { vComment = value; }
        }

        private string promoteInfo;
        [FieldMap("promote_info")]
        public string PromoteInfo
        {
            get { return promoteInfo; }
            set { promoteInfo = value; }
        }


        /// <summary>
        /// Nullable, and the sort key used by both query overloads.
        /// </summary>
        private int? orderId;
        [FieldMap("order_id")]
        public int? OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        private string levelId;
        [FieldMap("level_id")]
        public string LevelId
        {
            get { return levelId; }
            set { levelId = value; }
        }

        private int? versionId;
        [FieldMap("version_id")]
        public int? VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }

        private int? vendorId;
        [FieldMap("vendor_id")]
        public int? VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }
        /// <summary>
        /// Nullable, so the ParentId filter can only select rows whose parent value equals a given
        /// id; a null argument cannot be used to select rows with no parent, because a null
        /// argument adds no filter.
        /// </summary>
        private int? parentId;
        [FieldMap("parent_id")]
        public int? ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }

        private string groupName;
        [FieldMap("group_name")]
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }


        /// <summary>
        /// A plain int here while the query parameter is int?, so a null in the query means no
        /// filter rather than a match on a missing id.
        /// </summary>
        private int groupId;
        [FieldMap("group_id")]
        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }
        #endregion
    }
}
