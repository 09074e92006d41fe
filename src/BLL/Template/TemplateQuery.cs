/*
 * Loads analysis templates from the template tables and resolves each template's area, expression
 * and result sub-templates. It also evaluates colour rules for grid cells and wraps the data
 * layer's KPI, TopN and VIP queries. It builds network-element group trees and MSC/BSC pairs as
 * well. Instance members work on one template record. The three sub-template fields act as
 * per-instance caches that the Current* properties fill on first read. GetCellColor reads the
 * result cache directly, so CurrentResult must be read or assigned before it. The static helpers
 * share no instance state and only pass parameters to TemplateDataQuery, DataAnlysis or the
 * persistence manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.Template;
using RNOP.UIDS.CDMA.Model.Template;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Persistence;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Model.GSM;
using RNOP.UIDS.Model.Share.PlatTables;
using RNOP.UIDS.Share.BLL.BaseData;
using Region = RNOP.UIDS.CDMA.Model.Template.Region;
using RNOP.UIDS.Utils.Logger;
using log4net;

namespace RNOP.UIDS.CDMA.BLL.Template
{
    /// <summary>
    /// One template record plus the query operations around it. Identity and settings such as
    /// TemplateID, NeAreaTemplateID, GuideTemplateID and ResultTemplateID come from the base class;
    /// this class adds lazy sub-template loading and static data helpers.
    /// </summary>
    [ServiceImplementation]
    public class TemplateQuery : TemplateObject, ITemplateQuery
    {
        /// <summary>
        /// Static counter shared by all callers; GetNeGroupData adds one to it on each call. The
        /// loop variable in GetTemplateStatData has the same name and hides it inside that loop.
        /// </summary>
        static int i = 0;
        private static readonly ILog logger = Logger.GetLogger(typeof(TemplateQuery));
        /// <summary>
        /// Cache behind CurrentArea. It stays null until the getter loads it or the setter assigns
        /// it.
        /// </summary>
        private IAreaObject currentAreaObject;
        /// <summary>
        /// Cache behind CurrentResult. GetCellColor reads this field directly rather than the
        /// property, so it sees only what has already been loaded or assigned.
        /// </summary>
        private IResultObject currentResult;
        /// <summary>
        /// Cache behind CurrentExpression, filled the first time the getter runs with a usable
        /// GuideTemplateID.
        /// </summary>
        private IExpressions expression;
        /// <summary>
        /// Network-element level used by GetNeGroupData. The numeric value is cast to int and
        /// matched against the GroupType column, so MSC filters on 1 and CELL filters on 4.
        /// </summary>
        public enum GroupLevelType
        {
            MSC = 1, BSC = 2, BTS = 3, CELL = 4
        }

        /// <summary>
        /// 指定ID查询模板信息
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public ITemplateQuery GetTemplate(string templateId)
        {
            // Start from an object that carries only the requested id. If the table comes back
            // with no rows, the caller still gets this object with every other property unset.
            ITemplateQuery result = new TemplateQuery();
            result.TemplateID = templateId;
            DataTable dtTemplateInfos = TemplateDataQuery.GetTemplataInfo(templateId);
            if (dtTemplateInfos != null)
            {
                // Each row replaces the previous result, so with several rows for one id the last
                // row decides the returned template.
                foreach (DataRow dr in dtTemplateInfos.Rows)
                {
                    result = GetITemplateQuery(dr);
                }
            }
            else
            {
                // A null table is only logged. The caller still receives the id-only object built
                // above, not null.
                logger.Info("[GetTemplate] 获取指定id(" + templateId + ")对应的模板信息时出错。请检查表mod_pmq_info里是否包含该id对应的配置信息。");
            }

            return result;
        }

        /// <summary>
        /// 区域模板的当前模板
        /// </summary>
        public IAreaObject CurrentArea
        {
            // Loads the area template once, the first time it is read while NeAreaTemplateID is
            // non-empty. After that the cached object is returned even if NeAreaTemplateID
            // changes; assigning null through the setter forces a reload on the next read.
            get
            {
                if (!string.IsNullOrEmpty(NeAreaTemplateID) && currentAreaObject == null)
                {
                    IAreaObject areaObj = new AreaObject();
                    currentAreaObject = areaObj.GetAreaObject(NeAreaTemplateID);

                    // Unlike CurrentResult, this getter returns null when there is no area id and
                    // nothing cached.
                    return currentAreaObject;
                }
                else
                {
                    if (currentAreaObject != null)
                        return currentAreaObject;
                    return null;
                }
            }
            set
            {
                currentAreaObject = value;
            }
        }

        /// <summary>
        /// 表达式的当前模板
        /// </summary>
        public IExpressions CurrentExpression
        {
            // Same lazy pattern as CurrentArea, except that a GuideTemplateID of "-1" counts as no
            // expression. The instance comes from ServiceLocator instead of being constructed
            // directly.
            get
            {
                if (!string.IsNullOrEmpty(GuideTemplateID) && expression == null && GuideTemplateID != "-1")
                {
                    Expressions expressionObj = ServiceLocator.GetInstance<Expressions>();
                    expression = expressionObj.GetExpression(GuideTemplateID);
                    return expression;
                }
                else
                {
                    if (expression != null)
                        return expression;
                    // Null when the id is empty or "-1" and nothing has been assigned.
                    return null;
                }
            }
            set
            {
                expression = value;
            }
        }

        /// <summary>
        /// 结果的当前模板
        /// </summary>
        public IResultObject CurrentResult
        {
            // Lazy load keyed on ResultTemplateID, treating "-1" as no result template. A loaded
            // object is cached for later reads.
            get
            {
                if (!string.IsNullOrEmpty(ResultTemplateID) && currentResult == null & ResultTemplateID != "-1")
                {
                    ResultObject resultObj = new ResultObject();
                    currentResult = resultObj.GetResultObject(ResultTemplateID);
                    return currentResult;
                }
                else
                {
                    if (currentResult != null)
                        return currentResult;
                    // When no result template applies, each read returns a new empty ResultObject
                    // that is not cached. The property never returns null, but changes to that
                    // fallback object are not kept between reads.
                    return new ResultObject();
                }
            }
            set
            {
                currentResult = value;
            }
        }

        /// <summary>
        /// 获取所有模板信息
        /// </summary>
        /// <returns></returns>
        public List<ITemplateQuery> GetTemplates()
        {
            // Builds one template per row of the full template table. A null table gives an empty
            // list, not null.
            List<ITemplateQuery> result = new List<ITemplateQuery>();
            DataTable dtTemplateInfos = TemplateDataQuery.GetTemplataInfo();
            if (dtTemplateInfos != null)
            {
                foreach (DataRow dr in dtTemplateInfos.Rows)
                {
                    ITemplateQuery models = GetITemplateQuery(dr);
                    result.Add(models);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取指定分析类型下的所有区域模板
        /// </summary>
        /// <param name="analysisType"></param>
        /// <returns></returns>
        public List<IAreaObject> GetAreaObjects(BaseObject analysisType)
        {
            // The area, expression and result lookups below create a helper object only to call
            // its loader. Nothing is stored on this instance, so they do not touch the Current*
            // caches.
            IAreaObject areaObj = new AreaObject();
            return areaObj.GetAreaObjects(analysisType);
        }
        /// <summary>
        /// 获取指定分析类型下的所有区域模板
        /// </summary>
        /// <param name="analysisType"></param>
        /// <returns></returns>
        public List<IAreaObject> GetAreaObjects(AnalysisModle analysisType)
        {
            // The analysis type's ModleType string is used as both the name and the key of the
            // BaseObject handed to the BaseObject overload.
            return GetAreaObjects(new BaseObject(analysisType.ModleType, analysisType.ModleType));
        }
        /// <summary>
        /// 获取指定ID的区域模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IAreaObject GetAreaObject(string id)
        {
            IAreaObject areaObj = new AreaObject();
            return areaObj.GetAreaObject(id);
        }

        /// <summary>
        /// 获取指定分析类型下的所有表达式模板
        /// </summary>
        /// <param name="analysisType"></param>
        /// <returns></returns>
        public List<IExpressions> GetExpressions(BaseObject analysisType)
        {
            // Expression helpers are resolved through ServiceLocator here too, matching
            // CurrentExpression, while area and result helpers are created with new.
            IExpressions expressionObj = ServiceLocator.GetInstance<Expressions>();
            return expressionObj.GetExpressions(analysisType);
        }
        /// <summary>
        /// 获取指定分析类型下的所有表达式模板
        /// </summary>
        /// <param name="analysisType"></param>
        /// <returns></returns>
        public List<IExpressions> GetExpressions(AnalysisModle analysisType)
        {
            return GetExpressions(new BaseObject(analysisType.ModleType, analysisType.ModleType));
        }
        /// <summary>
        /// 获取指定ID的表达式模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IExpressions GetExpression(string id)
        {
            IExpressions expressionObj = ServiceLocator.GetInstance<Expressions>();
            return expressionObj.GetExpression(id);
        }

        /// <summary>
        /// 获取指定分析类型下的所有结果模板
        /// </summary>
        /// <param name="analysisType"></param>
        /// <returns></returns>
        public List<IResultObject> GetResultObjects(BaseObject analysisType)
        {
            IResultObject resultObj = new ResultObject();
            return resultObj.GetResultObjects(analysisType);
        }
        /// <summary>
        /// 获取指定分析类型下的所有结果模板
        /// </summary>
        /// <param name="analysisType"></param>
        /// <returns></returns>
        public List<IResultObject> GetResultObjects(AnalysisModle analysisType)
        {
            return GetResultObjects(new BaseObject(analysisType.ModleType, analysisType.ModleType));
        }
        /// <summary>
        /// 获取指定ID的结果模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IResultObject GetResultObject(string id)
        {
            IResultObject resultObj = new ResultObject();
            return resultObj.GetResultObject(id);
        }

        /// <summary>
        /// 查询指定条件的数据
        /// </summary>
        /// <returns></returns>
        public DataSet GetInitData(Region region)
        {
            // Straight pass-through to DataAnlysis for the region's initial data set.
            return DataAnlysis.GetInitData(region);
        }

        /// <summary>
        /// 检查名字重复性
        /// </summary>
        /// <returns></returns>
        public bool CheckName(String name, String mdlType)
        {
            // The name check is delegated to TemplateDataQuery, scoped by the analysis type
            // string; the result's meaning is defined there.
            return TemplateDataQuery.CheckName(name, mdlType);
        }

        /// <summary>
        /// 获取单元格颜色
        /// </summary>
        /// <param name="fieldID"></param>
        /// <param name="cellText"></param>
        /// <returns></returns>
        public Color GetCellColor(string fieldID, string cellText)
        {
            // Uses the cached currentResult field, not the CurrentResult property. If neither a
            // read of CurrentResult nor an assignment has filled it, the method goes straight to
            // White.
            if (currentResult != null)
                if (currentResult.CurrentFieldsResult != null)
                {
                    string expressionSymbol = string.Empty;
                    // Rules are checked in list order, and only rules whose field equals fieldID
                    // take part. The first rule whose expression evaluates to true supplies the
                    // colour.
                    foreach (CustomField _cf in currentResult.CurrentFieldsResult.customFieldSet)
                    {
                        if (_cf.field == fieldID)
                        {
                            // An empty or null cell never matches any rule, so such cells fall
                            // through to White.
                            if (string.IsNullOrEmpty(cellText) == true) continue;
                            expressionSymbol = "";
                            switch (_cf.operatorType)
                            {
                                // Interval operators expect operatorValue as "low,high". For "[ ]"
                                // with "10,20" and cell text "15", the text built is "AND
                                // (15>=10,15<=20)". A value without a comma makes temp[1] throw
                                // here, which is outside the try below and so reaches the caller.
                                case "[ ]":
                                    string[] temp = _cf.operatorValue.Split(',');
                                    expressionSymbol = "AND (" + cellText + ">=" + temp[0] + "," + cellText + "<=" + temp[1] + ")";
                                    break;
                                case "[ )":
                                    string[] temp1 = _cf.operatorValue.Split(',');
                                    expressionSymbol = "AND (" + cellText + ">=" + temp1[0] + "," + cellText + "<" + temp1[1] + ")";
                                    break;
                                case "( ]":
                                    string[] temp2 = _cf.operatorValue.Split(',');
                                    expressionSymbol = "AND (" + cellText + ">" + temp2[0] + "," + cellText + "<=" + temp2[1] + ")";
                                    break;
                                case "( )":
                                    string[] temp3 = _cf.operatorValue.Split(',');
                                    expressionSymbol = "AND (" + cellText + ">" + temp3[0] + "," + cellText + "<" + temp3[1] + ")";
                                    break;
                                // Any other operatorType is treated as a plain comparison operator
                                // placed between the cell text and the value, e.g. ">" with "90"
                                // and cell "95" gives "95>90".
                                default:
                                    expressionSymbol = cellText + _cf.operatorType + _cf.operatorValue;
                                    break;
                            }
                            // The text goes to GlobalVariable.ComputeExpress. Only a result whose
                            // string form is "true", in any letter case, counts as a match.
                            try
                            {
                                if (GlobalVariable.ComputeExpress(expressionSymbol).ToString().ToLower() == "true")
                                {
                                    return _cf.displayColor;
                                }
                            }
                            catch
                            {
                                // An evaluation error is logged and the loop moves on to the next
                                // rule, so one bad rule does not stop later rules from colouring
                                // the cell.
                                logger.Error("[GetCellColor]表达式计算错误：" + expressionSymbol);
                            }
                        }
                    }
                }
            // Default colour when nothing matched or no result template is cached.
            return System.Drawing.Color.White;
        }
        /// <summary>
        /// Static form of the same rule matching, using a caller-supplied rule list instead of the
        /// cached result template. A null list returns White, and the interval and exception
        /// handling are the same as in the instance method.
        /// </summary>
        public static Color GetCellColor(string fieldID, string cellText, List<RNOP.UIDS.CDMA.Model.Template.CustomField> customFieldSet)
        {
            if (customFieldSet != null)
            {
                string expressionSymbol = string.Empty;
                foreach (CustomField _cf in customFieldSet)
                {
                    if (_cf.field == fieldID)
                    {
                        if (string.IsNullOrEmpty(cellText) == true) continue;
                        expressionSymbol = "";
                        switch (_cf.operatorType)
                        {
                            case "[ ]":
                                string[] temp = _cf.operatorValue.Split(',');
                                expressionSymbol = "AND (" + cellText + ">=" + temp[0] + "," + cellText + "<=" + temp[1] + ")";
                                break;
                            case "[ )":
                                string[] temp1 = _cf.operatorValue.Split(',');
                                expressionSymbol = "AND (" + cellText + ">=" + temp1[0] + "," + cellText + "<" + temp1[1] + ")";
                                break;
                            case "( ]":
                                string[] temp2 = _cf.operatorValue.Split(',');
                                expressionSymbol = "AND (" + cellText + ">" + temp2[0] + "," + cellText + "<=" + temp2[1] + ")";
                                break;
                            case "( )":
                                string[] temp3 = _cf.operatorValue.Split(',');
                                expressionSymbol = "AND (" + cellText + ">" + temp3[0] + "," + cellText + "<" + temp3[1] + ")";
                                break;
                            default:
                                expressionSymbol = cellText + _cf.operatorType + _cf.operatorValue;
                                break;
                        }
                        try
                        {
                            if (GlobalVariable.ComputeExpress(expressionSymbol).ToString().ToLower() == "true")
                            {
                                return _cf.displayColor;
                            }
                        }
                        catch
                        {
                            logger.Error("[GetCellColor]表达式计算错误：" + expressionSymbol);
                        }
                    }
                }
            }
            return System.Drawing.Color.White;
        }

        /// <summary>
        /// 删除当前模板
        /// </summary>
        /// <returns></returns>
        public bool DeleteMe()
        {
            // Deletes by this instance's TemplateID, so the object must carry the id of a stored
            // template.
            return TemplateDataQuery.DeleteTemplateItem(this.TemplateID);
        }

        /// <summary>
        /// 获取分析类型
        /// </summary>
        /// <returns></returns>
        public List<AnalysisModle> GetAnalysisModle()
        {
            // One AnalysisModle per row of the analysis-type table, in table order. A null table
            // yields an empty list.
            List<AnalysisModle> results = new List<AnalysisModle>();
            DataTable dtAnalysisModle = TemplateDataQuery.GetAnalysisModles();
            if (dtAnalysisModle != null)
            {
                foreach (DataRow row in dtAnalysisModle.Rows)
                {
                    results.Add(TemplateDataQuery.GetAnalysisModle(row));
                }
            }
            return results;
        }

        /// <summary>
        /// 获取指定类型对应的树控件数据
        /// </summary>
        /// <param name="treeType"></param>
        /// <param name="cities"></param>
        /// <returns></returns>
        public DataTable GetDTTree(string treeType, IList<RNOP.UIDS.Model.Share.City> cities)
        {
            // Pass-through; how treeType and the city list shape the tree table is decided in
            // TemplateDataQuery.
            return TemplateDataQuery.GetDTTree(treeType, cities);
        }

        /// <summary>
        /// 保存模板
        /// </summary>
        /// <returns></returns> 
        public bool Save()
        {
            // Saves this instance as it stands, including whatever ids are set for its
            // sub-templates.
            return TemplateDataQuery.SaveTemplate(this);
        }

        /// <summary>
        /// 获取状态统计数据
        /// </summary>
        /// <param name="_as"></param>
        /// <param name="region"></param>
        /// <param name="perfExpressionStruct"></param>
        /// <param name="fieldsResult"></param>
        /// <param name="time"></param> 
        /// <param name="perfDataGrading"></param>
        /// <returns></returns>  
        public static MDataTable GetTemplateStatData(AnalysisModle _as, Region region, PerfExpression perfExpressionStruct, Result fieldsResult, AlysTime time, string perfDataGrading)
        {
            // Fetches the template data, then adds four summary columns and fills them per object
            // oid. Each row carries the counts and times of its oid.
            MDataTable mdt1 = GetTemplateData(_as, region, perfExpressionStruct, fieldsResult, time, perfDataGrading);
            CreateGetTemplateStatData(mdt1);
            // The last analysed hour defaults to 23. When time.Hours is given, its last element is
            // parsed as the end hour; for Hours {8, 9, 10}, EndHour becomes 10.
            int EndHour = 23;
            if (time.Hours != null && time.Hours.Length > 0)
            {
                EndHour = int.Parse(time.Hours[time.Hours.Length - 1].ToString());
            }
            // Rows with no data leave the four new columns in place but unfilled.
            if (mdt1 != null && mdt1.Rows.Count > 0)
            {
                Hashtable ht1 = new Hashtable();
                for (int i = 0; i < mdt1.Rows.Count; i++)
                {
                    // The first row met for an oid computes that oid's figures. The hashtable
                    // records which oids have been computed.
                    if (!ht1.Contains(mdt1.Rows[i]["oid"].ToString()))
                    {
                        ht1.Add(mdt1.Rows[i]["oid"].ToString(), "");
                        // Selects all rows of the same oid ordered by start_time. The first and
                        // last of these give FirstTime and LastTime, and the count gives AllCount.
                        DataRow[] drlist = mdt1.Select(" oid='" + mdt1.Rows[i]["oid"].ToString() + "'", " start_time");
                        mdt1.Rows[i]["AllCount"] = drlist.Length;
                        mdt1.Rows[i]["FirstTime"] = drlist[0]["start_time"];
                        mdt1.Rows[i]["LastTime"] = drlist[drlist.Length - 1]["start_time"];
                        if (mdt1.Rows[i]["LastTime"] != DBNull.Value)
                        {
                            // Both times are cut to hour precision before comparing. With EndHour
                            // 10, an oid whose latest row falls in hour 10 of EndDate's day is
                            // marked "异常"; any other last hour gives "正常".
                            string tempLstr = DateTime.Parse(mdt1.Rows[i]["LastTime"].ToString()).ToString("yyyy-MM-dd HH");
                            string tempHstr = time.EndDate.Date.AddHours(EndHour).ToString("yyyy-MM-dd HH");
                            if (tempLstr == tempHstr)
                            {
                                mdt1.Rows[i]["EndStatus"] = "异常";
                            }
                            else
                            {
                                mdt1.Rows[i]["EndStatus"] = "正常";
                            }
                        }
                    }
                    else
                    {
                        // Repeat oids copy from the row just above. The copied values belong to
                        // the same oid only when rows of one oid are adjacent, so the data must
                        // come back grouped by oid.
                        mdt1.Rows[i]["AllCount"] = mdt1.Rows[i - 1]["AllCount"];
                        mdt1.Rows[i]["FirstTime"] = mdt1.Rows[i - 1]["FirstTime"];
                        mdt1.Rows[i]["LastTime"] = mdt1.Rows[i - 1]["LastTime"];
                        mdt1.Rows[i]["EndStatus"] = mdt1.Rows[i - 1]["EndStatus"];
                    }
                }
            }
            return mdt1;
        }
        /// <summary>
        /// Adds the four summary columns with display captions. Adding them twice to the same table
        /// would fail on the duplicate column names.
        /// </summary>
        private static void CreateGetTemplateStatData(MDataTable mdt1)
        {
            DataColumn dcAllCount = new DataColumn("AllCount", typeof(int));
            dcAllCount.Caption = "出现次数";
            mdt1.Columns.Add(dcAllCount);

            DataColumn dcFirstTime = new DataColumn("FirstTime", typeof(DateTime));
            dcFirstTime.Caption = "首次出现时间";
            mdt1.Columns.Add(dcFirstTime);

            DataColumn dcLastTime = new DataColumn("LastTime", typeof(DateTime));
            dcLastTime.Caption = "最后出现时间";
            mdt1.Columns.Add(dcLastTime);

            DataColumn dcEndStatus = new DataColumn("EndStatus", typeof(string));
            dcEndStatus.Caption = "当前状态";
            mdt1.Columns.Add(dcEndStatus);
        }


        /// <summary>
        /// 根据分析类型中文名获取指定数据库中的分析类型数据
        /// </summary>
        /// <param name="analysisName"></param>
        /// <returns></returns>
        public AnalysisModle GetAnalysisModle(string analysisName)
        {
            // Scans the analysis-type table for a row whose modle_type equals analysisName
            // exactly. The first match is converted; with no match or a null table the result is
            // null.
            DataTable results = TemplateDataQuery.GetAnalysisModles();
            if (results != null)
            {
                foreach (DataRow row in results.Rows)
                {
                    if (analysisName == row["modle_type"].ToString())
                    {
                        return TemplateDataQuery.GetAnalysisModle(row);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 新建计算实体方法
        /// </summary>
        /// <returns></returns>
        public static ITemplateQuery Create()
        {
            // Returns an empty template instance with no id or sub-template settings.
            return new TemplateQuery();
        }
        /// <summary>
        /// 通过模板ID，获取模板的数据实体方法
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public static ITemplateQuery Create(string templateId)
        {
            // Delegates to GetTemplate, so an unknown id still yields an object holding only that
            // id.
            TemplateQuery queryObj = new TemplateQuery();
            return queryObj.GetTemplate(templateId);
        }

        /// <summary>
        /// 通过类型ID，获取该类型指定的进行数据获取和计算的模板
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public ITemplateQuery GetDefaultTemplate(string typeId)
        {
            // Reloads every template on each call and returns the first one, in table order, that
            // is default and of the requested type.
            List<ITemplateQuery> myAllTemplates = GetTemplates();
            foreach (ITemplateQuery _t in myAllTemplates)
            {
                if (_t.IsDefault == true && _t.TemplateType == typeId)
                    return _t;
            }
            // Having no default template for the type is reported as an exception, not a null
            // return, so callers must catch it.
            throw new Exception("对不起，您还没有配置改类型的默认模板，请配置相关类型的模板并指定为默认模板后再执行当前操作。");
        }

        /// <summary>
        /// 根据一行数据转化为ITemplateQurey
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private static ITemplateQuery GetITemplateQuery(DataRow dr)
        {
            // Maps one row of the template table onto a new instance by column name. A missing
            // column throws, and a database null becomes an empty string through ToString.
            ITemplateQuery res = new TemplateQuery();
            res.AnalysisType = dr["analysisname"].ToString();
            res.CreateDate = dr["create_date"].ToString();
            res.CreateUser = dr["create_user"].ToString();
            res.GuideTemplateID = dr["guide_modl_id"].ToString();
            // Only the exact text "1" means default; any other value, including empty, gives
            // false.
            res.IsDefault = dr["isdefault"].ToString() == "1" ? true : false;
            res.IsPublish = dr["ispublish"].ToString();
            res.NeAreaTemplateID = dr["nearea_modl_id"].ToString();
            res.NetFlag = dr["netflag"].ToString();
            res.Remark = dr["remark"].ToString();
            res.ResultTemplateID = dr["result_modl_id"].ToString();
            res.TemplateID = dr["modl_id"].ToString();
            res.TemplateName = dr["modl_name"].ToString();
            res.TemplateType = dr["modl_type"].ToString();
            return res;
        }

        /// <summary>
        /// Template type choices as name/key pairs with keys 0 to 7. The array and its elements are
        /// public, static and writable, so all users share whatever is stored in them.
        /// </summary>
        public static BaseObject[] TemplateTypes = new BaseObject[] 
        {
            new BaseObject("普通模板", 0),
            new BaseObject("TOPN模板", 1),
            new BaseObject("最差小区模板", 2),
            new BaseObject("拥塞小区模板", 3),
            new BaseObject("小区忙时模板", 4), 
            new BaseObject("指标变化模板", 5),
            new BaseObject("干扰分析模板", 6),
            new BaseObject("VIP小区分组分析模板", 7)
        };
        /// <summary>
        /// Visibility choices as name/key pairs with keys 0 to 2.
        /// </summary>
        public static BaseObject[] TemplateVisibility = new BaseObject[] 
        {
            new BaseObject("私有", 0),
            new BaseObject("共享", 1),
            new BaseObject("系统", 2)
        };

        /// <summary>
        /// 根据城市返回MSC/BSC对应关系
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="districts"></param>
        /// <returns></returns>
        public static MDataTable GetMscBscTable(string cityId, string districts)
        {
            // Result rows hold bscid, bscname, mscid and mscname, taken from the oid and lc_name
            // columns of the BSC and MSC rows.
            MDataTable result = new MDataTable("mscbsc");
            Hashtable hashTable = new Hashtable();
            result.Columns.AddRange(new DataColumn[]{ 
                new DataColumn("bscid"), 
                new DataColumn("bscname"),
                new DataColumn("mscid"), 
                new DataColumn("mscname")}); 
            // With no districts, every BTS in the city is scanned. Otherwise each id in the
            // comma-separated district list is scanned in turn.
            if (String.IsNullOrEmpty(districts))
            {
                MDataTable dtBts = BtsData.FindBtsesInCity(cityId);
                foreach (var itemBts in dtBts.Rows)
                {
                    DataRow drBtsItem = (DataRow)itemBts;
                    // Each related_bsc value is looked up once. The hashtable is shared across all
                    // districts, so a BSC reached from several districts appears only once in the
                    // result.
                    if (!hashTable.Contains(drBtsItem["related_bsc"].ToString()))
                    {
                        DataRow drBsc = BscData.FindBsc(drBtsItem["related_bsc"].ToString());
                        if (drBsc != null)
                        {
                            DataRow drMsc = MscData.FindMsc(drBsc["related_msc"].ToString());
                            if (drMsc != null)
                            {
                                // A row is added only when both the BSC and its related MSC are
                                // found.
                                result.Rows.Add(drBsc["oid"], drBsc["lc_name"], drMsc["oid"], drMsc["lc_name"]);
                            }
                        }
                        // The BSC is marked as seen even when its lookup failed, so it is not
                        // tried again for later BTS rows.
                        hashTable.Add(drBtsItem["related_bsc"].ToString(), drBtsItem["related_bsc"].ToString());
                    }
                }
            }
            else
            {
                string[] districtIds = districts.Split(',');
                foreach (string districtId in districtIds)
                {
                    // The district id serves as both the name and the key of the District filter;
                    // the first two arguments are passed empty and null.
                    MDataTable dtBts = BtsData.FindBtses("", null, new District(districtId, districtId));
                    foreach (var itemBts in dtBts.Rows)
                    {
                        DataRow drBtsItem = (DataRow)itemBts;
                        if (!hashTable.Contains(drBtsItem["related_bsc"].ToString()))
                        {
                            DataRow drBsc = BscData.FindBsc(drBtsItem["related_bsc"].ToString());
                            if (drBsc != null)
                            {
                                DataRow drMsc = MscData.FindMsc(drBsc["related_msc"].ToString());
                                if (drMsc != null)
                                {
                                    result.Rows.Add(drBsc["oid"], drBsc["lc_name"], drMsc["oid"], drMsc["lc_name"]);
                                }
                            }
                            hashTable.Add(drBtsItem["related_bsc"].ToString(), drBtsItem["related_bsc"].ToString());
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 2 通过模板调用参数列表，获取对应的KPI返回数据。
        /// </summary>
        /// <param name="analysisModle">分析类型，如信令统计，传入分析类型ID</param>
        /// <param name="region">分区</param>
        /// <param name="perfExpressionStruct">查询表达式</param>
        /// <param name="fieldsResult">代替分组字段</param>
        /// <param name="time">时间跨度</param>
        /// <returns></returns>
        public static MDataTable GetTemplateData(string analysisModle, Region region, PerfExpression perfExpressionStruct, Result fieldsResult, AlysTime time)
        {
            // Defaults addGroupRow to false and perfDataGrading to an empty string. The analysis
            // type is resolved from its string form by the seven-argument overload below.
            return GetTemplateData(analysisModle, region, perfExpressionStruct, fieldsResult, time, false, string.Empty);
        }
        /// <summary>
        /// 3 通过模板调用参数列表，获取对应的KPI返回数据。(按照显示信息分组，完了返回 告警说明，告警定位依据。)
        /// </summary>
        /// <param name="_as"></param>
        /// <param name="region"></param>
        /// <param name="perfExpressionStruct"></param>
        /// <param name="fieldsResult"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static MDataTable GetTemplateData(AnalysisModle _as, Region region, PerfExpression perfExpressionStruct, Result fieldsResult, AlysTime time, string perfDataGrading)
        {
            // Same defaulting of addGroupRow to false, for callers that already hold an
            // AnalysisModle.
            return GetTemplateData(_as, region, perfExpressionStruct, fieldsResult, time, false, perfDataGrading);
        }
        /// <summary>
        /// 4 通过模板调用参数列表，获取对应的KPI返回数据。（新增功能模块传入 区域。时间 分类字段  其他的不变传null)
        /// </summary>
        /// <param name="analysisModle"></param>
        /// <param name="region"></param>
        /// <param name="perfExpressionStruct"></param>
        /// <param name="fieldsResult"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static MDataTable GetTemplateData(string analysisModle, Region region, PerfExpression perfExpressionStruct, Result fieldsResult, AlysTime time, bool addGroupRow, string perfDataGrading)
        {
            // Resolves the analysis type string through TemplateDataQuery before querying, which
            // costs a lookup on each call.
            AnalysisModle _as = TemplateDataQuery.GetAnalyseModle(analysisModle);
            return DataAnlysis.GetTemplateData(_as, region, perfExpressionStruct, fieldsResult, time, addGroupRow, perfDataGrading);
        }
        /// <summary>
        /// 5 通过模板调用参数列表，获取对应的KPI返回数据。（新增功能模块传入 区域。时间 分类字段  其他的不变传null)
        /// </summary>
        /// <param name="_as"></param>
        /// <param name="region"></param>
        /// <param name="perfExpressionStruct"></param>
        /// <param name="fieldsResult"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static MDataTable GetTemplateData(AnalysisModle _as, Region region, PerfExpression perfExpressionStruct, Result fieldsResult, AlysTime time, bool addGroupRow, string perfDataGrading)
        {
            // Direct pass-through to DataAnlysis with all parameters unchanged.
            return DataAnlysis.GetTemplateData(_as, region, perfExpressionStruct, fieldsResult, time, addGroupRow, perfDataGrading);
        }

        /// <summary>
        /// 6 通过模板调用参数列表，获取对应的KPI返回数据。列显示模式  适用于最差基站(新增功能模块传入 区域。时间 分类字段  其他的不变传null)
        /// </summary>
        /// <param name="analysisModle">分析类型</param>
        /// <param name="region">对象区域</param>
        /// <param name="fieldsResult">结果集列信息</param>
        /// <param name="perfExpressionStruct">指标集</param>
        /// <returns></returns>
        public static MDataTable GetTopNData(string topnColumns, string analysisModle, Region region, Result fieldsResult, PerfExpression perfExpressionStruct, AlysTime time, int groupType, string order, int n, bool considerSameValue)
        {
            // Resolves the analysis type from its string, then calls DataAnlysis with a fixed
            // false for its eleventh argument and an empty perfDataGrading.
            AnalysisModle _as = TemplateDataQuery.GetAnalyseModle(analysisModle);
            return DataAnlysis.GetTopNData(topnColumns, _as, region, fieldsResult, perfExpressionStruct, time, groupType, order, n, considerSameValue, false, string.Empty);
        }

        /// <summary>
        /// 7 通过模板调用参数列表，获取对应的KPI返回数据。（新增功能模块传入 区域。时间 分类字段  其他的不变传null)
        /// </summary>
        /// <param name="_as"></param>
        /// <param name="region"></param>
        /// <param name="perfExpressionStruct"></param>
        /// <param name="fieldsResult"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static MDataTable GetTopNData(string topnColumns, AnalysisModle _as, Region region, Result fieldsResult, PerfExpression perfExpressionStruct, AlysTime time, int groupType, string order, int n, bool considerSameValue, string perfDataGrading)
        {
            // Same TopN call for a resolved AnalysisModle, passing the caller's perfDataGrading
            // and the same fixed false.
            return DataAnlysis.GetTopNData(topnColumns, _as, region, fieldsResult, perfExpressionStruct, time, groupType, order, n, considerSameValue, false, perfDataGrading);
        }

        /// <summary>
        /// 8列表显示(按日期轮询出结果，即显示完一天的，再显示其他天的) 同时要求是查询GSMTCH表的模块
        /// 关键点一天的忙时情况，一天的历史汇总情况
        /// </summary>
        /// <param name="analysisModle">分析类型</param>
        /// <param name="region">对象区域</param>
        /// <param name="fieldsResult">结果集列信息</param>
        /// <param name="perfExpressionStruct">指标集</param>
        /// <returns></returns>
        public static MDataTable GetVIPData(string analysisModle, Region region, Result fieldsResult, PerfExpression perfExpressionStruct, AlysTime time, bool addGroupRow)
        {
            // The caller passes fieldsResult before perfExpressionStruct, but
            // DataAnlysis.GetVIPData takes them the other way round. Keep the swap if either
            // signature changes.
            AnalysisModle _as = TemplateDataQuery.GetAnalyseModle(analysisModle);
            return DataAnlysis.GetVIPData(_as, region, perfExpressionStruct, fieldsResult, time, addGroupRow, string.Empty);
        }

        /// <summary>
        /// 9列表显示(按日期轮询出结果，即显示完一天的，再显示其他天的) 同时要求是查询GSMTCH表的模块
        /// 关键点一天的忙时情况，一天的历史汇总情况
        /// </summary>
        /// <param name="_as">分析类型</param>
        /// <param name="region">对象区域</param>
        /// <param name="fieldsResult">结果集列信息</param>
        /// <param name="perfExpressionStruct">指标集</param>
        /// <returns></returns>
        public static MDataTable GetVIPData(AnalysisModle _as, Region region, Result fieldsResult, PerfExpression perfExpressionStruct, AlysTime time, bool addGroupRow, string perfDataGrading)
        {
            // Same argument swap as above, with the caller's perfDataGrading passed through.
            return DataAnlysis.GetVIPData(_as, region, perfExpressionStruct, fieldsResult, time, addGroupRow, perfDataGrading);
        }

        /// <summary>
        /// 根据传入的指标和表获取图形数据
        /// </summary>
        /// <param name="counterId">指标ID</param>
        /// <param name="tableName">表名</param>
        /// <param name="OID">对象OID</param>
        /// <param name="time">时间</param>
        /// <returns></returns>
        public static MDataTable GetTemplateChartData(string counterId, string tableName, string OID, AlysTime time)
        {
            // Pass-through that fetches chart data for one counter and object over the given time
            // span.
            return TemplateDataQuery.GetTemplateChartData(counterId, tableName, OID, time);
        }

        /// <summary>
        /// 获取网元分组数据
        /// </summary>
        /// <returns></returns>
        public static IList<TreeNodeObject> GetNeGroupData(List<string> cityId, GroupLevelType levelType)
        {
            // Only the shared static counter is changed here; the tree below does not depend on
            // it.
            i = i + 1;
            IList<TreeNodeObject> result = new List<TreeNodeObject>();
            PersistenceManager pMgr = new PersistenceManager();
            if (cityId.Count == 0)
                logger.Info("获取网元分组数据时传入的城市列表为空。");
            // Joins the city ids into a comma-separated list: {"1","2"} becomes "1,2".
            String cityIds = "";
            foreach (string s in cityId)
            {
                cityIds += s;
                cityIds += ",";
            }
            if (cityIds.EndsWith(","))
                cityIds = cityIds.Substring(0, cityIds.Length - 1);
            // An empty input list falls back to every city of the current login user.
            if (string.IsNullOrEmpty(cityIds))
            {
                logger.Info("返回所有城市包含的分组信息。");
                foreach (RNOP.UIDS.Model.Share.City c in RunTime.CurrentLoginUser.Cities)
                {
                    cityIds += c.CityId;
                    cityIds += ",";
                }
                if (cityIds != null)
                    if (cityIds.EndsWith(","))
                        cityIds = cityIds.Substring(0, cityIds.Length - 1);
            }
            // VIP users also get city id 0. With cities "1,2" the filter becomes "1,2,0"; with no
            // cities at all it becomes ",0".
            if (RunTime.CurrentLoginUser.LevelName == UserLevel.VIP)
                cityIds += ",0";
            // Top-level groups have ParentId 0, match the requested level through GroupType, and
            // belong to one of the listed cities.
            IList<NeGroupDetail> treeNodes = pMgr.RetrieveCustom<NeGroupDetail>(new QueryStruct(RNOP.UIDS.CustomObjects.Persistence.QueryStruct.QueryOp.EqualTo, "ParentId", 0),
                                                                      new QueryStruct(RNOP.UIDS.CustomObjects.Persistence.QueryStruct.QueryOp.EqualTo, "GroupType", (int)levelType),
                                                                      new QueryStruct(RNOP.UIDS.CustomObjects.Persistence.QueryStruct.QueryOp.IN, "CityID", cityIds));
            if (treeNodes.Count == 0)
                logger.Info("[GetNeGroupData] 没有获取到配置的顶级分组信息，请检查mod_negroup_detail表是否配置了parent_id为0的数据。");
            foreach (NeGroupDetail temp in treeNodes)
            {
                // Each top-level group is expanded in full before the next one starts, so the
                // whole tree is loaded in this call.
                result.Add(FillChildNodes(new TreeNodeObject(temp.GroupName, temp)));
            }
            return result;
        }
        /// <summary>
        /// 加载一个节点的下级分组
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static TreeNodeObject FillChildNodes(TreeNodeObject parent)
        {
            // Depth-first expansion: child groups are added first, each filled recursively, then
            // the network elements directly in this group. The node is changed in place and also
            // returned. The ParentId links in the data must form a tree for the recursion to end.
            PersistenceManager pMgr = new PersistenceManager();
            // Only nodes whose ObjectKey is a NeGroupDetail may be passed in. Element leaves hold
            // NeGroupCell and are never expanded.
            NeGroupDetail det = (NeGroupDetail)parent.ObjectKey;
            if (det != null)
            {
                // Child groups are those whose ParentId equals this group's GroupId.
                IList<NeGroupDetail> nextNodeDetailItem = pMgr.RetrieveCustom<NeGroupDetail>(
                                                            new QueryStruct(RNOP.UIDS.CustomObjects.Persistence.QueryStruct.QueryOp.EqualTo, 
                                                            "ParentId", 
                                                            det.GroupId));
                if (nextNodeDetailItem.Count == 0)
                    logger.Info("[FillChildNodes]-没有获取到网元分组详细信息数据，请检查表mod_negroup_detail是否配置数据,ParentId=" + det.ParentId);
                // Element leaves are the cells whose GroupId equals this group's GroupId.
                IList<NeGroupCell> childNeList = pMgr.RetrieveCustom<NeGroupCell>(
                                                            new QueryStruct(RNOP.UIDS.CustomObjects.Persistence.QueryStruct.QueryOp.EqualTo,
                                                            "GroupId", 
                                                            det.GroupId));
                if (nextNodeDetailItem != null)
                {
                    foreach (NeGroupDetail temp in nextNodeDetailItem)
                    {
                        parent.Childs.Add(FillChildNodes(new TreeNodeObject(temp.GroupName, temp)));
                    }
                }
                //追加网元对象子节点
                foreach (NeGroupCell temp in childNeList)
                {
                    parent.Childs.Add(new TreeNodeObject(temp.LcName, temp));
                }
            }
            else
            {
                // A node without a group detail is returned unchanged after the warning.
                logger.Warn("[FillChildNodes]-获取网元分组时出错，传入的节点为null，请检查表mod_negroup_detail是否配置数据和结构是否正确。");
            }
            return parent;
        }

        /// <summary>
        /// 查询分析类型
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetAreaList(BaseObject analysisType)
        {
            // Maps column 0 of each row to "column1 - column2". The capacity of 100 is only a
            // starting size. A repeated value in column 0 makes Add throw, so ids must be unique.
            Dictionary<string, string> analysisList = new Dictionary<string, string>(100);
            MDataTable dt = ChildTemplate.GetSimpleAreaTemplataInfo(analysisType.ObjectKey.ToString());
            foreach (DataRow row in dt.Rows)
            {
                analysisList.Add(row[0].ToString(), row[1].ToString() + " - " + row[2].ToString());
            }
            return analysisList;
        }

        /// <summary>
        /// 查询分析类型
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetExpressionList(BaseObject analysisType)
        {
            Dictionary<string, string> analysisList = new Dictionary<string, string>(100);
            // Same id-to-label mapping as GetAreaList, taken from the expression template table.
            MDataTable dt = ChildTemplate.GetSimpleExpressionTemplataInfo(analysisType.ObjectKey.ToString());
            foreach (DataRow row in dt.Rows)
            {
                analysisList.Add(row[0].ToString(), row[1].ToString() + " - " + row[2].ToString());
            }
            return analysisList;
        }

        /// <summary>
        /// 查询分析类型
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetResultList(BaseObject analysisType)
        {
            Dictionary<string, string> analysisList = new Dictionary<string, string>(100);
            // Same id-to-label mapping, taken from the result template table.
            MDataTable dt = ChildTemplate.GetSimpleResultTemplataInfo(analysisType.ObjectKey.ToString());
            foreach (DataRow row in dt.Rows)
            {
                analysisList.Add(row[0].ToString(), row[1].ToString() + " - " + row[2].ToString());
            }
            return analysisList;
        }

        /// <summary>
        /// 查询TOPN模板类型
        /// </summary>
        /// <returns></returns>
        public List<BaseObject> GetTOPNTempList()
        {
            List<BaseObject> result = new List<BaseObject>();
            DataTable results = TemplateDataQuery.GetTOPNTempInfo();
            if (results != null)
            {
                foreach (DataRow row in results.Rows)
                {
                    // Column 1 becomes the name and column 0 the key, in the same name-then-key
                    // order used by TemplateTypes.
                    result.Add(new BaseObject(row[1].ToString(), row[0].ToString()));
                }
            }
            else
            {
                // A null table is logged and an empty list is returned.
                logger.Info("[GetTOPNTempList] 获取TOPN模板信息时出错。请检查表wf_top_temp_def。");
            }

            return result;
        }

        /// <summary>
        /// 查询指定TOPN模板
        /// </summary>
        /// <returns></returns>
        public MDataTable GetTOPNResult(int tempId, DateTime startDate, DateTime endDate, int isQuestion)
        {
            MDataTable topnResult = TemplateDataQuery.GetTOPNResultTable(tempId, startDate, endDate, isQuestion);
            // The raw table passes through TablesManager.TableFormat before the null check, so the
            // check and the returned value apply to the formatted table.
            topnResult = TablesManager.TableFormat(topnResult);
            if (topnResult == null)
            {
                logger.Info("[GetTOPNResult] 获取TOPN模板查询结果信息时出错。");
            }
            // May be null. Callers must check before using the rows.
            return topnResult;
        }
        /// <summary>
        /// 查询所有TOPN模板
        /// </summary>
        /// <returns></returns>
        public MDataTable GetTOPNResult(DateTime startDate, DateTime endDate, int isQuestion)
        {
            // Same as the single-template overload but over all TopN templates in the date range.
            MDataTable topnResult = TemplateDataQuery.GetTOPNResultTable(startDate, endDate, isQuestion);
            topnResult = TablesManager.TableFormat(topnResult);
            if (topnResult == null)
            {
                logger.Info("[GetTOPNResult] 获取TOPN模板查询结果信息时出错。");
            }
            return topnResult;
        }
    }
}
