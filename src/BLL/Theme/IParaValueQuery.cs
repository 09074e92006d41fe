using System;
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// Reads sector parameter values at a time stamp. The batch form takes the name of a temporary
    /// table holding sector oids instead of an oid array.
    /// </summary>
    public interface IParaValueQuery 
    {
        
        /// <summary>
        /// 根据小区oid、参数ID（参数英文名）、查询时间可以查到所对应的小区参数值(sOid为空时返回结果为空!)
        /// </summary>
        /// <param name="sOid">小区Oid</param>
        /// <param name="sParaId">参数Id</param>
        /// <param name="dt">时间</param>
        /// <returns>参数值</returns>
        string GetParaValue(string sOid, string sParaId, DateTime dt);

        /// <summary>
        /// 获取小区参数值（返回sector_oid为key，para_value为val的字典;city_oid为空则range为小区，否则为地市）
        /// </summary>
        /// <param name="sectorOidsTempTable">临时表名,该表存放小区oid列表</param>
        /// <param name="sParaId">参数Id</param>
        /// <param name="dt">时间戳</param>
        /// <param name="cityId">地市Id</param>
        /// <returns>小区参数值</returns>
        Dictionary<string,string> GetParaValues(string sectorOidsTempTable, string sParaId, DateTime dt, int cityId);
    }
}
