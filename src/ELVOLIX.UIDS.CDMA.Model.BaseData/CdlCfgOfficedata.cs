/*
 * Maps rows of the cdl_cfg_officedata table, each pairing a phone-number prefix with a carrier and
 * a remark, onto objects through the attribute-driven entity builder, cached under
 * CacheScope.Static. It offers lookups of a single row or the whole table. Key returns Prefix, so
 * the prefix acts as the entity key.
 */
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.DAL;
using RNOP.UIDS.DAL.Share;
using RNOP.Framework;

namespace ELVOLIX.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// 手机号码前缀配置
    /// </summary>
    [TableMap("cdl_cfg_officedata", CacheScope.Static)]
    public class CdlCfgOfficedata:IEntityWithKey
    {
        /// <summary>
        /// One builder, taken from the service locator when the type is first used, serves both
        /// static lookups.
        /// </summary>
        private static readonly IEntityBuilder Builder=ServiceLocator.GetInstance<IEntityBuilder>();
        private string prefix;
        private string carrier;
        private string remark;

        public static CdlCfgOfficedata GetByPrefix(string prefix)
        {
            QueryCondition qc=QueryCondition.Create<CdlCfgOfficedata>();
            qc.AddAndElement("Prefix",prefix);
            // The builder is handed the prefix itself, the same value Key returns for each entity.
            return Builder.GetOne<CdlCfgOfficedata>(prefix);
        }
        public static IList<CdlCfgOfficedata> GetPrefixList()
        {
            QueryCondition qc = QueryCondition.Create<CdlCfgOfficedata>();
            // No element is added to the condition, so the list is not narrowed by any column.
            return Builder.GetList<CdlCfgOfficedata>(qc);
        }
        /// <summary>
        /// 备注
        /// </summary>
         [FieldMap("remark")]
        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }
        /// <summary>
        /// 运营商
        /// </summary>
        [FieldMap("carrier")]
        public string Carrier
        {
            get { return carrier; }
            set { carrier = value; }
        }
        /// <summary>
        /// 手机号前缀
        /// </summary>
        [FieldMap("prefix")]
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        /// <summary>
        /// Read-only key required by IEntityWithKey; it has no separate field and simply mirrors
        /// Prefix.
        /// </summary>
        public string Key
        {
            get { return Prefix; }
        }
    }
}
