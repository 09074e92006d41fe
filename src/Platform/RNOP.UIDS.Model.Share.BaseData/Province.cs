/*
 * Maps cfg_province and reads it through the IEntityBuilder from ServiceLocator; GetCurrent picks
 * the province named by the province_id setting in AppConfig.
 */
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model.Share;

namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 省份（表cfg_province）
    /// </summary>
    [TableMap("cfg_province", CacheScope.Global)]
    public class Province : IEntityWithKey
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// 按省份ID取省份，没有时返回null
        /// </summary>
        public static Province GetById(int provinceId)
        {
            return Builder.GetOne<Province>(provinceId);
        }

        /// <summary>
        /// 系统所在的省份：应用配置（cfg_app_config）province_id的省份，该省份不在cfg_province时返回null
        /// </summary>
        public static Province GetCurrent()
        {
            // int.Parse throws when the province_id setting is missing (GetValue gives null) or is
            // not a whole number, so that setting must exist before this is called; a valid ID
            // with no province row gives null.
            return GetById(int.Parse(AppConfig.GetValue("province_id")));
        }

        /// <summary>省份ID</summary>
        [FieldMap("province_id", IsKey = true)]
        public int ProvinceId { get; set; }

        /// <summary>省份名称</summary>
        [FieldMap("province_name")]
        public string Name { get; set; }

        public string Key
        {
            get { return ProvinceId.ToString(); }
        }
    }
}
