/*
 * Sums one per-sector traffic counter by LAC for the cells in a filter, a city and a time range,
 * and returns the sums as a table. The cell oids are first saved to a temporary table, which the
 * query joins against. The temporary table is deleted in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Theme.LACOptimize
{
   public class LacTraffic
    {
       #region Lac区域分析计算话务量
       public static MDataTable GetLacTraffic(ObjFilter filter,AlysTime time,int cityId)
       {
           StringBuilder sb = new StringBuilder(200);
           // In the format: {0} is the counter's field name, {1} is the temporary oid table, {2}
           // is the time condition, {3} is the city id (used for both tables) and {4} is the
           // end-date expression for the sector snapshot.
           sb.Append("select b.lac,round(sum(a.{0}),2) from perf_sector_1x_c_3 a, ne_sector_c b, {1} c where ");
           sb.Append("a.oid = c.oid and b.oid = c.oid and {2} and a.city_id = {3} and b.city_id = {3}");
           sb.Append(" and b.time_stamp= {4}");
           sb.Append(" group by b.lac ");
           string tempTableName = string.Empty;
           tempTableName=AdoNetHelper.Instance.SaveMiddleTempTable(filter.CellOid, "oid");
            //时间条件
           try
           {
               // The time fields are set on the caller's AlysTime object, so the caller sees these
               // values afterwards. They must be set before time.ToString() builds the condition.
               time.StartField=time.EndField="start_time";
               time.HourField = "s_hour";
               // Only the first configuration row is used. Its Alias is the counter id that is
               // resolved to the summed field name.
               IList<CdlCfgAlysData> list = CdlCfgAlysData.GetCdlCfgAlysDataList("LacTraffic", 0, 6, null, null, null);
               if (list.Count <= 0)
               {
                   throw new Exception("Lac话务量统计缺少数据库CdlCfgAlysData配置字段");
               }
               MDataTable dt =new MDataTable();
               #region 话务量
               AdoNetHelper.Instance.Fill(String.Format(sb.ToString(), PlatPmCounterDef.GetById(list[0].Alias).FieldName, tempTableName, time.ToString(), cityId, AdoNetHelper.Instance.GetDateTimeExpression(time.EndDate)), dt);
              #endregion
               dt.TableName = "LAC区话务量汇总";
               dt.Columns[0].Caption = "LAC";
               dt.Columns[1].Caption = "话务量汇总";
               return dt;
           }
           catch (Exception ex)
           {
               LogHandle.Error(ex);
               // Any failure, including a missing configuration row, is logged, and the caller
               // gets null instead of an exception.
               return null;
           }
           finally
           {
               AdoNetHelper.Instance.DeleteMiddleTempTable(tempTableName);
           }
       }
       #endregion
    }
}
