/*
 * Passes a textual city id straight to City.Create, giving GSM code a factory entry point for City
 * objects.
 */
using RNOP.UIDS.Model.Share;

namespace RNOP.UIDS.BLL.GSM
{
    /// <summary>
    /// 基础对象工厂
    /// </summary>
    public static class GSMFactory
    {
        /// <summary>
        /// 按地市ID（文本）取地市（表cfg_city），没有时返回null
        /// </summary>
        public static City CreateCityInstance(string cityId)
        {
            return City.Create(cityId);
        }
    }
}
