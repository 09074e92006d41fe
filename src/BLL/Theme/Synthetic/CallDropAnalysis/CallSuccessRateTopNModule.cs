/*
 * Runs the "CallSetupTopN" synthetic analysis step. It reads its four thresholds from the module
 * configuration, runs CallSuccessRateTopN over the context's object filter and time, and wraps the
 * rows in a DataSetResultUnit. If rows come back, it also describes the columns for display. It
 * then replaces the context's cell filter with the returned cells, so later readers of
 * Context.ObjectFilter see only these cells. If no rows come back, it returns an empty result with
 * code 2.
 */
using System;
using System.Data;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;
using System.Drawing;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
   [ServiceImplementation(new Type[] { typeof(RNOP.UIDS.Share.BLL.SyntheticAnalysis.IModule) }, Name = "CallSetupTopN")]
    public class CallSuccessRateTopNModule: AbstractModule<AnalysisContext>
    {
      #region 模块的基本元数据
      /// <summary>
      /// 该模块的标识
      /// </summary>
      public const string ModuleKey = "CallSetupTopN";

      /// <summary>
      /// 该模块的名称
      /// </summary>
      public const string DisplayName = "呼叫成功率TOPN分析";

      /// <summary>
      /// 该模块的分组名称
      /// </summary>
      public const string GroupName = "新掉话分析";

      /// <summary>
      /// 该模块的描述
      /// </summary>
      public const string Description = "呼叫成功率TOPN分析";

      /// <summary>
      /// 该模块的图标
      /// </summary>
      public const System.Drawing.Image Icon = null;

      /// <summary>
      /// 该模块对应的结果分类标识
      /// </summary>
      public static string[] ResultCategories = new string[] { "存在低呼叫成功率小区", "不存在低呼叫成功率小区" };

      /// <summary>
      /// 模块对应的元信息
      /// </summary>
      public static RNOP.UIDS.Share.BLL.SyntheticAnalysis.ModuleInfo moduleInfo = new RNOP.UIDS.Share.BLL.SyntheticAnalysis.ModuleInfo(
          ModuleKey, DisplayName, GroupName, Description,Icon,
          Synthetic.CallDropAnalysis.CallSuccessRateTopNModule.ResultCategories, new Color[] { Color.Gray, Color.Gray },
          ModuleVisualStyles.Picture, new byte[] { 1, 1, 1, 1 }, Color.White, Color.LightSteelBlue, Color.Black);
      #endregion
      public CallSuccessRateTopNModule(RNOP.UIDS.Share.BLL.SyntheticAnalysis.IResultsCollection results)
          : base(moduleInfo, results)
      {
      }

      public override RNOP.UIDS.Share.BLL.SyntheticAnalysis.ResultUnit DoExecute()
      {
          RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis.CallSuccessRateTopNParms parm = new UIDS.CDMA.BLL.Theme.CallDropAnalysis.CallSuccessRateTopNParms();
          // Each value is read through ToString() and Parse. A missing key or text that cannot be
          // parsed makes DoExecute throw. The keys must match those declared in
          // CallSuccessRateConfig.
          parm.TrafficTreashold = float.Parse(Config.Get("TrafficTreashold").ToString());//业务信道话务量阈值（不含切）
          parm.CallSetupRateTreashold = float.Parse(Config.Get("CallSetupRateTreashold").ToString());//呼叫建立成功率阈值
          parm.CallAttemptTimesTreashold = float.Parse(Config.Get("CallAttemptTimesTreashold").ToString());//呼叫尝试次数阈值
          parm.TopN = int.Parse(Config.Get("TopN").ToString());//取前多少个值
          UIDS.CDMA.BLL.Theme.CallDropAnalysis.CallSuccessRateTopN call = new UIDS.CDMA.BLL.Theme.CallDropAnalysis.CallSuccessRateTopN(this.Context.ObjectFilter, this.Context.AnalysisTime, parm);
          // The listener is passed on so that progress from the inner analysis reaches the
          // module's listener.
          call.JobProgressListener = this.JobProgressListener;
          MDataTable dt = call.DoAnalysis();
          dt.TableName = "呼叫成功率TOPN分析";
          DataSetResultUnit result;
          // Result code 1 is used when rows exist, and code 2 when the table is empty.
          if (dt.Rows.Count > 0)
          {
              Dictionary<string, IList<RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor>> columnDict
                  = new Dictionary<string, IList<ColumnDescriptor>>(1);
              columnDict.Add(dt.TableName, new List<ColumnDescriptor>(dt.Columns.Count));
              //CellOID 
              columnDict[dt.TableName].Add(new ColumnDescriptor("oid", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor.ColumnValueCategories.ObjectOidLink, "SECTOR"));
              columnDict[dt.TableName].Add(new ColumnDescriptor("related_bts", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor.ColumnValueCategories.ObjectOidLink, "BTS"));
              columnDict[dt.TableName].Add(new ColumnDescriptor("related_bsc", RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor.ColumnValueCategories.ObjectOidLink, "BSC"));

              //其它指标值
              for (int i = 5; i < dt.Columns.Count; i++)
              {
                  columnDict[dt.TableName].Add(new ColumnDescriptor(dt.Columns[i].ColumnName, RNOP.UIDS.Share.BLL.SyntheticAnalysis.ColumnDescriptor.ColumnValueCategories.Normal));
              }
              result = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet(),null, columnDict);
              result.Content.Tables.Add(dt);
              // This overwrites the shared filter. The oid is taken from column 0 of each row, so
              // the table's first column must be the sector oid.
              Context.ObjectFilter.CellOid = new string[dt.Rows.Count];
              int j = 0;
              foreach (DataRow dr in dt.Rows)
              {
                  Context.ObjectFilter.CellOid[j++] = dr[0].ToString();
              }
              result.ResultDescription = "存在低呼叫成功率的小区明细：";
          }
          else
          {
              result = new DataSetResultUnit(moduleInfo, 2, new System.Data.DataSet());
          }

          return result;

      }
    }
}
