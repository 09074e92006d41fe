/*
 * Declares the report-layout settings for large result tables. There are two properties: a row
 * limit, MaxRows, which defaults to 100, and VisibleOption, a choice among three display
 * strategies with 显示部分 as the default.
 */
using System.Collections.Generic;
using System.Collections;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementation(typeof(IModuleConfig), Name = "TableInReportConfig")]
    public class TableInReportConfig:AbstractConfig,IModuleConfig
    {
        /// <summary>
        /// Key and Desc are static, so they are initialized before this constructor passes them to
        /// the base.
        /// </summary>
        public TableInReportConfig():base(Key,Desc){}

        private static string Desc = "有些分析模块会产生较多的数据，如果这些数据都生成在报告中，不仅影响了报告的美观性，而且也影响平台的运行效率。所以本设置界面用来设置对大结果数据在报表中的呈现策略。";

        public static string Key = "TableInReportConfig";

        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> ret = new List<ConfigProperty>();

            // Rows beyond this threshold are governed by the VisibleOption strategy defined next.
            ConfigProperty prop = new ConfigProperty("MaxRows", "最多表格显示行数", "表格数据超过当前设置的门限值，报表中不再显示该表格数据。", ConfigPropertyTypes.Argument, false, 100);
            ret.Add(prop);

            // The description text explains each of the three values in the same order as the
            // value list that follows.
            prop = new ConfigProperty("VisibleOption", "表格过多数据显示策略",
                                                       "显示部分：超过门限值的数据不显示。\r\n" +
                                                       "全部显示：显示所有数据\r\n" +
                                                       "全部不显示：如果表格数据行数超过了门限值，那就不显示任何行。"
                                                       , ConfigPropertyTypes.ValueCollection, false, new string[] { "显示部分", "全部显示", "全部不显示" }, "显示部分");
            ret.Add(prop);

            return ret;
        }
    }
}
