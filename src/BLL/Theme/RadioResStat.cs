/*
 * Exposes radio resource statistics as MDataTable results, mostly by passing arguments to
 * RadioResStatQuery and wrapping the returned DataTable. GetResChangeTable does its own work: it
 * queries the same objects on two dates and pivots them into side-by-side value columns with an
 * absolute change. GetChangeDetailTable also does its own work: it compares the object sets of two
 * dates and lists those present on only one. The lazily resolved JobProgressListener is handed to
 * the longer queries so they can report progress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.IFace;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 无线资源统计
    /// </summary>
    [ServiceImplementation]
    public class RadioResStat : IRadioResStat, IWorkComponent
    {
        /// <summary>
        /// Backing field for JobProgressListener; stays null until the first read or an explicit
        /// assignment.
        /// </summary>
        private IJobProgressListener _jobListener;

        public virtual IJobProgressListener JobProgressListener
        {
            get
            {
                // Resolved from the service locator only on first read and then cached, so an
                // instance assigned through the setter beforehand is used and no lookup happens.
                if (_jobListener == null) _jobListener = ServiceLocator.GetInstance<IJobProgressListener>();
                return _jobListener;
            }
            set
            {
                _jobListener = value;
            }
        }

        /// <summary>
        /// 获取统计层级(无CDMA、TD、WLAN)
        /// </summary>
        /// <returns></returns>
        public List<BaseObject> GetStatLevels()
        {
            return RadioResStatQuery.GetStatLevels();
        }

        /// <summary>
        /// 获取统计资源信息
        /// </summary>
        /// <returns></returns>
        public MDataTable GetStatResInfo()
        {
            // The query result is wrapped and named StatRes; the alias table set below maps each
            // raw column name to its display label.
            var tmpTable = MDataTable.TableToMTable(RadioResStatQuery.GetStatResInfo());
            tmpTable.TableName = "StatRes";
            tmpTable.SetupCaptions();
            
            Hashtable ht = new Hashtable();
            ht.Add("res_id", "资源ID");
            ht.Add("res_name", "资源名称");
            ht.Add("parent_id", "资源父节点");
            ht.Add("field_name", "对应字段名称");

            tmpTable.AliasTable = ht;
            return tmpTable;
        }

        /// <summary>
        /// 获取资源统计表信息
        /// </summary>
        /// <param name="oids">小区Oid或BTSOid数组</param>
        /// <param name="statLevelID">统计层级</param>
        /// <param name="statDate">统计日期</param>
        /// <returns></returns>
        [JobDescription("资源优化分析")]
        public MDataTable GetResStatTable(string[] oids, string statLevelID, DateTime statDate)
        {
            // The progress listener is passed through so the query can report progress while this
            // job runs.
            var dt = RadioResStatQuery.GetResStatTable(oids, statLevelID, statDate, JobProgressListener);
            var tmpTable = MDataTable.TableToMTable(dt);
    
            return tmpTable;
        }

        /// <summary>
        /// 获取正反对比结果表
        /// </summary>
        /// <param name="objFilter">过滤对象（区县ID或小区ID）</param>
        /// <param name="statLevelID">统计层级</param>
        /// <param name="resIDs">资源ID数组</param>
        /// <param name="statDate">统计日期</param>
        /// <param name="referenceDate">对比日期</param>
        /// <returns></returns>
        [JobDescription("资源优化分析")]
        public MDataTable GetResChangeTable(ObjFilter objFilter, string statLevelID, int[] resIDs, DateTime statDate,DateTime referenceDate)
        {

            // Result layout: column 0 holds the object name, then three columns per statistic:
            // value on statDate, value on referenceDate, and the change.
            var resChangetable = new DataTable();
            var statTable = RadioResStatQuery.GetResChangeTable(objFilter, statLevelID, resIDs, statDate, JobProgressListener);
            var referenceTable = RadioResStatQuery.GetResChangeTable(objFilter, statLevelID, resIDs, referenceDate, JobProgressListener);
            resChangetable.Columns.Add("对象名称");
            // Data columns start at index 2 in both query results, so the first two columns are
            // not copied. Example: with query columns (对象名称, X, A, B) the result gets A(stat
            // date), A(reference date), A变化值, then the same three for B. The middle header takes
            // its name from the reference table, so both queries are expected to return the same
            // column order.
            for (int n=2;n<statTable.Columns.Count;n++)
            {
                resChangetable.Columns.Add(statTable.Columns[n]+"("+statDate.ToShortDateString() + ")");
                resChangetable.Columns.Add(referenceTable.Columns[n] + "(" + referenceDate.ToShortDateString() + ")");
                resChangetable.Columns.Add(statTable.Columns[n] + "变化值");
            }
            Dictionary<string, DataRow> statDictionary = new Dictionary<string, DataRow>();
            Dictionary<string, DataRow> referenceDictionary = new Dictionary<string, DataRow>();
            // Rows are indexed by object name; Dictionary.Add throws if a query returns the same
            // name twice.
            foreach (DataRow dr in statTable.Rows)
            {
                statDictionary.Add(dr["对象名称"].ToString(), dr);
            }
            foreach (DataRow dr in referenceTable.Rows)
            {
                referenceDictionary.Add(dr["对象名称"].ToString(), dr);
            }
            // If either date has no rows, the method returns null rather than an empty table.
            if (statDictionary.Count == 0 || referenceDictionary.Count == 0)
                return null;
            for (int n = 0; n < statTable.Rows.Count; n++)
            {
                
                var tmpRow=resChangetable.NewRow();
                // Objects that exist on statDate but not on referenceDate are left out of the
                // result.
                if (!referenceDictionary.ContainsKey(statTable.Rows[n]["对象名称"].ToString()))
                    continue;
                // Statistic m, read from source column m+2, lands in result columns 3m+1, 3m+2 and
                // 3m+3; for example, m=1 fills columns 4, 5 and 6.
                for (int m = 0; m < statTable.Columns.Count - 2; m++)
                {
                    tmpRow["对象名称"] = statTable.Rows[n][0].ToString();
                    tmpRow[m*3+1] = statDictionary[tmpRow["对象名称"].ToString()][m + 2].ToString();
                    tmpRow[m*3+2] = referenceDictionary[tmpRow["对象名称"].ToString()][m + 2].ToString();
                    // A single empty value anywhere makes the method return null, discarding the
                    // rows already built.
                    if (tmpRow[m * 3 + 2].ToString() == "" || tmpRow[m * 3 + 1].ToString() == "")
                        return null;
                    // Both values must parse as int; the change is unsigned, so 9 against 12 and
                    // 12 against 9 both give 3.
                    tmpRow[m*3+3] = Math.Abs(int.Parse(tmpRow[m*3+2].ToString()) - int.Parse(tmpRow[m * 3 + 1].ToString()));
                }
                resChangetable.Rows.Add(tmpRow);
            }
            return MDataTable.TableToMTable(resChangetable);
        }

        /// <summary>
        /// 获取资源变化详细列表
        /// </summary>
        /// <param name="objFilter">传入的过滤对象（区县ID或小区ID）</param>
        /// <param name="statLevelID">统计层级对象名（小区或BTS）</param>
        /// <param name="resID">统计的资源对象ID</param>
        /// <param name="statDate">统计日期</param>
        /// <param name="referenceDate">参考日期</param>
        /// <returns></returns>
        public MDataTable GetChangeDetailTable(ObjFilter objFilter, string statLevelID, int resID, DateTime statDate, DateTime referenceDate)
        {
            // Starts from the empty detail table defined by the query layer; both lists are keyed
            // by object id, with the object name as the value.
            var detailTable = RadioResStatQuery.GetDTChangeDetail();
            MHashtable listA=RadioResStatQuery.GetChangeDetailTable(objFilter,statLevelID,resID,statDate);
            MHashtable listB = RadioResStatQuery.GetChangeDetailTable(objFilter, statLevelID, resID, referenceDate);
            // Objects found on statDate but not on referenceDate are marked as decreased (减少).
            foreach (DictionaryEntry de in (Hashtable)listA)
            {
                if (((Hashtable) listB).Contains(de.Key.ToString()))
                {
// ReSharper disable RedundantJumpStatement
                    continue;
// ReSharper restore RedundantJumpStatement
                }
                var row = detailTable.NewRow();
                row["oid"] = de.Key.ToString();
                row["lcName"] = de.Value.ToString();
                row["chgType"] = "减少";
                detailTable.Rows.Add(row);
            }
            // Objects found only on referenceDate are marked as increased (增加); objects present on
            // both dates produce no row.
            foreach (DictionaryEntry de in (Hashtable)listB)
            {
                if (((Hashtable) listA).Contains(de.Key.ToString()))
                {
// ReSharper disable RedundantJumpStatement
                    continue;
// ReSharper restore RedundantJumpStatement
                }
                var row = detailTable.NewRow();
                row["oid"] = de.Key.ToString();
                row["lcName"] = de.Value.ToString();
                row["chgType"] = "增加";
                detailTable.Rows.Add(row);
            }
            //表示列名 换为中文
            Hashtable column = new Hashtable(StringComparer.OrdinalIgnoreCase);
            // The map is case-insensitive, so the lowercased column name used in the lookup below
            // still matches.
            column.Add("oid", ("对象ID"));
            column.Add("lcName", ("对象名称"));
            column.Add("chgType", ("变化类型"));
            var returnTable = MDataTable.TableToMTable(detailTable);
            returnTable.TableName = "DTChangeDetail";
            returnTable.SetupCaptions();
            returnTable.AliasTable = column;
            // Every column of the detail table must be one of these three keys; an unmapped name
            // would give a null entry, and ToString on it would throw.
            foreach (DataColumn dc in returnTable.Columns)
            { 
                dc.Caption = column[dc.ColumnName.ToString().ToLower()].ToString();
            }
            return returnTable;

        }

        /// <summary>
        /// 选定资源变化趋势统计表
        /// </summary>
        /// <param name="objFilter">传入的过滤对象（区县ID或小区ID）</param>
        /// <param name="statLevelID">统计层级对象名（小区或BTS）</param>
        /// <param name="resIDs">统计的资源对象ID</param>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <returns></returns>
        [JobDescription("资源优化分析")]
        public MDataTable GetChangeTrendTable(ObjFilter objFilter, string statLevelID, int[] resIDs, DateTime startDate, DateTime endDate)
        {
            // Passes the date range and resource ids straight to the query, together with the
            // progress listener.
            var dt = RadioResStatQuery.GetChangeTrendTable(objFilter, statLevelID, resIDs, startDate, endDate, JobProgressListener);
            var tmpTable = MDataTable.TableToMTable(dt);
            return tmpTable;
        }



    }
}
