/*
 * Parses a textual city id and looks up its City; text that is not a number makes int.Parse throw.
 */
using RNOP.UIDS.Model.Share;

namespace RNOP.UIDS.BLL.CDMA.Objects
{
    /// <summary>
    /// 地市对象
    /// </summary>
    public static class CCity
    {
        /// <summary>
        /// 按地市ID（文本）取地市，没有时返回null
        /// </summary>
        public static City Create(string cityId)
        {
            return City.GetById(int.Parse(cityId));
        }
    }
}
