/*
 * Module registered under ModuleKey that finds sectors on a BSC border and narrows the shared
 * analysis filter to them. DoExecute runs BscBorderOptimize with the context's filter and time and
 * places the returned table in the result. It then rewrites ObjectFilter.CellOid from the table's
 * related_sector column.
 */
using System;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    /// <summary>
    /// BSC边界小区查找。
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class BscBorderOptimizeModule :AbstractModule<AnalysisContext>
    {
        /// <summary>
        /// 本模块的惟一键值。
        /// </summary>
        public const string ModuleKey = "BscBorderOptimize";
        /// <summary>
        /// 本模块在界面中显示的名称。
        /// </summary>
        public const string DisplayName = "BSC边界查找";
        /// <summary>
        /// 本模块在界面中所处的组名称。
        /// </summary>
        public const string GroupName = "边界优化";
        /// <summary>
        /// 本模块在界面中的描述文字。
        /// </summary>
        public const string Description = "BSC边界问题主要是由邻区漏配，配置不当，或者导频污染导致切换频繁掉话，接入失败所致";

        /// <summary>
        /// 本模块在界面中的图标资源。
        /// </summary>
        public const Image Icon = null;

        /// <summary>
        /// 本模块输出的分类列表。
        /// </summary>
        public static string[] ResultCategories = new string[]
      {
        "存在BSC边界"
      };

        /// <summary>
        /// Bundles the key, names, description and result categories with display settings for the
        /// base constructor.
        /// </summary>
        public static ModuleInfo moduleInfo = new ModuleInfo(
           ModuleKey, DisplayName, GroupName, Description, null,
           ResultCategories,
           new Color[] { Color.Gray, Color.Gray },
           ModuleVisualStyles.Annular, new Byte[] { 0x01, 0x01, 0x01, 0x01 },
           Color.White, Color.LightSteelBlue, Color.Black);

        public BscBorderOptimizeModule(IResultsCollection  results) : base(moduleInfo, results)
        { 
            
        }

        public override ResultUnit DoExecute()
        {
            BscBorderOptimize borderOptimize = new BscBorderOptimize(Context.ObjectFilter, Context.AnalysisTime);
            // Shares this module's progress listener, so the border search reports through it.
            borderOptimize.JobProgressListener = JobProgressListener;
            // The result type stays 1 whether or not border sectors are found; only the
            // description tells the two cases apart.
            var resultUnit = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet());
            //边界小区
            var mdtBorderSectors = borderOptimize.GetBscBorderCarrs();
            //存储到结果中
            if (mdtBorderSectors != null && mdtBorderSectors.Rows.Count > 0)
            {
                // The dataset starts empty, so the border table becomes Tables[0], which the loop
                // below reads.
                resultUnit.Content.Tables.Add(mdtBorderSectors);
                mdtBorderSectors.TableName =DisplayName;
            }

            if (mdtBorderSectors != null && mdtBorderSectors.Rows.Count > 0)
            {

                string[] sectors = new string[resultUnit.Content.Tables[0].Rows.Count];
                int index = 0;
                foreach (System.Data.DataRow dr in resultUnit.Content.Tables[0].Rows)
                {
                    // The table must have a related_sector column; e.g. three rows with sectors
                    // 11, 12 and 13 give CellOid {"11","12","13"}.
                    sectors[index++] = dr["related_sector"].ToString();
                }
                // Overwrites the filter held by the context, so code that uses the same context
                // afterwards sees only the border sectors.
                Context.ObjectFilter.CellOid = sectors;
                resultUnit.ResultDescription = "存在BSC边界小区";
            }
            else
            {
                resultUnit.ResultDescription = "不存在BSC边界小区";
                // With no border sector, CellOid is cleared to null rather than left as it was.
                Context.ObjectFilter.CellOid = null;
            }

            return resultUnit;
        }
    }
}
