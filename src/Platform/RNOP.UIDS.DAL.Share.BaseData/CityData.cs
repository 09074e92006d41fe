/*
 * Turns textual IDs into city, district and vendor model objects by parsing them as int and
 * calling each model's GetById.
 */
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.DAL.Share.BaseData
{
    /// <summary>
    /// 地市、区县和厂家的基础数据（参数为文本形式的ID）
    /// </summary>
    public class CityData
    {
        /// <summary>
        /// 按地市ID取地市，没有时返回null
        /// </summary>
        public static City GetCity(string cityId)
        {
            // A null or non-numeric cityId throws from int.Parse instead of returning null.
            return City.GetById(int.Parse(cityId));
        }

        /// <summary>
        /// 地市名称；没有该地市时返回地市ID
        /// </summary>
        public static string GetName(string cityId)
        {
            City city = GetCity(cityId);
            // An unknown city falls back to the ID text, so "42" comes back as "42".
            return city == null ? cityId : city.CityName;
        }

        /// <summary>
        /// 按区县ID取区县，没有时返回null
        /// </summary>
        public static District GetDistrict(string districtId)
        {
            return District.GetById(int.Parse(districtId));
        }

        /// <summary>
        /// 按厂家ID取厂家，没有时返回null
        /// </summary>
        public static Vendor GetVendor(string vendorId)
        {
            return Vendor.GetById(int.Parse(vendorId));
        }
    }
}
