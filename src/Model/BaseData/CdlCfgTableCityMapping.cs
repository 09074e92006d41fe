/*
 * Maps a city id to another city id through the cdl_cfg_table_citymapping table, loading rows by
 * key through the shared entity builder.
 */
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    [TableMap("cdl_cfg_table_citymapping", CacheScope.Global)]
    public class CdlCfgTableCityMapping : IEntityWithKey
    {
        static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        /// <summary>
        /// Falls back to the given id when no mapping row exists, so city 7 with no row returns 7.
        /// </summary>
        public static int GetMappedCityId(int cityId)
        {
            CdlCfgTableCityMapping mapping = GetById(cityId);
            return mapping != null ? mapping.MappingCityId : cityId;
        }

        public static CdlCfgTableCityMapping GetById(int cityId)
        {
            CdlCfgTableCityMapping mapping = Builder.GetOne<CdlCfgTableCityMapping>(cityId.ToString());
            return mapping;
        }

        /// <summary>
        /// Key is the city id as text, the same form GetById passes to the builder.
        /// </summary>
        public string Key
        {
            get { return _cityId + ""; }
        }

        private int _cityId;

        [FieldMap("city_id")]
        public int CityId
        {
            get { return _cityId; }
            set { _cityId = value; }
        }
        private int _mappingCityId;

        [FieldMap("mapping_city_id")]
        public int MappingCityId
        {
            get { return _mappingCityId; }
            set { _mappingCityId = value; }
        }
    }
}
