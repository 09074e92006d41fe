/*
 * Counts, for each sector, the call detail records fetched for a city and time window, and how
 * many of them the IsForwardInterfere check flags. The per-sector tallies are then passed to
 * TableFormat. Progress is reported through bgProcess. Failures are logged, and the table from
 * GetResultTable is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Utils.Background;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.DAL.Theme.ForwardInterfereCheck
{
    /// <summary>
    /// 路测软件文件分析
    /// </summary>
    class ForwardInterfereAtl : ForwardInterfereQuery
    {
        /// <summary>
        /// 取得小区公共信道干扰统计信息
        /// </summary>
        /// <param name="cityId">地市id</param>
        /// <param name="objFilter">指标过滤条件</param>
        /// <param name="carrFreq">载频</param>
        /// <param name="alysTime">时间</param>
        /// <param name="ecioChangeThreshold"></param>
        /// <param name="bgProcess">进度控制器</param>
        /// <returns>结果表</returns>
        public override MDataTable ForwardInterfereCheck(int cityId, ObjFilter objFilter, int? carrFreq
             , AlysTime alysTime, double ecioChangeThreshold, IBackgroundProcessWrapper bgProcess)
        {
            // Created before fetching, so the early return and the catch path still give the
            // caller a table with the result schema.
            MDataTable resultTable = GetResultTable();
            //小区OID，干扰结果信息
            IDictionary<string, InterfereSectorInfo> dict = new Dictionary<string, InterfereSectorInfo>();
            try
            {
                bgProcess.ReportWorkProgress("正在准备提取话单");
                // The 4 and 8 are passed through to GetCdlDataTable unchanged. A null or empty
                // result returns the empty table.
                MDataTable changedCdlTable = GetCdlDataTable(cityId, objFilter, carrFreq, alysTime, 
                    4, 8, bgProcess);
                if (changedCdlTable == null || changedCdlTable.Rows.Count == 0)
                    return resultTable;
                bgProcess.ReportWorkProgress("提取话单完成");

                string sectorOid;
                InterfereSectorInfo info;
                foreach (DataRow row in changedCdlTable.Rows)
                {
                    // Records are keyed by last_sector_oid. The first record seen for a sector
                    // creates its entry and sets carrFreq from last_carr_freq when that is not
                    // DBNull. Later records for the same sector never change carrFreq.
                    sectorOid = row["last_sector_oid"].ToString();
                    if (dict.ContainsKey(sectorOid))
                    {
                        info = dict[sectorOid];
                    }
                    else
                    {
                        info = new InterfereSectorInfo();
                        info.oid = sectorOid;
                        if (row["last_carr_freq"] != DBNull.Value)
                        {
                            info.carrFreq = Convert.ToInt32(row["last_carr_freq"]);
                        }
                        dict.Add(sectorOid, info);
                    }
                    // cdlCounter counts every record of the sector and interfereCount only the
                    // flagged ones; 10 records with 3 flagged give 10 and 3.
                    info.cdlCounter++;
                    if (IsForwardInterfere(row, ecioChangeThreshold))
                    {
                        info.interfereCount++;
                    }
                }
                // Reached only after every row is tallied; an exception earlier leaves resultTable
                // as the empty table.
                resultTable = TableFormat(dict);
            }
            catch (Exception e)
            {
                LogHandle.Error(e.Message, e);
            }
            return resultTable;
        }
        /// <summary>
        /// 判断否是公共信道干扰
        /// </summary>
        /// <param name="row"></param>
        /// <param name="ecioChangeThreshold"></param>
        /// <returns></returns>
        private static bool IsForwardInterfere(DataRow row, double ecioChangeThreshold)
        {
            return false;
        }
    }
}
