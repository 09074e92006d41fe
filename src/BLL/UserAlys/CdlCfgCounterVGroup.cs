/*
 * Maps rows of cdl_cfg_counter_vgroup to objects and loads them through a shared entity builder:
 * all at once, filtered by vendor and version, or singly by a composite key. Each group can point
 * to a parent in the same vendor and version. The parent, top ancestor and depth are loaded lazily
 * on first use and cached on the instance. Depth is filled in only as a side effect of
 * GetTopGroup, so TreeDepth calls it when no depth has been stored yet.
 */
using System.Collections.Generic;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    #region CDMA指标类表

    /// <summary>
    /// 指标分类(对应表cdl_cfg_counter_vgroup)
    /// </summary>
    [TableMap("cdl_cfg_counter_vgroup", CacheScope.StaticCache)]
    public class CdlCfgCounterVGroup : IEntityWithKey
    {
        /// <summary>
        /// Resolved once from the service locator when the type is first used, and shared by every
        /// static lookup.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        #region static methods
        public static IList<CdlCfgCounterVGroup> GetAll()
        {
            QueryCondition all = QueryCondition.Create<CdlCfgCounterVGroup>();
            IList<CdlCfgCounterVGroup> list = Builder.GetList<CdlCfgCounterVGroup>(null);
            return list;
        }

        public static IList<CdlCfgCounterVGroup> GetDictByVendorVersion(int vendorId, int versionId)
        {
            QueryCondition condition = QueryCondition.Create<CdlCfgCounterVGroup>("VendorId", vendorId, "VersionId", versionId);
            IList<CdlCfgCounterVGroup> list = Builder.GetList<CdlCfgCounterVGroup>(condition);
            return list;
        }

        public static CdlCfgCounterVGroup GetById(int vGroupId, int vendorId, int versionId)
        {
            // Builds the same id_vendor_version string as Key, so lookups find entities stored
            // under Key; e.g. group 5, vendor 2, version 3 gives 5_2_3.
            return Builder.GetOne<CdlCfgCounterVGroup>(vGroupId.ToString() + "_" + vendorId.ToString() + "_" + versionId.ToString());
        }
        #endregion

        #region 数据属性

        private int vGroupId;
        private string vGroupName;
        private int vendorId;
        private int versionId;
        private int parentId;

        #endregion

        #region IEntityWithKey 成员

        public string Key
        {
            get
            {
                
                return vGroupId.ToString()+"_"+vendorId.ToString()+"_"+versionId.ToString();
            }
        }

        #endregion

        #region 实体属性

        [FieldMap("vgroup_id")]
        public int VGroupId
        {
            get { return vGroupId; }
            set { vGroupId = value; }
        }

        [FieldMap("vgroup_name")]
        public string VGroupName
        {
            get { return vGroupName; }
            set { vGroupName = value; }
        }

        [FieldMap("vendor_id")]
        public int VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }

        [FieldMap("version_id")]
        public int VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }

        [FieldMap("parent_Id")]
        public int ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }

        private int?  _treeDepth = null;
        public int? TreeDepth
        {
            get
            {
                if (!_treeDepth.HasValue)
                {
                    GetTopGroup();
                }
                return _treeDepth;
            }
        }

        public bool HasParent
        {
            // A zero or negative parent id marks a root group.
            get { return parentId > 0; }
        }

        CdlCfgCounterVGroup _parentGroup = null;
        public CdlCfgCounterVGroup ParentGroup
        {
            get
            {
                // Cached after the first successful lookup, while a null result is looked up again
                // on the next access. The parent is searched under this group's own vendor and
                // version.
                if (_parentGroup == null&&HasParent)
                {
                    _parentGroup = CdlCfgCounterVGroup.GetById(parentId,vendorId,versionId);
                }
                return _parentGroup;
            }
        }

        CdlCfgCounterVGroup _topGroup = null;

        public CdlCfgCounterVGroup GetTopGroup()
        {
            if (!_treeDepth.HasValue)
            {
                _treeDepth = 1;
            }
            // A root group keeps depth 1 and returns null rather than itself.
            if (parentId <= 0) 
            {
                return null;
            }
            if (_topGroup == null)
            {
                _topGroup = GetTopGroup(this);
            }
            return _topGroup;
        }

        private CdlCfgCounterVGroup GetTopGroup(CdlCfgCounterVGroup curNode)
        {
            if (curNode == null || curNode.parentId <= 0)
            {
                return curNode;
            }
            else
            {
                // Increments the depth of the node the walk started from, not that of curNode;
                // e.g. a group whose parent is a root ends at depth 2, and a grandchild of a root
                // ends at 3.
                this._treeDepth++;
                return GetTopGroup(curNode.ParentGroup);
            }
        }

        #endregion

       
    }
#endregion
}
