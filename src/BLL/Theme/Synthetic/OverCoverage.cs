/*
 * Runs the over-coverage analysis as a pluggable analysis module. DoExecute parses
 * OverCoverThreshold from Config and passes it to OverCoverAnalysis together with the context's
 * filter, carrier frequency and analysis time. A non-empty dictionary of results gives a key/value
 * result of category 1, holding a copy of every pair. An empty dictionary gives category 2 with no
 * content.
 */
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.OverCover;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.BLL;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
    /// <summary>
    /// 过覆盖分析模块
    /// </summary>
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    internal class OverCoverageModule : AbstractModule<AnalysisContext>
    {
        public const string Discription = "";
        public const string DisplayName = "过覆盖分析";
        public const string GroupName = "覆盖分析";
        public const string ModuleKey = "OverCoverage";

        /// <summary>
        /// 存在过覆盖小区-1,不存在过覆盖小区-2
        /// </summary>
        public static string[] ResultCategories = new string[] { "存在过覆盖小区", "不存在过覆盖小区" };

        public static ModuleInfo ModuleInfo = new ModuleInfo(ModuleKey, DisplayName, GroupName, Discription, null, ResultCategories);


        public OverCoverageModule(IResultsCollection results)
            : base(ModuleInfo, results)
        {

        }

        /// <summary>
        /// 过覆盖分析结果
        /// </summary>
        /// <returns></returns>
        public override ResultUnit DoExecute()
        {
            //过覆盖阈值
            float thresholdValue = float.Parse(Config.Get("OverCoverThreshold").ToString());

            //获取过覆盖载频信息
            OverCoverAnalysis overCoverage = new OverCoverAnalysis();
            overCoverage.JobProgressListener = JobProgressListener;
            // The returned dictionary maps a string key to a double value, and each pair is copied
            // into the result unchanged.
            Dictionary<string, double> resultDictionary = overCoverage.DoAnalysis(Context.ObjectFilter, Context.CarrFreq, Context.AnalysisTime, thresholdValue);
            KeyValueResultUnit result;
            if (resultDictionary.Count > 0)
            {
                result = new KeyValueResultUnit(ModuleInfo, 1);
                foreach (KeyValuePair<string, double> pair in resultDictionary)
                {
                    result.Content.Add(pair.Key, pair.Value);
                }
                return result;
            }
            else
            {
                // An empty analysis result leaves the key/value content empty.
                result = new KeyValueResultUnit(ModuleInfo, 2);
                return result;
            }
        }


    }
}
