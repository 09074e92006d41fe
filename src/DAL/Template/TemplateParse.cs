/*
 * Turns template definitions into SQL fragments and data. RegionParse builds a where clause from
 * the region's vendor, city, district and network-element choices, using the column names from the
 * analysis model, and hands it to the data class that matches the model's element table.
 * ExpressionParse and ResultParse build a condition string and a select list for performance
 * counters. Both place "{0}" right after each counter's table name, so the caller must fill it
 * with string.Format before the text is valid SQL.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.BLL.Share;
using RNOP.UIDS.CDMA.DAL.BaseData;

using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.Utils.Logger;
using log4net;


namespace RNOP.UIDS.CDMA.DAL.Template
{
    /// <summary>
    /// 数据解析类
    /// </summary>
    public class TemplateParse
    {
      
        /// <summary>
        /// Used only to record an unsupported element table in RegionParse.
        /// </summary>
        private static readonly ILog logger = Logger.GetLogger(typeof(TemplateParse));
        /// <summary>
        /// 地理维解析
        /// </summary>
        /// <param name="region"></param>
        /// <param name="analyseModle"></param>
        /// <returns></returns>
        public static MDataTable RegionParse(RNOP.UIDS.CDMA.Model.Template.Region region, AnalysisModle analyseModle)
        {
            string sql = "";
            // Each dimension is added only when the region has values and the model names a column
            // for it. Every clause ends in " and " so the next one can be appended, and vendors,
            // cities and districts are joined unquoted.
            if (region.vendors.Count > 0&&!string.IsNullOrEmpty(analyseModle.NeareaFieldlist.vendor))
            {
                sql += analyseModle.NeareaFieldlist.vendor + " in (" + BasicOperatorHelper.ArrayToSplitedString(region.vendors, ",") + ") and ";
            }

            if ( region.cities.Count > 0 && !string.IsNullOrEmpty(analyseModle.NeareaFieldlist.city))
            {
                sql += analyseModle.NeareaFieldlist.city + " in (" + BasicOperatorHelper.ArrayToSplitedString(region.cities, ",") + ") and ";
            }

            if (region.districtList.Count > 0 && !string.IsNullOrEmpty(analyseModle.NeareaFieldlist.district))
            {
                sql += analyseModle.NeareaFieldlist.district + " in (" + BasicOperatorHelper.ArrayToSplitedString(region.districtList, ",") + ") and ";
            }
            // Working on a copy means the stripping and escaping below leave region.netElements
            // untouched; the cfg_district branch still reads the raw values.
            List<string> netElementList = new List<string>(region.netElements.ToArray());

            if (netElementList.Count > 0)
            {
                for (int i = 0; i < netElementList.Count; i++)
                {
                    string temp = netElementList[i];
                    // An element written as "x@y" becomes "y"; a value with no '@' or with more
                    // than one is kept whole.
                    if (temp.Split('@').Length == 2)
                    {
                        netElementList[i] = temp.Split('@')[1];
                    }
                    netElementList[i] = netElementList[i].Replace("'", "''");
                }
               
                // The level is matched case-insensitively, and each group of names and codes maps
                // to one id column of the model. An unknown level or an empty column name adds no
                // element filter.
                switch (region.currentLevel.ToUpper())
                {
                    case "CELL":
                    case "SECTOR":
                    case "L00004":
                    case "L00604":
                        {
                            if (!string.IsNullOrEmpty(analyseModle.NeareaFieldlist.cellID))
                            {
                                sql += analyseModle.NeareaFieldlist.cellID + " in ('" + BasicOperatorHelper.ArrayToSplitedString(netElementList, "','") + "') and ";
                            }
                        } break;
                    case "BTS":
                    case "L00003":
                    case "L00603":
                        {
                            if (!string.IsNullOrEmpty(analyseModle.NeareaFieldlist.btsID))
                            {
                                sql += analyseModle.NeareaFieldlist.btsID + " in ('" + BasicOperatorHelper.ArrayToSplitedString(netElementList, "','") + "') and ";
                            }
                        } break;
                    case "BSC":
                    case "L00002":
                    case "L00602":
                        {
                            if (!string.IsNullOrEmpty(analyseModle.NeareaFieldlist.bscID))
                            {
                                sql += analyseModle.NeareaFieldlist.bscID + " in ('" + BasicOperatorHelper.ArrayToSplitedString(netElementList, "','") + "') and ";
                            }
                        } break;
                    case "MSC":
                    case "L00001":
                    case "L00601":
                        {
                            if (!string.IsNullOrEmpty(analyseModle.NeareaFieldlist.mscID))
                            {
                                sql += analyseModle.NeareaFieldlist.mscID + " in ('" + BasicOperatorHelper.ArrayToSplitedString(netElementList, "','") + "') and ";
                            }
                        } break;
                    case "CARR":
                    case"L00605":
                        {
                            if (!string.IsNullOrEmpty(analyseModle.NeareaFieldlist.carrId))
                            {
                                sql += analyseModle.NeareaFieldlist.carrId + " in ('" + BasicOperatorHelper.ArrayToSplitedString(netElementList, "','") + "') and ";
                            }
                        } break;
                }
            }

            // Drops the last "and " (4 characters); with no clauses sql stays empty and is passed
            // on as it is.
            if (sql.EndsWith("and "))
                    sql = sql.Substring(0, sql.Length - 4);
            // Example: vendors {1,2} and level "bts" with elements "a@10","b@11" give "vendor_col
            // in (1,2) and bts_col in ('10','11')" for ne_bts_c, with the real column names taken
            // from the model.
            switch (analyseModle.ElementTtablename.ToLower().Trim())
            {
                case "ne_bts_c":
                    return BtsData.GetBTSList(sql);
                case "ne_bsc_c":
                    return BscData.FindBsces(sql);
                case "ne_sector_c":
                    return SectorData.GetSectorList(sql);
                case "ne_msc_c":
                    return MscData.FindMsces(sql);
                case "cfg_city":
                    {
                        MDataTable mdt = new MDataTable();
                        mdt.Columns.Add("oid", typeof(int));
                        mdt.Columns.Add("lc_name", typeof(string));

                        foreach (string cityOid in region.cities)
                        {
                            // The city id "0" gets the fixed label "全网" instead of a lookup.
                            if (cityOid == "0")
                            {
                                mdt.Rows.Add(cityOid, "全网");
                                continue;
                            }
                            mdt.Rows.Add(cityOid, RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(cityOid).CityName);
                        }
                        return mdt;
                    }
                case "cfg_district":
                    {
                        MDataTable mdt = new MDataTable();
                        mdt.Columns.Add("oid", typeof(int));
                        mdt.Columns.Add("lc_name", typeof(string));

                        foreach (string districtOid in region.netElements)
                        {
                            mdt.Rows.Add(districtOid, RNOP.UIDS.DAL.Share.BaseData.CityData.GetDistrict(districtOid).DistrictName);
                        }

                        return mdt;
                    }
                case "ne_carr_c":
                    return CarrData.GetCarrList(sql);
                default:
                    {
                        // Unsupported tables are logged and yield null, so callers must check the
                        // result.
                        logger.Info("[RegionParse]配置了不支持的配置表" + analyseModle.ElementTtablename);
                        return null;
                    }
            }
        }

        /// <summary>
        /// 表达式解析
        /// </summary>
        /// <param name="perfExpression"></param>
        /// <returns></returns>
        public static string ExpressionParse(PerfExpression perfExpression)
        {
            // sql collects the text; temp holds the last connector appended so it can be cut from
            // the end.
            string sql = "";
            string temp="";
            if (perfExpression != null)
            {
                if (perfExpression.expressionStruct != null)
                {
                    foreach (ExpressionStruct es in perfExpression.expressionStruct)
                    {
                        if (es.perfES != null)
                            if (es.perfES.Length > 0)
                            {
                                // Each expression group becomes one parenthesised run of counter
                                // conditions.
                                sql += "(";
                                foreach (PerfExpStruct pes in es.perfES)
                                {
                                    PlatPmCounterDef counter = PlatPmCounterDef.GetById(pes.field);
                                    // Counters unknown to PlatPmCounterDef are skipped, so a group
                                    // can end with the connector of an earlier counter.
                                    if (counter == null) continue;

                                    // Operator, value and connector are concatenated without
                                    // spaces, so any spacing must come with those values. Example:
                                    // table "T", field "F", ">", "5", " and " give " T{0}.F>5 and
                                    // ".
                                    sql += " " + counter.TableName + "{0}." + counter.FieldName + pes.operatorString + pes.operatorValue + pes.nextLogic;
                                    temp = pes.nextLogic;
                                }
                                // Removes the connector after the group's last condition so the
                                // parenthesis closes cleanly.
                                if (temp != null && sql.EndsWith(temp))
                                    sql = sql.Substring(0, sql.Length - temp.Length);
                                sql += ") " + es.nextLogic;
                            }
                        // temp is set even for empty groups, so the check after the loop removes
                        // the connector of the last group.
                        temp = es.nextLogic;
                    }
                }
                // Continuing the example with group connector " or ": "( T{0}.F>5)  or " becomes
                // "( T{0}.F>5) ".
                if (temp != null && sql.EndsWith(temp))
                    sql = sql.Substring(0, sql.Length - temp.Length);
            }
            return sql;
        }

        /// <summary>
        /// 结果字段解析
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static string ResultParse(Result result)
        {
            // A null result, no display fields or no resolvable counter all yield an empty string.
            if (result != null)
            {
                string sql = "";
                if (result.displayFields != null)
                {
                    foreach (string f in result.displayFields)
                    {
                        // GetField returns each column with a trailing comma, which is cut once
                        // after the loop.
                        sql += GetField(f);
                    }
                }
                if (sql.EndsWith(","))
                    return sql.Substring(0, sql.Length - 1);
            }
            return "";
        }

        private static string GetField(string field)
        {
            // Only the part before the first '|' is used as the counter id; a field without '|' is
            // used whole.
            string[] dbField = field.Split('|');

            PlatPmCounterDef platPmCounterDef = PlatPmCounterDef.GetById(dbField[0]);
            if (platPmCounterDef != null)
            {
                // Example: id "C1" in table "T", field "F" gives "round(T{0}.F,2) C1,", with the
                // id serving as the column alias.
                return "round(" + platPmCounterDef.TableName + "{0}." + platPmCounterDef.FieldName + ",2) " + dbField[0] + ",";
            }
            return "";
        }

    }
}
