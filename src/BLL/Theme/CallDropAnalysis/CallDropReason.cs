/*
 * Builds a per-cell call-drop-reason report for the first city in the filter. DoAnalysis loads the
 * vendor's counter configuration and writes the requested cell OIDs into a temporary table. It
 * passes the configuration, the drop-count counter alias and that table name to BuildSql, whose
 * SQL sums each configured counter per related sector. The temporary table is dropped in a finally
 * block whether the query succeeds or not. The filled table then gets display captions and cell
 * names, with progress reported at 10, 30, 60, 80 and 100.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using System.Windows.Forms;
using System.Collections;
using RNOP.Framework;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    /// <summary>
    /// 掉话原因分析
    /// </summary>
    public class CallDropReason : KPIBase,IWorkComponent
    {
        /// <summary>
        /// Explicitly assigned listener; while it is null, every access to the getter resolves one
        /// from ServiceLocator instead.
        /// </summary>
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        private ObjFilter _objFilter;

        private AlysTime _time;

        public CallDropReason(ObjFilter filter, AlysTime time)
        {
            _objFilter = filter;
            _time = time;

        }

        /// <summary>
        /// Produces one SELECT grouped by related sector. Each config value is a counter id whose
        /// field is summed and aliased by that id, so DoAnalysis can later map column names back to
        /// config keys. The counter table comes from the first config entry only. configs must be
        /// non-empty, because the trailing comma is cut off unconditionally.
        /// </summary>
        private string BuildSql(Dictionary<string, string> configs,string dropTimesField,string tempTableName)
        {
            int cityID = (int)_objFilter.CityID[0];
            // Placeholders {1} and {2} get a "_3" suffix. Table c is the temporary OID table, so
            // the join limits rows to the requested cells, and b.{6} >= 0 keeps only rows whose
            // drop-count field is non-negative. lc_name is an empty column that DoAnalysis fills
            // in later.
            const string strSql = @"select a.related_sector oid,'' lc_name,
                        {0}
                      from {1}_3 a, {2}_3 b, {3} c
                     where {4}
                       and a.city_id = {5}
                       and a.related_sector = c.oid and b.oid = a.oid
                       and a.start_time = b.start_time and a.s_hour = b.s_hour
                       and b.{6} >= 0
                     group by a.related_sector";

            StringBuilder sqlColumns = new StringBuilder(100);
            string columnTemplateWithSum = "sum(a.{0}) {1},";

            string tableName = string.Empty;

            foreach (KeyValuePair<string, string> keyValuePair in configs)
            {
                PlatPmCounterDef counterDef = PlatPmCounterDef.GetById(keyValuePair.Value);
                if (string.IsNullOrEmpty(tableName))
                {
                    tableName = counterDef.TableName;
                }

                // Example: two configs with fields f1 and f2 and ids X and Y give "sum(a.f1)
                // X,sum(a.f2) Y," before the final comma is removed.
                sqlColumns.AppendFormat(columnTemplateWithSum, counterDef.FieldName, keyValuePair.Value);
            }
            // The time window is applied to table a's hour and start-time columns.
            string whereSql = _time.GetTimeWhere("a.s_hour", "a.start_time", "a.start_time");
            PlatPmCounterDef def = PlatPmCounterDef.GetById(dropTimesField);
            //取得掉话原因表
            string dropReasonTable = def.TableName;
            string sql = string.Format(strSql, sqlColumns.Remove(sqlColumns.Length - 1, 1),
                                       tableName, dropReasonTable,tempTableName, whereSql,
                                       cityID, def.FieldName);
            
            return sql;

        }

        /// <summary>
        /// 执行分析 
        /// </summary>
        /// <returns></returns>
        public MDataTable DoAnalysis()
        {
            MDataTable dataTable = new MDataTable();
            JobProgressListener.ReportWorkProgress("正在准备查询条件", 10);
            int cityID = (int)_objFilter.CityID[0];
            // The vendor of the first city-vendor entry decides which counter configuration is
            // loaded.
            int vendorId = CityVendor.GetCityVendorList(cityID)[0].VendorId;
            Dictionary<string, string> configs = GetConfigFields("DropReasonModule",vendorId);

            //取得用户查询小区范围,并自动过滤掉基站级的管理对象范围
            string[] oidsList = GetOidsFromObjFilter(_objFilter);
            // This temporary table must be dropped afterwards; the finally block below does that
            // even when the query fails.
            string tableName = AdoNetHelper.Instance.SaveMiddleTempTable(oidsList, "oid", "" );
            //取得掉话原因字段
            IList<CdlCfgAlysData> list = CdlCfgAlysData.GetCdlCfgAlysDataList("DropReasonModule_Condition", vendorId,
                                                                              null, null, null, null);
            // Only the first condition entry's Alias is used as the drop-count counter id.
            string sql = BuildSql(configs, list[0].Alias, tableName);
            JobProgressListener.ReportWorkProgress("正在获取KPI数据", 30);
            try
            {
                // Query errors are logged rather than rethrown, and the column check below then
                // decides whether anything is returned.
                AdoNetHelper.Instance.Fill(sql, dataTable);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tableName);
            }

            JobProgressListener.ReportWorkProgress(null, 60);

            if (dataTable == null || dataTable.Columns.Count < 1)
            {
                return null;
            }
            // Config values double as SQL column aliases, so each matching column gets its config
            // key as caption. Unmatched columns such as oid and lc_name are captioned next.
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                foreach (KeyValuePair<string, string> keyValuePair1 in configs)
                {
                    if (keyValuePair1.Value == dataTable.Columns[i].ColumnName)
                    {
                        dataTable.Columns[i].Caption = keyValuePair1.Key;
                        break;
                    }
                }
            }
            dataTable.Columns[0].Caption = "小区OID";
            dataTable.Columns[1].Caption = "小区名称";
            JobProgressListener.ReportWorkProgress("", 80);

            // Column 0 holds the sector OID. Rows whose OID is not found by CSector.GetById keep
            // the empty name.
            foreach (DataRow row in dataTable.Rows)
            {
                CSector cSector = CSector.GetById(row[0].ToString());
                if (cSector == null)
                {
                    continue;
                }
                row[1] = cSector.LcName;
            }
            JobProgressListener.ReportWorkProgress(100);
            return dataTable;

        }

    }
}
