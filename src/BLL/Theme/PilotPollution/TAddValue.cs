/*
 * Caches T_ADD parameter values per sector for one day and city, loaded once through
 * ParaValueQuery when the object is built. GetTAddValue looks a sector up in that cache. It falls
 * back to the default given to the constructor whenever the value is missing, is not a float, or
 * lies outside MINVALUE to MAXVALUE.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution {
    /// <summary>
    /// T_ADD值查询类
    /// </summary>
    public class TAdd {
        /// <summary>
        /// 最小值
        /// </summary>
        public const Single MINVALUE = -31.5f;
        /// <summary>
        /// 最大值
        /// </summary>
        public const Single MAXVALUE = 0f;
        /// <summary>
        /// 默认值
        /// </summary>
        private readonly Single DEFAULTVALUE = 0;

        //TAdd值对应的Dictionary
        private Dictionary<string, string> taddCache = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// TAdd缓存类构造函数
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="tmpTable">小区集合临时表名字</param>
        /// <param name="tAddParaId"></param>
        /// <param name="defaultValue">默认值</param>
        /// <param name="cityId"></param>
        public TAdd(string tmpTable, string tAddParaId, System.DateTime dt, Single defaultValue, int cityId) {
            // The query runs before the default is stored, but lookups only happen after
            // construction, so they always see the default that was passed in.
            QueryTAdd(tmpTable, tAddParaId, dt, cityId);
            DEFAULTVALUE = defaultValue;
        }

        /// <summary>
        /// 获取TAdd
        /// </summary>
        /// <param name="sectorOid">sector的OID</param>
        /// <returns></returns>
        public float GetTAddValue(string sectorOid) {
            //从参数缓存取得值
            float tAdd = 0;
            // Example with a default of -7: a cached "-3" returns -3, "2" is out of range and
            // returns -7, "abc" fails to parse and returns -7, and an unknown oid returns -7.
            if (taddCache.ContainsKey(sectorOid)) {
                if (!float.TryParse(taddCache[sectorOid], out tAdd)) {
                    return DEFAULTVALUE;
                }
            }
            else {
                return DEFAULTVALUE;
            }

            if (!IsValidTAdd(tAdd)) {
                return DEFAULTVALUE;
            }

            return tAdd;
        }

        private static object synchRoot = new object();
        /// <summary>
        /// 查询 TAdd
        /// </summary>
        /// <param name="tmpTable">小区集合临时表名字</param>
        /// <param name="tAddParaId">T Add参数ID</param>
        /// <param name="dt">时间</param>
        /// <param name="cityId">城市id</param>
        private void QueryTAdd(string tmpTable, string tAddParaId, System.DateTime dt, int cityId) {            
            //取出TAdd值
            IParaValueQuery pvq = new ParaValueQuery();
            this.taddCache = pvq.GetParaValues(tmpTable, tAddParaId, dt, cityId);
        }

        public static bool IsValidTAdd(float tAddValue) {
            // Both ends are inclusive, so -31.5 and 0 are valid while -31.6 and 0.1 are not.
            return tAddValue >= MINVALUE && tAddValue <= MAXVALUE;
        }
    }
}
