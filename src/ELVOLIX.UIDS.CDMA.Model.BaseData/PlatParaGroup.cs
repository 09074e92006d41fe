/*
 * Maps rows of plat_para_group, the parameter-group table, onto objects through the
 * attribute-driven entity builder, cached under CacheScope.Instance. Three static overloads build
 * a query from optional arguments and return the matching groups ordered by OrderId. Each overload
 * follows the same pattern: a filter is added only for an argument that carries a value. Groups
 * link into a hierarchy through ParentId, but the code here only filters on it and never walks the
 * tree.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.Framework;

namespace ELVOLIX.UIDS.CDMA.Model.BaseData {
    /// <summary>
    /// 参数组
    /// </summary>
    [TableMap("plat_para_group", CacheScope.Instance)]
    public class PlatParaGroup {
        /// <summary>
        /// Shared by all three query overloads.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        private int groupId;
        private string groupName;
        private int? parentId;
        private int? vendorId;
        private int? versionId;
        private string levelId;
        private int? orderId;
        private string promoteInfo;
        private string vComment;
        private string sComment;

        /// <summary>
        /// Takes the widest set of filters. Each argument that has a value adds an equality test,
        /// and the tests are ANDed; a null int or a null or empty string adds nothing. For example,
        /// vendorId 3 and levelId "2" with every other argument null gives VendorId = 3 AND LevelId
        /// = "2". With every argument empty, no test is added and the result is simply sorted.
        /// </summary>
        public static IList<PlatParaGroup> GetPlatParaGroupList(int? vendorId, int? versionId, int? groupId,
            string groupName, int? parentId, string levelId, string promoteInfo) {
            QueryCondition qc = QueryCondition.Create<PlatParaGroup>();
            if (vendorId.HasValue) {
                qc.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            if (versionId.HasValue) {
                qc.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            if (groupId.HasValue) {
                qc.AddAndElement("GroupId", ConditionOp.Equal, groupId);
            }
            if (!string.IsNullOrEmpty(groupName)) {
                qc.AddAndElement("GroupName", ConditionOp.Equal, groupName);
            }
            if (parentId.HasValue) {
                qc.AddAndElement("ParentId", ConditionOp.Equal, parentId);
            }
            if (!string.IsNullOrEmpty(levelId)) {
                qc.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            }
            if (!string.IsNullOrEmpty(promoteInfo)) {
                qc.AddAndElement("PromoteInfo", ConditionOp.Equal, promoteInfo);
            }
            // Sorting by OrderId keeps groups in their configured display order; rows with a null
            // OrderId are placed wherever the database puts nulls.
            SortSpec sorts = SortSpec.Create<PlatParaGroup>("OrderId");
            return Builder.GetList<PlatParaGroup>(qc, sorts);
        }

        /// <summary>
        /// Same as the seven-argument overload minus the vendor and version filters, so groups from
        /// every vendor and version are returned. The overloads take 7, 5 and 4 parameters, so a
        /// call picks one by argument count alone.
        /// </summary>
        public static IList<PlatParaGroup> GetPlatParaGroupList(int? groupId, string groupName, int? parentId, string levelId, string promoteInfo)
        {
            QueryCondition qc = QueryCondition.Create<PlatParaGroup>();
            if (groupId.HasValue)
            {
                qc.AddAndElement("GroupId", ConditionOp.Equal, groupId);
            }
            if (!string.IsNullOrEmpty(groupName))
            {
                qc.AddAndElement("GroupName", ConditionOp.Equal, groupName);
            }
            if (parentId.HasValue)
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
            SortSpec sorts = SortSpec.Create<PlatParaGroup>("OrderId");
            return Builder.GetList<PlatParaGroup>(qc, sorts);
        }

        /// <summary>
        /// Narrows by id, vendor, version and level only; group name, parent and promote info are
        /// not offered as filters.
        /// </summary>
        public static IList<PlatParaGroup> GetPlatParaGroupList(int? groupId, int? vendorId, int? versionId, string levelId) {
            QueryCondition qc = QueryCondition.Create<PlatParaGroup>();
            if (groupId.HasValue) {
                qc.AddAndElement("GroupId", ConditionOp.Equal, groupId);
            }
            if (vendorId.HasValue) {
                qc.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            if (versionId.HasValue) {
                qc.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            if (!string.IsNullOrEmpty(levelId)) {
                qc.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            }
            SortSpec sorts = SortSpec.Create<PlatParaGroup>("OrderId");
            return Builder.GetList<PlatParaGroup>(qc, sorts);
        }
        /// <summary>
        /// 参数组简要说明
        /// </summary>
        [FieldMap("s_comment")]
        public string SComment {
            get { return sComment; }
            set { sComment = value; }
        }
        /// <summary>
        /// 版本变更描述
        /// </summary>
        [FieldMap("v_comment")]
        public string VComment {
            get { return vComment; }
            set { vComment = value; }
        }

        /// <summary>
        /// Promote info has no description here, but the first two overloads accept it as an
        /// exact-match filter.
        /// </summary>
        [FieldMap("promote_info")]
        public string PromoteInfo {
            get { return promoteInfo; }
            set { promoteInfo = value; }
        }
        /// <summary>
        /// 参数组排序号
        /// </summary>
        [FieldMap("order_id")]
        public int? OrderId {
            get { return orderId; }
            set { orderId = value; }
        }
        [FieldMap("level_id")]
        public string LevelId {
            get { return levelId; }
            set { levelId = value; }
        }
        
        [FieldMap("version_id")]
        public int? VersionId {
            get { return versionId; }
            set { versionId = value; }
        }
        [FieldMap("vendor_id")]
        public int? VendorId {
            get { return vendorId; }
            set { vendorId = value; }
        }
        /// <summary>
        /// 上级组ID
        /// </summary>
        [FieldMap("parent_id")]
        public int? ParentId {
            get { return parentId; }
            set { parentId = value; }
        }
        /// <summary>
        /// 组名称
        /// </summary>
        [FieldMap("group_name")]
        public string GroupName {
            get { return groupName; }
            set { groupName = value; }
        }
        /// <summary>
        /// 参数组ID
        /// </summary>
        [FieldMap("group_id")]
        public int GroupId {
            // The group id is a plain int while ParentId is int?, so a top-level group can have no
            // parent but every group has an id.
            get { return groupId; }
            set { groupId = value; }
        }
    }
}
