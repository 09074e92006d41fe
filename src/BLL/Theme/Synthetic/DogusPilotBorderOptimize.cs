/*
 * 网优系统2.0开发 - 综合分析类DogusPilotBorderOptimize.cs：查询条件设置为DOGUS导频异常边界优化
 */

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using RNOP.UIDS.Utils;
using RNOP.UIDS.Utils.Background;

using RNOP.UIDS.DAL.Share;

using RNOP.UIDS.BLL;
using RNOP.UIDS.CDMA.BLL.Theme;

using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;

using RNOP.UIDS.CDMA.DAL.BaseData;

using RNOP.UIDS.CustomObjects;



namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic

{
   /// <summary>
   /// Collects neighbour-parameter rows from each vendor's parameter table for the analysis end
   /// date, keeping only rows in which every field configured under "DogusPilotBorder" for that
   /// vendor equals 1. GetDogusPilotBorderCarrs is the entry point: it builds a fresh result table,
   /// puts the filter's sectors in a temp table when cells were chosen, runs one generated query
   /// per vendor, and always drops the temp table at the end. CreateQuerySql reads _resultTable,
   /// isFilterChoosed and _tmpTableName, so it depends on those steps running first. The optional
   /// BackgroundHelper supplies progress reports, pause and cancel; without it those calls do
   /// nothing.
   /// </summary>
   internal class DogusPilotBorderOptimize
    {

       private ObjFilter _objFilter;
       private AlysTime _analysisTime;

       /// <summary>
       /// Set by CreateTempTable, then read by CreateQuerySql to decide whether to join the temp
       /// table.
       /// </summary>
       private bool isFilterChoosed = false;

       /// <summary>
       /// Stays empty when no cells were chosen, yet the finally block still passes it to
       /// DeleteMiddleTempTable.
       /// </summary>
       private string _tmpTableName = string.Empty;
       private MDataTable _resultTable = null;

       private BackgroundHelper _helper = null;

       public DogusPilotBorderOptimize(ObjFilter filter, AlysTime analysisTime)
       {
           _analysisTime = analysisTime;
           _objFilter = filter;
       }

       public DogusPilotBorderOptimize(BackgroundHelper helper,ObjFilter filter, AlysTime analysisTime)
       {
           _analysisTime = analysisTime;
           _objFilter = filter;
           this._helper = helper;
       }


       /// <summary>
       /// Column order matters: CreateQuerySql selects a.&lt;column&gt; in this same order, and
       /// AddRow2ResultTable copies values by position, so any change here affects both.
       /// </summary>
       private MDataTable InitReturnDataTable()
       {
           MDataTable table = new MDataTable("BscBorder")
           {
               Columns = {
                   {"oid", typeof(string)},
                   {"related_sector", typeof(string)},
                   {"related_bts", typeof(string)},
                   {"related_bsc", typeof(string)},
                   {"related_msc", typeof(string)},
                   {"carr_freq", typeof(int)},
               }
           };
           return table;

       }

       public MDataTable GetDogusPilotBorderCarrs()
       {
           // A new table on every call keeps rows from piling up across calls.
           _resultTable = InitReturnDataTable();

           // Exceptions are logged and swallowed, so the caller gets whatever rows were added
           // before the failure, and any vendors after it are skipped.
           try
           {
               //建临时表放过滤条件中的Sector集合
               this.CreateTempTable();
               //再根据不同厂家查询符合条件的DOGUS导频异常边界优化小区
               uint[] vendors = this._objFilter.VendorID;
               foreach (uint vendor in vendors)
               {
                   // Converts uint to int through a string; a vendor id above Int32.MaxValue
                   // throws OverflowException, which lands in the catch below.
                   this.GetDogusPilotBorderCarrsOnVendor(Int32.Parse(vendor.ToString()));
               }
           }
           catch (Exception ex)
           {
               LogHandle.Error(ex);
           }
           finally
           {
               //删除临时表
               ReportProgress("删除临时表");
               RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.DeleteMiddleTempTable(_tmpTableName);
           }
           return _resultTable;
       }

       /// <summary>
       /// 通过查询条件中主对象Oid集合过滤多需的小区参数
       /// </summary>
       private void CreateTempTable()
       {
           //判断查询条件是否选择了小区
           this.isFilterChoosed = this._objFilter.CellOid != null && this._objFilter.CellOid.Length > 0;
           // With no cells chosen, no temp table is made and the query covers every sector in the
           // table.
           if (!isFilterChoosed)
           {
               return;
           }
           ReportProgress("查询过滤条件中的Sector集合");
           MDataTable table =
               RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSectors(_objFilter);

           ReportProgress("将查询条件中用到的Sector放进临时表");
           // The returned name is kept both for the join in CreateQuerySql and for the deletion in
           // the finally block.
           _tmpTableName = RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.SaveMiddleTempTable(table, new string[] { "oid" });
       }

       private string CreateQuerySql(int vendorId)
       {
           string paraTableName = this.GetParaTableName(vendorId);//邻区参数表名

           StringBuilder buf = new StringBuilder(200);
           buf.Append("select ");
           bool first = true;
           // Builds a comma list such as "a.oid,a.related_sector,…,a.carr_freq"; first switches to
           // false after the first column.
           foreach (DataColumn column in _resultTable.Columns)
           {
               if (!first)
               {
                   buf.Append(",");
               }
               else
               {
                   first = !first;
               }
               buf.Append("a.");
               buf.Append(column.ColumnName);
           }

           buf.Append(" from ");
           buf.Append(paraTableName);
           
           //如果选择了小区，则添加小区内连接查询
           if (isFilterChoosed)
           {
               buf.Append(" a," + _tmpTableName + " b ");
           }
           else
           {
               buf.Append(" a ");
           }

           // "1=1" lets every later condition begin with " and ", whichever ones apply.
           buf.Append(" where 1=1 ");
           
           //如果选择了小区，则添加小区查询条件
           if(isFilterChoosed)
           {
               buf.Append(" and a.related_sector=b.oid ");
           }

           if (_objFilter.CityID != null && _objFilter.CityID.Length > 0)
           {
               buf.Append(" and a.city_id=");
               // Only the first city id is used, even when several are given.
               buf.Append(_objFilter.CityID[0]);
           }

           buf.Append(" and a.time_stamp=");
           buf.Append(AdoNetHelper.Instance.GetDateExpression(_analysisTime.EndDate));
           
           // When nothing is configured, no extra conditions are added. Each configured field name
           // is appended without the "a." prefix.
           IList<CdlCfgAlysData> cfgList = CdlCfgAlysData.GetCdlCfgAlysDataList("DogusPilotBorder", vendorId, null, null, null, null);
           foreach (CdlCfgAlysData cfg in cfgList)
           {
               PlatParaAttrDef temp = PlatParaAttrDef.GetById(cfg.Alias);
               buf.Append(" and ");
               buf.Append(temp.FieldName);
               buf.Append(" =1 ");
           }
           return buf.ToString();
       }

       /// <summary>
       /// 获取邻区参数表名
       /// </summary>
       /// <param name="vendorId">厂家</param>
       /// <returns></returns>
       protected string GetParaTableName(int vendorId)
       {
           // A missing table name throws here, and that ends the whole run through the catch in
           // GetDogusPilotBorderCarrs.
           string tableName = PlatVendorTable.GetParaTableName(vendorId, null, "L00607", 0);
           
           //如果获取不到表名，则报异常
           if (string.IsNullOrEmpty(tableName))
           {
               throw new Exception("未能获取到邻区参数表名");
           }
           return tableName;
       }



       
       //把数据添加到返回的table里
       private void AddRow2ResultTable(System.Data.Common.DbDataReader dr)
       {
           DataRow returnRow = _resultTable.NewRow();

           int colCount = dr.FieldCount;
           for (int i = 0; i < colCount; i++)
           {
               // Copies by position, so the reader's columns must match _resultTable in count and
               // order, which CreateQuerySql provides.
               returnRow[i] = dr[i];
           }
           _resultTable.Rows.Add(returnRow);
           
       }

       /// <summary>
       /// 根据厂家查询DOGUS导频异常边界优化所需的小区
       /// </summary>
       /// <param name="vendorId">厂家</param>
       private void GetDogusPilotBorderCarrsOnVendor(int vendorId)
       {
           //根据查询条件生成具体的Sql
           ReportProgress("正在准备查询条件，请稍后");

           string quSql = this.CreateQuerySql(vendorId);

           //查询数据并添加到返回的DataTable里
           ReportProgress("开始查询数据");

           using (System.Data.Common.DbDataReader dr = AdoNetHelper.Instance.GetDataReader(quSql))
           {

           double i = 0;

           while (dr.Read())
           {
               i++;
               // Returning ends only this vendor's read and disposes the reader; the caller still
               // moves on to the next vendor, which stops at its first row for the same reason.
               if (ProbeCancelWork()) return; //如果设置了取消操作，则不继续执行
               if (ProbePauseWork()) return; //如果设置了暂停操作，则不继续执行  

               AddRow2ResultTable(dr);

               // Reports after every 100th row, for example at 100 and at 200, not after the last
               // partial batch.
               if (_helper != null && i % 100 == 0)
               {
                   ReportProgress("正在查询邻区数据，己经完成" + i.ToString());
               }
           }
           }
       }

       protected void ReportProgress(string message)
       {
           if (_helper != null)
               _helper.ReportWorkProgress(message);
       }
       /// <summary> 
       /// 检查工作是否被暂时挂起
       /// 若没有暂时挂起返回false
       /// 若暂时挂起则返回值等于检查挂起的过程中是否发生取消命令，若发生则返回值真
       ///         
       /// this._helper.ReportWorkProgress, 可以汇报执行进度
       /// </summary>
       protected bool ProbePauseWork()
       {
           // Blocks the reading thread, checking every 100 ms, until the pause ends; it returns
           // true only when a cancel request arrives during the pause.
           while (_helper != null && _helper.Paused)
           {
               if (_helper.WorkerSupportsCancellation && _helper.CancellationPending)
               {
                   this._helper.Cancel = true;
                   return true;
               }
               System.Threading.Thread.Sleep(100);
           }
           return false;
       }
       /// <summary>
       /// 如果设置了取消操作，则返回true
       /// 否则返回false
       /// </summary>
       /// <returns></returns>
       protected bool ProbeCancelWork()
       {
           // Setting Cancel tells the helper that the work stopped on request.
           if (_helper != null && _helper.WorkerSupportsCancellation && _helper.CancellationPending)
           {
               this._helper.Cancel = true;
               return true;
           }
           return false;
       }


    }
}
