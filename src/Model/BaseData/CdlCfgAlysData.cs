/*
 * Maps rows of cdl_cfg_alysdata to objects with a locally scoped cache and provides static queries
 * over them. Queries go through the IEntityBuilder that ServiceLocator returns when the type is
 * first initialised. Each query AND-combines one equality condition for each supplied argument.
 * CdlConterDefs carries no FieldMap attribute, so it stays unset unless other code assigns it.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;
using RNOP.UIDS.CDMA.BLL.UserAlys;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
	/// <summary>
	/// CdlCfgAlysData数据实体类
	/// </summary>
	[Serializable]
    [TableMap("cdl_cfg_alysdata", CacheScope.Local)]
	public class CdlCfgAlysData 
	{
		#region Query
		private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
		public static IList<CdlCfgAlysData> GetCdlCfgAlysDataList(string moduleName, int? vendorId)
		{
			// Shorthand that filters only by module name and vendor; passing null for both adds no
			// conditions.
			return GetCdlCfgAlysDataList(moduleName, vendorId, null, null, null, null);
		}
		public static IList<CdlCfgAlysData> GetCdlCfgAlysDataList(string moduleName, int? vendorId, int? versionId, string content, string alias, string remark)
		{
			// Empty or null strings and null ids are skipped rather than matched, so no argument
			// can search for an empty value. Example: ("m", 2, null, null, null, null) yields
			// ModuleName = m AND VendorId = 2.
			QueryCondition condition = QueryCondition.Create<CdlCfgAlysData>();
			if (!string.IsNullOrEmpty(moduleName))
				condition.AddAndElement("ModuleName", ConditionOp.Equal, moduleName);
			if (vendorId != null)
				condition.AddAndElement("VendorId", ConditionOp.Equal, vendorId);
			if (versionId != null)
				condition.AddAndElement("VersionId", ConditionOp.Equal, versionId);
			if (!string.IsNullOrEmpty(content))
				condition.AddAndElement("Content", ConditionOp.Equal, content);
			if (!string.IsNullOrEmpty(alias))
				condition.AddAndElement("Alias", ConditionOp.Equal, alias);
			if (!string.IsNullOrEmpty(remark))
				condition.AddAndElement("Remark", ConditionOp.Equal, remark);
			return Builder.GetList<CdlCfgAlysData>(condition);
		}
		#endregion
		#region  Entity Members
		private string moduleName;
        /// <summary>
        /// ModuleName属性
        /// </summary>
        [FieldMap("module_name")]
		public string ModuleName
		{
			get{return moduleName;}
			set{moduleName=value;}
		}
		
		/// <summary>
		/// Stored as int while the queries take int?; a null there means no vendor filter, not a
		/// stored value.
		/// </summary>
		private int vendorId;
        /// <summary>
        /// vendorId属性
        /// </summary>
        [FieldMap("vendor_id")]
		public int VendorId
		{
			get{return vendorId;}
			set{vendorId=value;}
		}
		
		private int versionId;
        /// <summary>
        /// VersionId属性
        /// </summary>
        [FieldMap("version_id")]
		public int VersionId
		{
			get{return versionId;}
			set{versionId=value;}
		}
		
		private string content;
        /// <summary>
        /// Content属性
        /// </summary>
        [FieldMap("content")]
		public string Content
		{
			get{return content;}
			set{content=value;}
		}

        private string alias;
        /// <summary>
        /// Alias属性
        /// </summary>
        [FieldMap("alias")]
        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }
		
		private string remark;
        /// <summary>
        /// Remark属性
        /// </summary>
        [FieldMap("remark")]
		public string Remark
		{
			get{return remark;}
			set{remark=value;}
		}
		#endregion
        private IList<CdlCounterDef> cdlCounterDefs;
        public IList<CdlCounterDef> CdlConterDefs
        {
            get { return cdlCounterDefs; }
            set { cdlCounterDefs = value; }
        }
    }
}
