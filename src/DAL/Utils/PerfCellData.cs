/*
 * Loads sector performance rows for chosen counters. BuildFieldSql saves the oids of sectors
 * matching the filter into a middle temp table and returns a join query with a {0} table
 * placeholder. GetData fills in perf_sector_c_3, appends the AlysTime condition on start_time and
 * s_hour, then fills and formats an MDataTable.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.DAL.Utils
{
    public class PerfCellData
    {
        public static MDataTable GetRealBusyData(ObjFilter objFilter, AlysTime time)
        {
            return null;
        }

        public static MDataTable GetData(ObjFilter objFilter, string[] counterIDs, AlysTime time)
        {
            //按图形面板的条件拼SQL
            string sql = BuildFieldSql(counterIDs, objFilter);
            sql = string.Format(sql, "perf_sector_c_3");

            sql = sql + " and " + time.GetTimeWhere("s_hour", "start_time", "start_time");
            MDataTable Result = new MDataTable("DTSectorPerf");
            AdoNetHelper.Instance.Fill(sql, Result);

            //Share-BaseData中的TablesManager
            RNOP.UIDS.DAL.Share.BaseData.TablesManager.TableFormat(Result);
            return Result;
        }

        //按图形面板的条件拼SQL
        private static string BuildFieldSql(IEnumerable<string> counterIDs, ObjFilter objFilter)
        {
            AdoNetHelper dbDao = AdoNetHelper.Instance;

            //在中间数据表缓冲满足objFilter的ObjectOid的记录
            MDataTable sectors = CDMA.DAL.BaseData.SectorData.FindSectors(objFilter);
            // The temp table is written before the query runs, which lets the join to t2 restrict
            // rows to the filtered sectors.
            string midTableName = dbDao.SaveMiddleTempTable(sectors, new string[] { "oid" });

            const string baseField = "t1.oid,city_id,district_id,related_msc,related_bsc,related_bts,lac,start_time,s_hour,gp,";
            string fieldSql = baseField;
            foreach (string columnName in counterIDs)
            {
                // Each counter id becomes its PM column name aliased as the id, as in "<pm> id1,";
                // the trailing comma is removed below.
                fieldSql = string.Concat(fieldSql, PlatPmCounterDef.GetPmName(columnName), " ", columnName, ",");
            }
            if (fieldSql.EndsWith(",")) fieldSql = fieldSql.Substring(0, fieldSql.Length - 1);
            if (string.IsNullOrEmpty(fieldSql)) fieldSql = "*";
            return "select " + fieldSql + " from {0} t1," + midTableName + " t2 where t1.oid=t2.oid ";
        }
    }
}
