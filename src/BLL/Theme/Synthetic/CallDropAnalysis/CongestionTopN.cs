/*
 * Runs the congestion top-N analysis as a pluggable analysis module and turns its table into a
 * module result. DoExecute reads three thresholds from Config and hands them, with the context's
 * object filter and analysis time, to CongestionTopN. A non-empty table gives result category 1,
 * with column descriptors, and the context filter's CellOid is replaced by the first-column values
 * of the returned rows. An empty table gives category 2 with an empty DataSet. Because CellOid is
 * written on the shared context, running this module changes the filter seen by whatever reads
 * that context afterwards.
 */
using System.Collections.Generic;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework.Attributes;
using RNOP.UIDS.BLL;
using RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL.BaseData;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.CallDropAnalysis
{
    /// <summary>
    /// 拥塞topN分析
    /// 结果集ResultCategory定义为1-存在高拥塞小区，2-不存在高拥塞小区
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name =ModuleKey)]
    public class CongestionTopNModule : AbstractModule<AnalysisContext>
    {
        public const string ModuleKey = "CongestionTopN";
        public const string DisplayName = "拥塞TOPN分析";
        public const string GroupName = "新掉话分析";
        public const string Description = "拥塞TOPN分析";
        public const System.Drawing.Image Icon = null;

        /// <summary>
        /// 存在高拥塞小区和不存在高拥塞小区的结果
        /// </summary>
        public static string[] ResultCategories = new string[] { "存在高拥塞小区", "不存在高拥塞小区" };

        /// <summary>
        /// 当前模块的信息
        /// </summary>
        public static ModuleInfo moduleInfo =new ModuleInfo( ModuleKey, DisplayName, GroupName, Description, null, ResultCategories,
            new System.Drawing.Color[] { System.Drawing.Color.Gray, System.Drawing.Color.Gray }, ModuleVisualStyles.Rectangle,
            new byte[] { 1, 1, 1, 1 }, System.Drawing.Color.White, System.Drawing.Color.LightSteelBlue, System.Drawing.Color.Black);

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="results"></param>
        public CongestionTopNModule(IResultsCollection results):base(moduleInfo,results)
        {
        }

        /// <summary>
        /// 拥塞topN计算
        /// </summary>
        /// <returns></returns>
        public override ResultUnit DoExecute()
        {
            CongestionTopNParms parms = new CongestionTopNParms();
            // float.Parse throws on text that is not a number, so a bad Config value stops the
            // module before any analysis runs.
            parms.CongestionRateTreashold = float.Parse(Config.Get("CongestionRateTreashold").ToString());
            parms.CongestionTimesTreashold = float.Parse(Config.Get("CongestionTimesTreashold").ToString());
            // TopN has no typed property on the parameter object, so it goes into the generic
            // ParmsStore dictionary under the key "TopN".
            parms.ParmsStore["TopN"] = float.Parse(Config.Get("TopN").ToString());

            CongestionTopN cg = new CongestionTopN(Context.ObjectFilter, Context.AnalysisTime, parms);
            cg.JobProgressListener = JobProgressListener;
            MDataTable dt = cg.DoAnalysis();
            dt.TableName = "拥塞TOPN分析";
            DataSetResultUnit result;

            if (dt != null && dt.Rows.Count > 0)
            {
                // The descriptor dictionary is keyed by the same name given to dt.TableName, which
                // is how each descriptor list is tied to its table.
                Dictionary<string, IList<ColumnDescriptor>> columnssDict = new Dictionary<string,IList<ColumnDescriptor>>(1);
                columnssDict.Add("拥塞TOPN分析", new List<ColumnDescriptor>(5));

                // The first three descriptors mark the identity columns and name the object type
                // each one refers to: sector, BTS and BSC.
                columnssDict["拥塞TOPN分析"].Add(
                    new ColumnDescriptor("oid", ColumnDescriptor.ColumnValueCategories.Identity, "SECTOR"));
                columnssDict["拥塞TOPN分析"].Add(
                    new ColumnDescriptor("related_bts", ColumnDescriptor.ColumnValueCategories.Identity, "BTS"));
                columnssDict["拥塞TOPN分析"].Add(
                    new ColumnDescriptor("related_bsc", ColumnDescriptor.ColumnValueCategories.Identity, "BSC"));

                // Columns from index 4 onward are marked Important, so with 7 columns indexes 4, 5
                // and 6 get descriptors and index 3 gets none.
                for (int i = 4; i < dt.Columns.Count; i++)
                {
                    columnssDict["拥塞TOPN分析"].Add(
                        new ColumnDescriptor(dt.Columns[i].ColumnName, ColumnDescriptor.ColumnValueCategories.Important));
                }

                // Category 1 is the first entry of ResultCategories, the case where
                // high-congestion cells exist.
                result = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet(),null, columnssDict);
                result.Content.Tables.Add(dt);

                // The array is sized to the row count and filled in row order from column 0, so
                // each entry lines up with its row index.
                Context.ObjectFilter.CellOid = new string[dt.Rows.Count];
                int i2 = 0;
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    Context.ObjectFilter.CellOid[i2++] = r[0].ToString();
                }

                result.ResultDescription = "存在高拥塞小区的小区明细：";
            }

            else
            {
                // Category 2 is the second entry of ResultCategories and carries no table and no
                // descriptors.
                result = new DataSetResultUnit(moduleInfo, 2, new System.Data.DataSet());
            }

            return result;
        }
    }
}
