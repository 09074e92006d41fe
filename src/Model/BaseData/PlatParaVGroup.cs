/*
 * Maps rows of the plat_para_vgroup table, cached in shared scope, onto objects and offers two
 * list queries through the shared entity builder. One filters on any supplied id, name, parent,
 * system group or promote text and sorts by OrderId. The other lists the groups under a parent,
 * filtered by vendor and version. It keeps a group only when that group, or some group found
 * beneath it by recursion, has attribute definitions at the given level. The properties are plain
 * wrappers whose names are what the queries filter and sort on.
 */
namespace RNOP.UIDS.CDMA.Model.BaseData
{
    using RNOP.Framework;
    using RNOP.UIDS.CustomObjects.Mapper;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    [TableMap("plat_para_vgroup", CacheScope.Shared)]
    public class PlatParaVGroup
    {
        /// <summary>
        /// Resolved once when the type is first used and shared by both queries.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        private int vGroupId;
        private string vGroupName;
        private int? parentId;
        private string sysGroupId;
        private int? vendorId;
        private int? versionId;
        private int? orderId;
        private string promoteInfo;
        private string vComment;
        private string sComment;

        public static IList<PlatParaVGroup> GetPlatParaVGroupList(int? vGroupId, string vGroupName, int? parentId, string sysGroupId, string promoteInfo)
        {
            // Each supplied argument adds an AND equality; null or empty arguments add nothing, so
            // passing none returns every group.
            QueryCondition condition = QueryCondition.Create<PlatParaVGroup>();
            if (vGroupId.HasValue)
            {
                condition.AddAndElement("VGroupId", ConditionOp.EQUAL, vGroupId);
            }
            if (!string.IsNullOrEmpty(vGroupName))
            {
                condition.AddAndElement("VGroupName", ConditionOp.EQUAL, vGroupName);
            }
            if (parentId.HasValue)
            {
                condition.AddAndElement("ParentId", ConditionOp.EQUAL, parentId);
            }
            if (!string.IsNullOrEmpty(sysGroupId))
            {
                condition.AddAndElement("SysGroupId", ConditionOp.EQUAL, sysGroupId);
            }
            if (!string.IsNullOrEmpty(promoteInfo))
            {
                condition.AddAndElement("PromoteInfo", ConditionOp.EQUAL, promoteInfo);
            }
            SortSpec spec = SortSpec.Create<PlatParaVGroup>("OrderId");
            return Builder.GetList<PlatParaVGroup>(condition, spec);
        }

        /// <summary>
        /// Children of a group are the rows whose ParentId equals its VGroupId. A null parentId
        /// adds no parent filter, so every group matching vendor and version is examined. levelId
        /// does not filter the groups, only the attribute definitions checked for each one.
        /// </summary>
        public static IList<PlatParaVGroup> GetPlatParaVGroupList(int? parentId, int? vendorId, int? versionId, string levelId)
        {
            QueryCondition condition = QueryCondition.Create<PlatParaVGroup>();
            if (parentId.HasValue)
            {
                condition.AddAndElement("ParentId", ConditionOp.EQUAL, parentId);
            }
            if (vendorId.HasValue)
            {
                condition.AddAndElement("VendorId", ConditionOp.EQUAL, vendorId);
            }
            if (versionId.HasValue)
            {
                condition.AddAndElement("VersionId", ConditionOp.EQUAL, versionId);
            }
            // Descending OrderId; the kept groups stay in this order.
            SortSpec spec = SortSpec.Create<PlatParaVGroup>("OrderId", SortOrder.Desc);
            IList<PlatParaVGroup> list = Builder.GetList<PlatParaVGroup>(condition, spec);
            IList<PlatParaVGroup> list2 = new List<PlatParaVGroup>();
            foreach (PlatParaVGroup group in list)
            {
                // Definitions are looked up by this group's id and levelId only; the other filters
                // are passed as null.
                IList<PlatParaAttrDef> list3 = RNOP.UIDS.CDMA.Model.BaseData.PlatParaAttrDef.GetPlatParaAttrDefList(null, group.VGroupId, null, null, null, null, null, null, levelId, null, null);
                if ((list3 != null) && (list3.Count > 0))
                {
                    list2.Add(group);
                }
                else
                {
                    // A group with no definitions of its own is still kept when the same query one
                    // level down, with this group as parent, returns anything, which means some
                    // descendant has definitions. Example: A has no level-L definitions, its child
                    // B has none, and grandchild C has some; C keeps B, and B keeps A.
                    IList<PlatParaVGroup> list4 = GetPlatParaVGroupList(group.VGroupId, vendorId, versionId, levelId);
                    if ((list4 != null) && (list4.Count > 0))
                    {
                        list2.Add(group);
                    }
                }
            }
            return list2;
        }

        /// <summary>
        /// The strings passed to QueryCondition and SortSpec above match these property names, such
        /// as SysGroupId and OrderId, while FieldMap gives each property's column.
        /// </summary>
        [FieldMap("sys_group_id")]
        public string SysGroupId
        {
            get
            {
                return this.sysGroupId;
            }
            set
            {
                this.sysGroupId = value;
            }
        }

        [FieldMap("s_comment")]
        public string SComment
        {
            get
            {
                return this.sComment;
            }
            set
            {
                this.sComment = value;
            }
        }

        [FieldMap("v_comment")]
        public string VComment
        {
            get
            {
                return this.vComment;
            }
            set
            {
                this.vComment = value;
            }
        }

        [FieldMap("promote_info")]
        public string PromoteInfo
        {
            get
            {
                return this.promoteInfo;
            }
            set
            {
                this.promoteInfo = value;
            }
        }

        [FieldMap("order_id")]
        public int? OrderId
        {
            get
            {
                return this.orderId;
            }
            set
            {
                this.orderId = value;
            }
        }

        [FieldMap("version_id")]
        public int? VersionId
        {
            get
            {
                return this.versionId;
            }
            set
            {
                this.versionId = value;
            }
        }

        [FieldMap("vendor_id")]
        public int? VendorId
        {
            get
            {
                return this.vendorId;
            }
            set
            {
                this.vendorId = value;
            }
        }

        [FieldMap("parent_id")]
        public int? ParentId
        {
            get
            {
                return this.parentId;
            }
            set
            {
                this.parentId = value;
            }
        }

        [FieldMap("vgroup_name")]
        public string VGroupName
        {
            get
            {
                return this.vGroupName;
            }
            set
            {
                this.vGroupName = value;
            }
        }

        /// <summary>
        /// Non-nullable key; the recursive query passes it as the next parentId.
        /// </summary>
        [FieldMap("vgroup_id")]
        public int VGroupId
        {
            get
            {
                return this.vGroupId;
            }
            set
            {
                this.vGroupId = value;
            }
        }
    }
}
