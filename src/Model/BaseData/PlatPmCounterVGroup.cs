/*
 * Maps a KPI group row from plat_pm_counter_vgroup, with system-wide caching, and builds queries
 * that read such rows. Each query overload starts from an empty QueryCondition and adds an AND'ed
 * equality test only for the arguments that are supplied. It always sorts by VGroupId and runs
 * through the shared Builder. The three-argument and four-argument overloads forward to the
 * six-argument one with null for the rest. Lookups by id go through GetById, whose string key
 * matches the Key property.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// 指标分类
    /// </summary>
    [TableMap("plat_pm_counter_vgroup", CacheScope.SystemSpan)]
    public class PlatPmCounterVGroup : IEntityWithKey
    {
        /// <summary>
        /// The backing fields that use explicit properties. The remaining columns use
        /// auto-properties.
        /// </summary>
        private int vGroupId;
        private string vGroupName;
        private int? serviceType;
        private string levelId;

        #region 获取指标分类

        /// <summary>
        ///　根据参数获取指标分类
        /// </summary>
        /// <param name="vGroupId">分类ID</param>
        /// <param name="vGroupName">分类名称</param>
        /// <param name="parentId">父ID</param>
        /// <param name="sysGroupId">系统分组ID</param>
        /// <param name="promoteInfo">提示信息</param>
        /// <returns></returns>
        public static IList<PlatPmCounterVGroup> GetPlatPmCounterVGroupList(int? vGroupId, string vGroupName, int? parentId, string sysGroupId, string promoteInfo)
        {
            QueryCondition query = QueryCondition.Create<PlatPmCounterVGroup>();
            // A null or empty argument adds no condition. If every argument is absent, the query
            // has no filter and only the sort.
            if (vGroupId.HasValue)
            {
                query.AddAndElement("VGroupId", ConditionOp.Equal, vGroupId);

            }
            if (!string.IsNullOrEmpty(vGroupName))
            {
                query.AddAndElement("VGroupName", ConditionOp.Equal, vGroupName);
            }
            if (parentId.HasValue)
            {
                query.AddAndElement("ParentId", ConditionOp.Equal, parentId);

            }
            if (!string.IsNullOrEmpty(sysGroupId))
            {
                query.AddAndElement("SysGroupId", ConditionOp.Equal, sysGroupId);
            }
            if (!string.IsNullOrEmpty(promoteInfo))
            {
                query.AddAndElement("PromoteInfo", ConditionOp.Equal, promoteInfo);
            }
            SortSpec sort = SortSpec.Create<PlatPmCounterVGroup>("VGroupId");
            return Builder.GetList<PlatPmCounterVGroup>(query, sort);
        }

        /// <summary>
        /// 获取KPI分类
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="versionId">厂家版本ID</param>
        /// <param name="parentId">指标分类父ID</param>
        /// <returns>指标分类列表</returns>
        public static IList<PlatPmCounterVGroup> GetPlatPmCounterVGroupList(int? vendorId, int? versionId, int? parentId)
        {
            // The three trailing nulls switch off the group, level and service-type filters in the
            // full overload.
            return GetPlatPmCounterVGroupList(vendorId, versionId, parentId, null, null, null);

        }

        /// <summary>
        /// 获取KPI分类 分页
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="versionId">厂家版本ID</param>
        /// <param name="parentId">指标分类父ID</param>
        /// <param name="groupId">指标分类分页参数</param>
        public static IList<PlatPmCounterVGroup> GetPlatPmCounterVGroupList(int? vendorId, int? versionId, int? parentId, int? groupId)
        {
            return GetPlatPmCounterVGroupList(vendorId, versionId, parentId, groupId, null, null);
        }


        /// <summary>
        /// 获取KPI分类
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="versionId">厂家版本ID</param>
        /// <param name="parentId">指标分类父ID</param>
        /// <param name="groupId">指标分类分页参数</param>
        /// <param name="levelId">层级id   RNO CDMA BSC等</param>
        /// <param name="serviceType">业务类型</param>
        /// <returns>指标分类列表</returns>
        public static IList<PlatPmCounterVGroup> GetPlatPmCounterVGroupList(int? vendorId, int? versionId, int? parentId, int? groupId, string levelId, int? serviceType)
        {
            QueryCondition query = QueryCondition.Create<PlatPmCounterVGroup>();
            if (vendorId.HasValue)
            {
                query.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            }
            if (versionId.HasValue)
            {
                query.AddAndElement("VersionId", ConditionOp.Equal, versionId);
            }
            if (parentId.HasValue)
            {
                query.AddAndElement("ParentId", ConditionOp.Equal, parentId);
            }
            if (groupId.HasValue)
            {
                query.AddAndElement("VGroupId", ConditionOp.Equal, groupId);
            }
            // The test uses the trimmed text to skip blank values, but the untrimmed levelId is
            // what gets compared. A padded value such as " BSC " is therefore matched with its
            // spaces.
            if (levelId != null && !string.IsNullOrEmpty(levelId.Trim()))
            {
                query.AddAndElement("LevelId", ConditionOp.Equal, levelId);
            }

            if (serviceType.HasValue)
            {
                // For these two KPI types, the filter is widened to an IN list, so rows whose
                // ServiceType is 0 are returned along with those of the requested type. Every
                // other type uses a plain equality.
                if (serviceType == (int)KPIType.TopTopTraffic || serviceType == (int)KPIType.NeighbTraffic)
                {
                    query.AddAndElement("ServiceType", ConditionOp.In, new object[] { serviceType, 0 });
                }
                else
                {
                    query.AddAndElement("ServiceType", ConditionOp.Equal, serviceType);
                }
            }
            SortSpec sort = SortSpec.Create<PlatPmCounterVGroup>("VGroupId");
            return Builder.GetList<PlatPmCounterVGroup>(query, sort);
        }

        #endregion

        #region 获取指标分类

        /// <summary>
        /// 获取指标分类
        /// </summary>
        /// <param name="vendorId">厂家ID</param>
        /// <param name="versionId">厂家版本ID</param>
        /// <returns></returns>
        public static IList<PlatPmCounterVGroup> GetPlatPmCounterVGroupList(int vendorId, int versionId)
        {
            // Unlike the nullable overloads, both vendor and version are required here and are
            // always filtered on.
            QueryCondition query = QueryCondition.Create<PlatPmCounterVGroup>();
            query.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
            query.AddAndElement("VersionId", ConditionOp.Equal, versionId);

            SortSpec sort = SortSpec.Create<PlatPmCounterVGroup>("VGroupId");
            return Builder.GetList<PlatPmCounterVGroup>(query, sort);
        }
        #endregion

        /// <summary>
        /// 根据分类ID获取分类名称
        /// </summary>
        /// <param name="vGroupId">分类ID</param>
        /// <returns></returns>
        public static string GetCounterName(string vGroupId)
        {
            // Null or empty ids return "" without a database lookup. A valid id with no matching
            // row also returns "", so callers cannot tell the two cases apart.
            if (vGroupId == null || vGroupId == "")
            {
                return "";
            }
            else
            {
                PlatPmCounterVGroup counterDef = GetById(vGroupId);
                if (counterDef != null)
                    return counterDef.vGroupName;
                else
                    return "";
            }
        }

        /// <summary>
        /// 根据分类ID 获取分类对象
        /// </summary>
        /// <param name="vGroupId">分类ID</param>
        /// <returns></returns>
        public static PlatPmCounterVGroup GetById(string vGroupId)
        {
            // The lookup key is the string form of vgroup_id, as produced by the Key property.
            PlatPmCounterVGroup r = Builder.GetOne<PlatPmCounterVGroup>(vGroupId);
            return r;
        }

        #region 属性

        /// <summary>
        /// 主键值
        /// </summary>
        public string Key
        {
            get
            {
                // The integer id is turned into text so it can be passed back to GetById.
                return vGroupId.ToString();
            }
        }

        /// <summary>
        /// 系统分组ID-级联表ID
        /// </summary>
        [FieldMap("sys_group_id")]
        public string SysGroupId
        {
            get;
            set;
        }

        /// <summary>
        /// 系统层级备注信息
        /// </summary>
        [FieldMap("s_comment")]
        public string SComment
        {
            get;
            set;
        }

        /// <summary>
        /// 厂家备注信息
        /// </summary>
        [FieldMap("v_comment")]
        public string VComment
        {
            get;
            set;
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        [FieldMap("promote_info")]
        public string PromoteInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 显示排序编号
        /// </summary>
        [FieldMap("order_id")]
        public int? OrderId
        {
            get;
            set;
        }

        /// <summary>
        /// 厂家版本ID
        /// </summary>
        [FieldMap("version_id")]
        public int? VersionId
        {
            get;
            set;
        }

        /// <summary>
        /// 厂家ID
        /// </summary>
        [FieldMap("vendor_id")]
        public int? VendorId
        {
            get;
            set;
        }

        /// <summary>
        /// 父ID
        /// </summary>
        [FieldMap("parent_id")]
        public int? ParentId
        {
            get;
            set;
        }

        /// <summary>
        /// 分类名称
        /// </summary>
        [FieldMap("vgroup_name")]
        public string VGroupName
        {
            get
            {
                return vGroupName;
            }
            set
            {
                vGroupName = value;
            }
        }

        /// <summary>
        /// 指标分类ID
        /// </summary>
        [FieldMap("vgroup_id")]
        public int VGroupId
        {
            get
            {
                return vGroupId;
            }
            set
            {
                vGroupId = value;
            }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        [FieldMap("service_type")]
        public int? ServiceType
        {
            get
            {
                return serviceType;
            }
            set
            {
                serviceType = value;
            }
        }

        /// <summary>
        /// 层级
        /// </summary>
        [FieldMap("level_id")]
        public string LevelId
        {
            get
            {
                return levelId;
            }
            set
            {
                levelId = value;
            }
        }
        #endregion

        #region
        /// <summary>
        /// 实体生成器
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        #endregion
    }
}
