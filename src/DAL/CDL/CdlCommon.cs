/*
 * Provides helpers for CDL data. Query builds a plain SELECT over the table that CdlVendorFields
 * resolves for a vendor and version, and fills an MDataTable named DTCFCQuery. The other two
 * methods map the same twelve English column names to field IDs, either one name at a time or by
 * rewriting a whole condition string. The class holds no state.
 */
using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.BLL.BaseData;
using System.Diagnostics;

namespace RNOP.UIDS.CDMA.DAL.CDL
{
    public class CdlCommon
    {

        public MDataTable Query(int vendorId, int versionId, string[] columns, string condition)
        {
            CdlVendorFields cdlVendorFields = CdlVendorFields.GetInstance(vendorId, versionId);

            string tableName = cdlVendorFields.TableName;
            // 拼接SQL
            string sql = "SELECT ";
            // Joins the columns with commas, with none after the last. For columns a and b, table
            // T and condition x=1, the text becomes SELECT a,b, then a line break, FROM T, a line
            // break, and WHERE x=1.
            for (int index = 0; index < columns.Length; index++)
            {
                sql += columns[index];

                if (index < columns.Length - 1)
                    sql += ",";
            }

            // The condition is appended verbatim, so it must already be valid SQL against the
            // resolved table's column names.
            sql += "\nFROM " + tableName + "\nWHERE " + condition;

            // The Debug.WriteLine calls here and for the elapsed time only produce output in
            // builds with DEBUG defined; the stopwatch runs in every build.
            Debug.WriteLine(sql);

            MDataTable result = new MDataTable("DTCFCQuery");

            Stopwatch sw = Stopwatch.StartNew();

            AdoNetHelper.Instance.Fill(sql, result);

            Debug.WriteLine(@"SQL Elapsed Time:" + sw.Elapsed);
            return result;
        }

        /// <summary>
        /// 根据CDL字段英文名获得字段ID
        /// </summary>
        /// <param name="en_name"></param>
        /// <returns></returns>
        public string GetCdlIdByEnName(string en_name)
        {
            string sId = "";
            // Names are matched exactly and case-sensitively. A name not listed leaves sId at its
            // initial value, which is what gets returned.
            switch (en_name)
            {
                case "time_stamp":
                    sId = "ML0470000100001";
                    break;
                case "s_hour":
                    sId = "ML0470000100002";
                    break;
                case "s_5min":
                    sId = "ML0470000100003";
                    break;
                case "omc_oid":
                    sId = "ML0470000100008";
                    break;
                case "call_start_time":
                    sId = "ML0470000100010";
                    break;
                case "call_len":
                    sId = "ML0470000100011";
                    break;
                case "init_bsc_oid":
                    sId = "ML0470000100012";
                    break;
                case "init_site_oid":
                    sId = "ML0470000100013";
                    break;
                case "service_type":
                    sId = "ML0470000100039";
                    break;
                case "init_carr_freq":
                    sId = "ML0470000100019";
                    break;
                case "generate_type":
                    sId = "ML0470000100038";
                    break;
                case "cfc":
                    sId = "ML0470000100029";
                    break;
            }

            return sId;
        }
        /// <summary>
        /// 将SQL中条件字段转换为新的CDL格式
        /// </summary>
        /// <param name="strOldCondition"></param>
        /// <returns></returns>
        public string ConditionConvert(string strOldCondition)
        {
            // Replace works on plain substrings, so every occurrence is rewritten wherever it
            // appears, in the order shown. None of the inserted IDs contains a later name, so no
            // ID is rewritten again. The pairs match GetCdlIdByEnName one for one.
            string strNewCondition = strOldCondition.Replace("time_stamp", "ML0470000100001")
                                                    .Replace("s_hour", "ML0470000100002")
                                                    .Replace("s_5min", "ML0470000100003")
                                                    .Replace("omc_oid", "ML0470000100008")
                                                    .Replace("call_start_time", "ML0470000100010")
                                                    .Replace("call_len", "ML0470000100011")
                                                    .Replace("init_bsc_oid", "ML0470000100012")
                                                    .Replace("init_site_oid", "ML0470000100013")
                                                    .Replace("service_type", "ML0470000100039")
                                                    .Replace("init_carr_freq", "ML0470000100019")
                                                    .Replace("generate_type", "ML0470000100038")
                                                    .Replace("cfc", "ML0470000100029");
            return strNewCondition;
        }
    }
}
