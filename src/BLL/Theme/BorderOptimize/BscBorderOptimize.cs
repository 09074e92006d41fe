/*
 * Collects border sectors from each vendor's query for the first city in the filter and returns
 * them as one table. GetBscBorderCarrs is the entry point. It first lets CreateTempTable decide
 * whether a cell filter is set and, if so, store the filtered sector oids in a temporary table. It
 * then runs GetBscBorderCarrsOnVendor once per vendor, and each pass appends reader rows to the
 * shared _resultTable through AddRow2ResultTable. The temporary table is deleted in a finally
 * block after all vendors, and errors are logged instead of thrown, so a caller may get a partly
 * filled table.
 */
using System;
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;
using System.Data;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share.BaseData;
using System.Data.Common;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;

namespace RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize
{
    /// <summary>
    /// 边界优化核心类
    /// </summary>
    public class BscBorderOptimize : IWorkComponent
    {
        private IJobProgressListener _progressListener;
        private ObjFilter _objFilter;
        private AlysTime _analysisTime;
        public IJobProgressListener JobProgressListener
        {
            // While no listener has been assigned, every read falls back to the service locator;
            // assigning null restores that fallback.
            get { return _progressListener ?? (ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { _progressListener = value; }
        }

        /// <summary>
        /// Set by CreateTempTable and read by GetBscBorderCarrsOnVendor, so CreateTempTable must
        /// run first; true only when the filter names at least one cell oid.
        /// </summary>
        private bool isFilterChoosed = false;
        /// <summary>
        /// Name of the temporary table of filtered sector oids; it stays empty when no cell filter
        /// is set and is still passed to the query builder and to the delete call in that case.
        /// </summary>
        private string _tmpTableName = string.Empty;
        /// <summary>
        /// BSC边界优化构造方法
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="analysisTime"></param>
        public BscBorderOptimize(ObjFilter filter, AlysTime analysisTime)
        {
            _analysisTime = analysisTime;
            _objFilter = filter;
        }


        private MDataTable _resultTable = null;

        /// <summary>
        /// These column names must match the columns the vendor query returns, because
        /// AddRow2ResultTable copies values by name; pn and tgt_pn are integers, the rest strings.
        /// </summary>
        private MDataTable InitReturnDataTable()
        {
            MDataTable tmp = new MDataTable("BSC边界小区");
            tmp.Columns.Add("related_sector", typeof(string));
            tmp.Columns.Add("lc_name", typeof(string));
            tmp.Columns.Add("related_bts", typeof(string));
            tmp.Columns.Add("related_bsc", typeof(string));
            tmp.Columns.Add("related_msc", typeof(string));
            tmp.Columns.Add("pn", typeof(int));
            tmp.Columns.Add("tgt_related_sector", typeof(string));
            tmp.Columns.Add("tgt_lc_name", typeof(string));
            tmp.Columns.Add("tgt_related_bts", typeof(string));
            tmp.Columns.Add("tgt_related_msc", typeof(string));
            tmp.Columns.Add("tgt_pn", typeof(int));
            tmp.SetupCaptions("DTAdjParaCheck");
            return tmp;
        }

        /// <summary>
        /// 获取边界小区信息
        /// </summary>
        /// <returns></returns>
        public MDataTable GetBscBorderCarrs()
        {
            // A fresh table on each call, so rows from an earlier call are not kept.
            _resultTable = InitReturnDataTable();
            try
            {
                CreateTempTable();
                // Only the first city in the filter is used; an empty CityID array throws here,
                // the catch logs it, and an empty table is returned.
                IList<CityVendor> items = CityVendor.GetCityVendorList((int)_objFilter.CityID[0]);
                foreach (CityVendor item in items)
                {
                    GetBscBorderCarrsOnVendor(item.VendorId);
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
            }
            finally
            {
                JobProgressListener.ReportWorkProgress("删除临时表");
                AdoNetHelper.Instance.DeleteMiddleTempTable(_tmpTableName);
            }
            return _resultTable;
        }


        /// <summary>
        /// Reads every result column by name from the current reader row; a column missing from the
        /// query output throws, which GetBscBorderCarrs catches and logs, keeping the rows added so
        /// far.
        /// </summary>
        private void AddRow2ResultTable(DbDataReader dr)
        {
            DataRow row = _resultTable.NewRow();
            for (int i = 0; i < _resultTable.Columns.Count; i++)
            {
                row[i] = dr[_resultTable.Columns[i].ColumnName]; ;
            }
            _resultTable.Rows.Add(row);
        }


        private void GetBscBorderCarrsOnVendor(int vendorId)
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            NeiOptimizeBase optimize = NeiOptimizeBase.CreateInstance(vendorId);
            string dateExpress = AdoNetHelper.Instance.GetDateExpression(_analysisTime.EndDate);
            int cityId = Convert.ToInt32(_objFilter.CityID[0]);
            // The last argument tells the builder that no cell filter, and so no temporary table
            // of sector oids, is in use.
            string queryString = optimize.BuildQueryBscBorderSql(_tmpTableName, dateExpress, !isFilterChoosed, cityId);
            JobProgressListener.ReportWorkProgress("开始查询数据");
            using (DbDataReader dr = AdoNetHelper.Instance.GetDataReader(queryString))
            {
            double count = 0;
            while (dr.Read())
            {
                count++;
                // A pause or abort stops this vendor's read at once; rows already added stay, and
                // GetBscBorderCarrs goes on to the next vendor, which checks again on its first
                // row.
                if (JobProgressListener.CheckPauseAndAbort())
                {
                    return;
                }
                AddRow2ResultTable(dr);
                // Progress is reported after rows 100, 200, 300 and so on, not for every row.
                if (count % 100 == 0)
                {
                    JobProgressListener.ReportWorkProgress("正在查询邻区数据，己经完成" + count.ToString());
                }
            }
            }
        }



        private void CreateTempTable()
        {
            // Only CellOid decides this; BTS, BSC or city filters alone never create a temporary
            // table.
            isFilterChoosed = _objFilter.CellOid != null && _objFilter.CellOid.Length > 0;
            if (!isFilterChoosed)
            {
                return;
            }

            JobProgressListener.ReportWorkProgress("查询过滤条件中的Sector集合");
            MDataTable filterTable = SectorData.FindSectors(_objFilter);
            JobProgressListener.ReportWorkProgress("将查询条件中用到的Sector放进临时表");
            // Only the oid column of the found sectors is saved, and the returned name is kept for
            // the query and the later delete.
            _tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(filterTable, new string[] { "oid" });
        }
    }
}
