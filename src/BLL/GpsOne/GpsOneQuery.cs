/*
 * Keeps per-type query templates and column settings in an XML file under the application startup
 * folder, and turns user selections into SQL select lists and WHERE clauses for GpsOne raw-data
 * and statistics queries. Every XML method reloads the file into the shared _xmlDoc through
 * InitXml, edits that in-memory copy, and writes it back with SaveXml, so edits must be saved
 * before any call that reloads. GetGpsOneData maps field names to database columns through the
 * Table config, builds the city, time and filter clause, runs the data-layer query and puts the
 * configured captions on the result columns. GetGpsOneStatResult runs five count queries, joins
 * them on city and time keys, and derives percentage rates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.Framework.Attributes;
using System.Xml;
using System.Windows.Forms;
using RNOP.UIDS.Model;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;
using System.Data;
using System.Globalization;
using RNOP.UIDS.CDMA.DAL.GpsOneData;
using Ralvitor.RNOP.Common.UI;
using RNOP.UIDS.Model.Share;

namespace RNOP.UIDS.CDMA.BLL.GpsOne
{
    /// <summary>
    /// The only instance state is the progress listener and the XmlDocument that the most recent
    /// InitXml call loaded. Each XML-reading method replaces that document, so it never carries
    /// data from one public call to the next.
    /// </summary>
    [ServiceImplementation]
    public class GpsOneQuery : IGpsOneQuery, IWorkComponent
    {
        #region 公有方法

        #region 获取属性

        /// <summary>
        /// 获取任务进度监听器
        /// </summary>
        public IJobProgressListener JobProgressListener
        {
            // Resolves a listener from the service locator on first access if none was assigned. A
            // value given through the setter takes precedence, and assigning null makes the next
            // get resolve one again.
            get
            {
                if (_jobListener == null)
                    _jobListener = RNOP.Framework.ServiceLocator.GetInstance<IJobProgressListener>();
                return _jobListener;
            }
            set
            {
                _jobListener = value;
            }
        }

        /// <summary>
        /// Returns one entry per Column of the Table with this type whose isValid attribute is 1.
        /// The name is the caption and the key is the columnName. When nothing matches it returns
        /// null, not an empty list. GetGpsOneData uses this list to map result columns to display
        /// captions.
        /// </summary>
        public List<BaseObject> GetGpsOneFields(int gpsOneDataType)
        {
            InitXml();
            // For type 2 this becomes GpsOneCfg/Table[@type=2]/Column[@isValid=1]. The values are
            // unquoted, so XPath compares them as numbers.
            XmlNodeList objectNodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Table[@type={0}]/Column[@isValid={1}]", 
                gpsOneDataType, 1));

            if (objectNodes == null || objectNodes.Count == 0)
            {
                return null;
            }
            else
            {
                List<BaseObject> baseObjectList = new List<BaseObject>();
                foreach (XmlNode node in objectNodes)
                {
                    // Every valid Column needs both caption and columnName attributes. If either
                    // is missing, InnerText is read on null and throws.
                    baseObjectList.Add(new BaseObject(node.Attributes["caption"].InnerText, node.Attributes["columnName"].InnerText));
                }
                return baseObjectList;
            }
           
        }

        /// <summary>
        /// Uses the same selection as GetGpsOneFields, but the entry name holds the dataType text
        /// instead of the caption. GetGpsOneDataType treats the text "string" as text and anything
        /// else as numeric.
        /// </summary>
        public List<BaseObject> GetGpsOneFieldsType(int gpsOneDataType)
        {
            InitXml();
            XmlNodeList objectNodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Table[@type={0}]/Column[@isValid={1}]",
                gpsOneDataType, 1));

            if (objectNodes == null || objectNodes.Count == 0)
            {
                return null;
            }
            else
            {
                List<BaseObject> baseObjectList = new List<BaseObject>();
                foreach (XmlNode node in objectNodes)
                {
                    baseObjectList.Add(new BaseObject(node.Attributes["dataType"].InnerText, node.Attributes["columnName"].InnerText));
                }
                return baseObjectList;
            }

        }

        #endregion

        #region 创建、修改与删除模板
        /// <summary>
        /// Builds a map from column name to filter flag. Each name in fieldNames starts as false,
        /// and each name in the second array is set to true. A duplicate in fieldNames makes
        /// Dictionary.Add throw. A filter name absent from fieldNames is added by the indexer as an
        /// extra filtered column.
        /// </summary>
        public ActionResult CreateTemplate(int gpsOneDataType, string templateName, string[] fieldNames, string[] fieltfieldNames)
        {
            Dictionary<string, bool> sfield=new Dictionary<string,bool>();
            foreach (string s in fieldNames)
            {
                sfield.Add(s, false);
            }
            foreach (string s in fieltfieldNames)
            {
                sfield[s] = true;
            }
            InitXml();
            // The new id is one more than the largest existing id of this type, so the first
            // template of a type gets 1. Ids are counted per type, which means two types can each
            // have a template with id 1.
            int MaxId = (int)GetMaxTemplateId(gpsOneDataType);
            //上一个节点
            XmlNode StartNode = _xmlDoc.SelectSingleNode(string.Format("GpsOneCfg"));
            // New templates are appended directly under the GpsOneCfg root, next to the Table
            // elements. isLast starts at 0, so creating a template never changes the remembered
            // selection.
            XmlElement NewNode = _xmlDoc.CreateElement("Template");
            NewNode.SetAttribute("templateId", (MaxId + 1).ToString());
            NewNode.SetAttribute("templateName", templateName);
            NewNode.SetAttribute("type", gpsOneDataType.ToString());
            NewNode.SetAttribute("isLast", "0");
            //构造Object节点子节点
            int i = 0;
            // orderId numbers the columns in the order the dictionary yields them. For fields
            // {a,b,c} with filter {b}, this gives a(isFilter 0, orderId 0), b(1, 1) and c(0, 2).
            foreach (KeyValuePair<string, bool> keyvalue in sfield)
            {
                XmlElement SubNode = _xmlDoc.CreateElement("Column");
                SubNode.SetAttribute("columnName", keyvalue.Key);
                SubNode.SetAttribute("isFilter", keyvalue.Value ? "1" : "0");
                SubNode.SetAttribute("orderId", i.ToString());
                i++;
                NewNode.AppendChild(SubNode);
            }

            StartNode.AppendChild(NewNode);

            // Success is reported unconditionally. A load or save failure surfaces as an exception
            // instead of a failed result.
            SaveXml();
            return new ActionResult(true, false, "创建成功");
        }

        /// <summary>
        /// Builds the same column-to-filter map as CreateTemplate. It then renames the template
        /// matching this type and id and replaces its columns. If no template matches, StartNode is
        /// null and the rename throws, so the template must already exist.
        /// </summary>
        public ActionResult UpdateTemplate(int gpsOneDataType, int templateId, string templateName, string[] fieldNames, string[] fieltfieldNames)
        {
            Dictionary<string, bool> sfield = new Dictionary<string, bool>();
            foreach (string s in fieldNames)
            {
                sfield.Add(s, false);
            }
            foreach (string s in fieltfieldNames)
            {
                sfield[s] = true;
            }
            InitXml();
            //上一个节点
            XmlNode StartNode = _xmlDoc.SelectSingleNode(string.Format("GpsOneCfg/Template[@type={0}][@templateId = {1}]",
                gpsOneDataType, templateId));
            StartNode.Attributes["templateName"].InnerText = templateName;

            // All existing Column children are removed first, so the new list replaces the old
            // columns instead of adding to them. orderId restarts at 0.
            XmlNodeList Nodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Template[@type={0}][@templateId = {1}]/Column",
                gpsOneDataType, templateId));
            foreach (XmlNode node in Nodes)
            {
                StartNode.RemoveChild(node);
            }

            //构造Object节点子节点 
            int i = 0;
            foreach (KeyValuePair<string, bool> keyvalue in sfield)
            {      
                XmlElement SubNode = _xmlDoc.CreateElement("Column");
                SubNode.SetAttribute("columnName", keyvalue.Key);
                SubNode.SetAttribute("isFilter", keyvalue.Value ? "1" : "0");
                SubNode.SetAttribute("orderId", i.ToString());
                i++;
                StartNode.AppendChild(SubNode);
            }
            SaveXml();
            return new ActionResult(true, false, "修改成功");
        }


        /// <summary>
        /// Removes the template and then shifts every higher id of the same type down by one. This
        /// keeps the ids of a type running from 1 without gaps, which GetMaxTemplateId+1 relies on.
        /// For example, with ids 1,2,3,4 and id 2 deleted, 3 becomes 2 and then 4 becomes 3.
        /// </summary>
        public ActionResult DeleteTemplate(int gpsOneDataType, int templateId)
        {
            InitXml();

            XmlNode StartNode = _xmlDoc.SelectSingleNode(string.Format("GpsOneCfg"));
            XmlNode Node = _xmlDoc.SelectSingleNode(string.Format("GpsOneCfg/Template[@type={0}][@templateId = {1}]",
                gpsOneDataType, templateId));
            // When no template matches, Node is null and RemoveChild throws, so the id must exist.
            StartNode.RemoveChild(Node);
            // The removal must be written to disk here. GetTemplates and each UpdateTemplateId
            // call reload the file through InitXml, and an unsaved deletion would be discarded.
            SaveXml();

            List<BaseObject> tempTemp = GetTemplates(gpsOneDataType);
            if (tempTemp != null)
            {
                int tempInt;
                foreach (BaseObject s in tempTemp)
                {
                    // ObjectKey carries the templateId text from GetTemplates. Each
                    // UpdateTemplateId call reloads, edits and saves the file on its own.
                    tempInt = Convert.ToInt32(s.ObjectKey);
                    if (tempInt > templateId)
                    {
                        UpdateTemplateId(gpsOneDataType, tempInt, tempInt - 1);
                    }
                }
            }
            return new ActionResult(true, false, "删除成功");
        }

        #endregion 

        /// <summary>
        /// Returns the first template of the type flagged isLast=1, with its name and id as name
        /// and key, or null when none is flagged.
        /// </summary>
        public BaseObject GetLastTemplate(int gpsOneDataType)
        {
            InitXml();
            XmlNodeList objectNodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Template[@type={0}][@isLast = {1}]",
                gpsOneDataType, 1));

            if (objectNodes == null || objectNodes.Count == 0)
            {
                return null;
            }
            return new BaseObject(objectNodes[0].Attributes["templateName"].Value, objectNodes[0].Attributes["templateId"].Value);
        }

        /// <summary>
        /// Clears isLast on every flagged template of the type, then flags the requested one.
        /// </summary>
        public void SetLastTemplate(int gpsOneDataType, int templateId)
        {
            InitXml();
            //找到上一次的默认节点
            XmlNodeList objectNodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Template[@type={0}][@isLast = {1}]",
                gpsOneDataType, 1));

            if (objectNodes != null && objectNodes.Count != 0)
            {
                foreach (XmlNode node in objectNodes)
                {
                    node.Attributes["isLast"].InnerText = "0";
                }
            }

            //节点设置为当前默认
            XmlNode SelectNode = _xmlDoc.SelectSingleNode(string.Format("GpsOneCfg/Template[@type={0}][@templateId = {1}]",
                gpsOneDataType, templateId));
            // The file is saved only when the target exists. For an unknown id, the cleared flags
            // stay in memory and are thrown away by the next InitXml, so the file keeps its
            // previous default.
            if (SelectNode == null)
            { }
            else
            {
                SelectNode.Attributes["isLast"].InnerText = "1";
                SaveXml();
            }
        }

        /// <summary>
        /// Lists the templates of a type in document order, with name = templateName and key =
        /// templateId text. Returns null, not an empty list, when the type has none.
        /// </summary>
        public List<BaseObject> GetTemplates(int gpsOneDataType)
        {
            InitXml();
            XmlNodeList objectNodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Template[@type={0}]", gpsOneDataType));

            if (objectNodes == null || objectNodes.Count == 0)
            {
                return null;
            }
            else
            {
                List<BaseObject> baseObjectList = new List<BaseObject>();
                foreach (XmlNode node in objectNodes)
                {
                    baseObjectList.Add(new BaseObject(node.Attributes["templateName"].Value, node.Attributes["templateId"].InnerText));
                }
                return baseObjectList;
            }


        }

        /// <summary>
        /// A missing template leaves selectedTemplateNode null, and reading its attributes throws.
        /// Callers must pass an existing id.
        /// </summary>
        public BaseObject GetTemplate(int gpsOneDataType, int templateId)
        {
            InitXml();
            XmlNode selectedTemplateNode = _xmlDoc.SelectSingleNode(string.Format("GpsOneCfg/Template[@type={0}][@templateId = {1}]",
                gpsOneDataType, templateId));

            return new BaseObject(selectedTemplateNode.Attributes["templateName"].InnerText, selectedTemplateNode.Attributes["templateId"].InnerText);
        }

        /// <summary>
        /// Both name and key are the columnName. Columns come back in document order, which for
        /// templates written by this class is the orderId order. Returns null when the template is
        /// missing or has no columns.
        /// </summary>
        public List<BaseObject> GetTemplateFields(int gpsOneDataType, int templateId)
        {
            InitXml();
            XmlNodeList objectNodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Template[@type={0}][@templateId = {1}]/Column",
                gpsOneDataType, templateId));
            if (objectNodes == null || objectNodes.Count == 0)
            {
                return null;
            }
            else
            {
                List<BaseObject> baseObjectList = new List<BaseObject>();
                foreach (XmlNode node in objectNodes)
                {
                    baseObjectList.Add(new BaseObject(node.Attributes["columnName"].Value, node.Attributes["columnName"].Value));
                }
                return baseObjectList;
            }
        }

        /// <summary>
        /// The name holds the isFilter text ("1" or "0") and the key holds the columnName, so
        /// callers can tell which template columns act as filters.
        /// </summary>
        public List<BaseObject> GetTemplateFilterFields(int gpsOneDataType, int templateId)
        {
            InitXml();
            XmlNodeList objectNodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Template[@type={0}][@templateId = {1}]/Column",
            gpsOneDataType, templateId));
            if (objectNodes == null || objectNodes.Count == 0)
            {
                return null;
            }
            else
            {
                List<BaseObject> baseObjectList = new List<BaseObject>();
                foreach (XmlNode node in objectNodes)
                {
                    baseObjectList.Add(new BaseObject(node.Attributes["isFilter"].Value, node.Attributes["columnName"].Value));
                }
                return baseObjectList;
            }
        }

        /// <summary>
        /// 查询AGpsOne原始数据
        /// </summary>
        /// <param name="cityIds">选择的城市ID</param>
        /// <param name="alysTime">选择的时间</param>
        /// <param name="gpsOneDataType">查询的表类型</param>
        /// <param name="fieldNames">查询的字段</param>
        /// <param name="filterFieldNames">过滤条件</param>
        /// <returns>返回查询的数据</returns>
        public MDataTable GetGpsOneData(int[] cityIds, AlysTime alysTime, int gpsOneDataType, string[] fieldNames, string filterFieldNames)
        {
            // sbFieldNames becomes the select list and sbSqlWhere the full WHERE clause. Both are
            // passed as text to the data layer.
            StringBuilder sbFieldNames = new StringBuilder();
            StringBuilder sbSqlWhere = new StringBuilder();

            //允许查看的字段
            List<BaseObject> gpsOneColumnNameAndFieldNames = GetGpsOneColumnNameAndFieldName(gpsOneDataType);
            // Maps each configured fieldName to its database columnName, for all columns
            // regardless of isValid. A duplicate fieldName in the config makes Add throw. If the
            // type has no columns, the helper returns null and the loop throws.
            Dictionary<string, string> nameColumnNameDic = new Dictionary<string, string>();
            foreach (var nameColumnName in gpsOneColumnNameAndFieldNames)
            {
                nameColumnNameDic.Add(nameColumnName.ObjectName, nameColumnName.ObjectKey.ToString());
            }

            //所有的选择的字段
            foreach (string fieldName in fieldNames)
            {
                // Each selected field becomes "column as field", separated by commas. For example,
                // fields {lat, lon} mapped to LAT_COL and LON_COL give "LAT_COL as lat,LON_COL as
                // lon". A field name missing from the config throws KeyNotFoundException.
                if (sbFieldNames.Length == 0)
                {
                    sbFieldNames.Append(nameColumnNameDic[fieldName] + " as " + fieldName);
                    continue;
                }
                else
                    sbFieldNames.Append(("," + nameColumnNameDic[fieldName] + " as " + fieldName));
            }

            //查询的几个城市
            foreach (int cityId in cityIds)
            {
                // City ids are joined with commas and then wrapped. For example, {1,3} gives
                // "city_id in (1,3) and " followed by the string form of alysTime, which must
                // therefore render as a SQL condition.
                if (sbSqlWhere.Length == 0)
                {
                    sbSqlWhere.Append(cityId);
                }
                else
                    sbSqlWhere.Append("," + cityId);
            }
            sbSqlWhere.Insert(0, "city_id in (");
            sbSqlWhere.Append(") and " + alysTime);

            //过滤条件
            if (string.IsNullOrEmpty(filterFieldNames) == false) //有过滤的条件
            {
                // Conditions are separated by '$'. Inside one condition, '@' separates parts:
                // element 1 is the field name and element 2 is "operator#value", while element 0
                // is not read. For example, "x@speed@[)#10,20" on a numeric column gives " and
                // SPEED_COL >= 10 and SPEED_COL < 20 ".
                string[] conditions = filterFieldNames.Split('$');//条件间
                foreach (string allCondition in conditions)
                {
                    string[] single = allCondition.Split('@');//区分字段名term[0] 和字段集合
                    // The same token is the key into nameColumnNameDic and the columnName that
                    // GetGpsOneDataType searches for. When GetGpsOneDataType finds no Column with
                    // that columnName, the value is quoted as a string.
                    sbSqlWhere.Append(" and " + nameColumnNameDic[single[1]]);
                    string[] whereType = single[2].Split(new char[] { '#' });
                    // In range operators, the first character sets the lower bound ('[' is
                    // inclusive >=, '(' is exclusive >). The second character sets the upper bound
                    // (']' is inclusive <=, ')' is exclusive <). The value must be "low,high".
                    if (whereType[0] == "[]" || whereType[0] == "[)" || whereType[0] == "(]" || whereType[0] == "()")
                    {
                        if (whereType[0][0] == '[')
                            sbSqlWhere.Append(" >= ");
                        else
                            sbSqlWhere.Append(" > ");
                        string[] value = whereType[1].Split(',');
                        // Numeric columns get unquoted literals that ValidateSqlNumber has
                        // checked. Other columns get single-quoted literals with embedded quotes
                        // doubled.
                        if (GetGpsOneDataType(gpsOneDataType, single[1]))
                        {
                            sbSqlWhere.Append(ValidateSqlNumber(value[0]) + " and " + nameColumnNameDic[single[1]]);
                            if (whereType[0][1] == ']')
                                sbSqlWhere.Append(" <= ");
                            else
                                sbSqlWhere.Append(" < ");
                            sbSqlWhere.Append(ValidateSqlNumber(value[1]) + " ");
                        }
                        else
                        {
                            sbSqlWhere.Append("'" + EscapeSqlValue(value[0]) + "' and " + nameColumnNameDic[single[1]]);
                            if (whereType[0][1] == ']')
                                sbSqlWhere.Append(" <= ");
                            else
                                sbSqlWhere.Append(" < ");
                            sbSqlWhere.Append("'" + EscapeSqlValue(value[1]) + "' ");
                        }
                    }
                    else if (whereType[0] == "IN")
                    {
                        // Each comma-separated value becomes one list item, and the trailing comma
                        // is then removed. For example, "a,b" gives " in ('a','b') " for text
                        // columns and " in (a,b) " for numeric ones. Text values cannot contain
                        // commas, because a comma always splits them.
                        sbSqlWhere.Append(" in (");
                        if (GetGpsOneDataType(gpsOneDataType, single[1]))
                        {
                            string[] value = whereType[1].Split(',');
                            foreach (string temp in value)
                            {
                                sbSqlWhere.Append(ValidateSqlNumber(temp) + ",");
                            }
                            sbSqlWhere.Remove(sbSqlWhere.Length - 1, 1);
                            sbSqlWhere.Append(") ");
                        }
                        else
                        {
                            string[] value = whereType[1].Split(',');
                            foreach (string temp in value)
                            {
                                sbSqlWhere.Append("'" + EscapeSqlValue(temp) + "',");
                            }
                            sbSqlWhere.Remove(sbSqlWhere.Length - 1, 1);
                            sbSqlWhere.Append(") ");
                        }
                    }
                    else
                    {
                        // Any other operator must consist only of <, >, = and !, or
                        // CheckFilterOperator throws ArgumentException. For example, "=" with
                        // value abc on a text column gives " = 'abc'".
                        sbSqlWhere.Append(" " + CheckFilterOperator(whereType[0]) + " ");
                        if (GetGpsOneDataType(gpsOneDataType, single[1]))
                        {
                            sbSqlWhere.Append(ValidateSqlNumber(whereType[1]));
                        }
                        else
                            sbSqlWhere.Append("'" + EscapeSqlValue(whereType[1]) + "'");
                    }
                }
            }

            // Types 1 to 3 each report their own progress message. Any other type reaches the
            // query without a message.
            if (gpsOneDataType == 1)
            {
                JobProgressListener.ReportWorkProgress("正在查询主表数据！");
            }
            if (gpsOneDataType == 2)
            {
                JobProgressListener.ReportWorkProgress("正在查询PN1表数据！");
            }
            if (gpsOneDataType == 3)
            {
                JobProgressListener.ReportWorkProgress("正在查询PN2表数据！");
            }
            MDataTable result = null;
            // Only the query call is guarded. Validation exceptions thrown while building the
            // filter happen earlier and propagate to the caller. Any query failure returns null,
            // and a popup is shown only for messages containing ORA-03113.
            try
            {
                // The table name comes from the tableName attribute of the Table element for this
                // type.
                result = GpsOneQueryData.GetGpsOneData(this.GetGpsOneTableName(gpsOneDataType), sbFieldNames.ToString(), sbSqlWhere.ToString(), JobProgressListener);
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("ORA-03113"))
                {
                    MsgPopup.Error("通信通道的文件结束!");
                }
                return null;
            }
            JobProgressListener.ReportWorkProgress("查询完毕，正在整理数据！");

            #region 修改表头卡件列名，以表头显示
            // Each result column gets its configured caption as the display header. Names are
            // lowercased on both sides, so the match ignores case. A result column whose name
            // matches no valid configured columnName throws KeyNotFoundException.
            List<BaseObject> columnNameAndFieldNames = GetGpsOneFields(gpsOneDataType);
            Dictionary<string, string> columnNameDic = new Dictionary<string, string>();
            foreach (var columnNameAndFieldName in columnNameAndFieldNames)
            {
                columnNameDic.Add(columnNameAndFieldName.ObjectKey.ToString().ToLower(), columnNameAndFieldName.ObjectName);
            }

            foreach (DataColumn dataColumn in result.Columns)
            {
                dataColumn.Caption = columnNameDic[dataColumn.ColumnName.ToLower()];
            }

            #endregion

            return result;
        }

        /// <summary>
        /// 查询AGpsOne统计数据
        /// </summary>
        /// <param name="cityIds">选择的城市ID</param>
        /// <param name="alysTime">选择的时间</param>
        /// <returns>返回查询的数据，GpsOne的统计</returns>
        public MDataTable GetGpsOneStatResult(int[] cityIds, AlysTime alysTime)
        {
            //查询条件
            StringBuilder sbSqlWhere = new StringBuilder();
            // Builds the same "city_id in (...) and time" clause as GetGpsOneData.
            foreach (int cityId in cityIds)
            {
                if (sbSqlWhere.Length == 0)
                {
                    sbSqlWhere.Append(cityId);
                }
                else
                    sbSqlWhere.Append("," + cityId);
            }
            sbSqlWhere.Insert(0, "city_id in (");
            sbSqlWhere.Append(") and " + alysTime);

            MDataTable locateTotalDataTable = null, locateSuccessTotalDataTable = null, bsLocateSuccessTotalDataTable = null,
                bsLostNeCountDataTable = null, neCountTotalDataTable = null;
            // The five statistics queries run in sequence. If any one fails, the whole method
            // returns null with no partial result.
            try
            {
                JobProgressListener.ReportWorkProgress("正在统计定位总次数、PN查找成功次数、PN查找总次数...");
                locateTotalDataTable = GpsOneQueryData.GetGpsOneTotal(sbSqlWhere.ToString(), JobProgressListener);
                JobProgressListener.ReportWorkProgress("正在统计定位成功次数...");
                locateSuccessTotalDataTable = GpsOneQueryData.GetGpsOneLocateSucCount(sbSqlWhere.ToString(), JobProgressListener);
                JobProgressListener.ReportWorkProgress("正在统计BS查找成功次数...");
                bsLocateSuccessTotalDataTable = GpsOneQueryData.GetGpsOneBsLocateSucCount(sbSqlWhere.ToString(), JobProgressListener);
                JobProgressListener.ReportWorkProgress("正在统计BS查找失败的缺失基站数量...");
                bsLostNeCountDataTable = GpsOneQueryData.GetGpsOneBsLostNeCount(sbSqlWhere.ToString(), JobProgressListener);
                JobProgressListener.ReportWorkProgress("正在统计基站数量...");
                neCountTotalDataTable = GpsOneQueryData.GetGpsOneNeCount(cityIds, alysTime, JobProgressListener);
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("ORA-03113"))
                {
                    MsgPopup.Error("通信通道的文件结束!");
                }
                return null;
            }
            JobProgressListener.ReportWorkProgress("查询完毕，正在整理数据...");

            // city_id is a working column used to build match keys and is removed before
            // returning. Captions are the display headers.
            MDataTable result = new MDataTable();
            result.Columns.Add("city_id", typeof(int));
            result.Columns.Add("cityId", typeof(string));
            result.Columns["cityId"].Caption = "城市";
            result.Columns.Add("startTime", typeof(DateTime));
            result.Columns["startTime"].Caption = "统计时间";
            result.Columns.Add("bsLostNeCount", typeof(int));
            result.Columns["bsLostNeCount"].Caption = "BS查找失败的缺失基站数量";
            result.Columns.Add("neCount", typeof(int));
            result.Columns["neCount"].Caption = "城市基站数量";
            result.Columns.Add("bsaDataMissRate", typeof(double));
            result.Columns["bsaDataMissRate"].Caption = "BSA数据缺失率(%)";
            result.Columns.Add("pnLocateSucCount", typeof(int));
            result.Columns["pnLocateSucCount"].Caption = "PN查找成功次数";
            result.Columns.Add("pnLocateCount", typeof(int));
            result.Columns["pnLocateCount"].Caption = "PN查找总次数";
            result.Columns.Add("pnSuccessRate", typeof(double));
            result.Columns["pnSuccessRate"].Caption = "PN查找成功率(%)";
            result.Columns.Add("bsLocateSucCount", typeof(int));
            result.Columns["bsLocateSucCount"].Caption = "BS查找成功次数";
            result.Columns.Add("locateCount", typeof(int));
            result.Columns["locateCount"].Caption = "定位总次数";
            result.Columns.Add("bsSuccessRate", typeof(double));
            result.Columns["bsSuccessRate"].Caption = "BS查找成功率(%)";
            result.Columns.Add("locateSucCount", typeof(int));
            result.Columns["locateSucCount"].Caption = "定位成功次数";
            result.Columns.Add("localSuccessRate", typeof(double));
            result.Columns["localSuccessRate"].Caption = "定位成功率(%)";
            //填入定位总次数、PN查找成功次数、PN查找总次数的数据
            
            if (locateTotalDataTable != null)
            {
                // Output rows come only from the totals table, one per row there. The other tables
                // only fill in values for matching city and time pairs, so pairs found only in
                // those tables are dropped.
                foreach (DataRow drMid in locateTotalDataTable.Rows)
                {
                    DataRow dr = result.NewRow();
                    dr["city_id"] = drMid["city_id"];
                    // Replaces the numeric id with the city's display name in the cityId column.
                    dr["cityId"] = City.GetById(Convert.ToInt32(drMid["city_id"])).CityName;
                    dr["startTime"] = drMid["start_time"];
                    dr["locateCount"] = drMid["locateCount"].Equals(null) ? 0 : drMid["locateCount"];
                    dr["pnLocateSucCount"] = drMid["pnLocateSucCount"].Equals(null) ? 0 : drMid["pnLocateSucCount"];
                    dr["pnLocateCount"] = drMid["pnLocateCount"].Equals(null) ? 0 : drMid["pnLocateCount"];
                    result.Rows.Add(dr);
                }
            }
            #region 填入定位成功次数

            // Keyed by the city_id text followed directly by the start_time text. When a key
            // repeats, the first row wins and later rows are ignored. The two lookups that follow
            // use the same scheme.
            Dictionary<string, int> localtionSucDic = new Dictionary<string, int>();
            if (locateSuccessTotalDataTable != null)
            {
                foreach (DataRow drMid in locateSuccessTotalDataTable.Rows)
                {
                    if (localtionSucDic.ContainsKey(drMid["city_id"].ToString() + drMid["start_time"].ToString()) == false)
                    {
                        localtionSucDic.Add(drMid["city_id"].ToString() + drMid["start_time"].ToString(), Convert.ToInt32(drMid["locateSucCount"]));
                    }
                }
            }

            #endregion

            #region 填入BS查找成功次数

            Dictionary<string, int> bsLocateSucDic = new Dictionary<string, int>();
            if (bsLocateSuccessTotalDataTable != null)
            {
                foreach (DataRow drMid in bsLocateSuccessTotalDataTable.Rows)
                {
                    if (bsLocateSucDic.ContainsKey(drMid["city_id"].ToString() + drMid["start_time"].ToString()) == false)
                    {
                        bsLocateSucDic.Add(drMid["city_id"].ToString() + drMid["start_time"].ToString(), Convert.ToInt32(drMid["bsLocateSucCount"]));
                    }
                }
            }

            #endregion

            #region 填入BS查找失败的缺失基站数量

            Dictionary<string, int> noBsLocateSucOrMissNeDic = new Dictionary<string, int>();
            if (bsLostNeCountDataTable != null)
            {
                foreach (DataRow drMid in bsLostNeCountDataTable.Rows)
                {
                    if (noBsLocateSucOrMissNeDic.ContainsKey(drMid["city_id"].ToString() + drMid["start_time"].ToString()) == false)
                    {
                        noBsLocateSucOrMissNeDic.Add(drMid["city_id"].ToString() + drMid["start_time"].ToString(), Convert.ToInt32(drMid["bsLostNeCount"]));
                    }
                }
            }

            #endregion

            #region 填入基站数量

            // Base station counts are keyed by city and the date part of time_stamp only. One
            // count therefore applies to every row of that city on that day, whatever the time of
            // day.
            Dictionary<string, int> neCountDic = new Dictionary<string, int>();
            if (neCountTotalDataTable != null)
            {
                foreach (DataRow drMid in neCountTotalDataTable.Rows)
                {
                    if (neCountDic.ContainsKey(drMid["city_id"].ToString() + Convert.ToDateTime(drMid["time_stamp"]).ToShortDateString()) == false)
                    {
                        neCountDic.Add(drMid["city_id"].ToString() + Convert.ToDateTime(drMid["time_stamp"]).ToShortDateString(), Convert.ToInt32(drMid["neCount"]));
                    }
                }
            }

            #endregion

            int rowCountDataTable = result.Rows.Count;
            for (int i = 0; i < rowCountDataTable; i++)
            {
                // midKey1 rebuilds the city and start_time key used by the three count lookups.
                // midKey2 uses only the short date, to match neCountDic.
                string midKey1 = result.Rows[i]["city_id"] + result.Rows[i]["startTime"].ToString();
                string midKey2 = result.Rows[i]["city_id"] + Convert.ToDateTime(result.Rows[i]["startTime"]).ToShortDateString();

                // Missing entries default to 0, so the rate calculations below always receive
                // numbers.
                if (localtionSucDic.ContainsKey(midKey1))
                {
                    result.Rows[i]["locateSucCount"] = localtionSucDic[midKey1];
                }
                else
                {
                    result.Rows[i]["locateSucCount"] = 0;
                }

                if (bsLocateSucDic.ContainsKey(midKey1))
                {
                    result.Rows[i]["bsLocateSucCount"] = bsLocateSucDic[midKey1];
                }
                else
                {
                    result.Rows[i]["bsLocateSucCount"] = 0;
                }

                if (noBsLocateSucOrMissNeDic.ContainsKey(midKey1))
                {
                    result.Rows[i]["bsLostNeCount"] = noBsLocateSucOrMissNeDic[midKey1];
                }
                else
                {
                    result.Rows[i]["bsLostNeCount"] = 0;
                }

                if (neCountDic.ContainsKey(midKey2))
                {
                    result.Rows[i]["neCount"] = neCountDic[midKey2];
                }
                else
                {
                    result.Rows[i]["neCount"] = 0;
                }

                //计算比率
                
                if (result.Rows[i]["neCount"].Equals(0))
                {
                    result.Rows[i]["bsaDataMissRate"] = 0;
                }
                else
                {
                    result.Rows[i]["bsaDataMissRate"] = Math.Round(Convert.ToDouble(result.Rows[i]["bsLostNeCount"]) / Convert.ToDouble(result.Rows[i]["neCount"]), 6) * 100;
                }

                // For example, 7 successes of 9 round to 0.777778 and scale to about 77.7778.
                if (result.Rows[i]["pnLocateCount"].Equals(0))
                {
                    result.Rows[i]["pnSuccessRate"] = 0;
                }
                else
                {
                    result.Rows[i]["pnSuccessRate"] = Math.Round(Convert.ToDouble(result.Rows[i]["pnLocateSucCount"]) / Convert.ToDouble(result.Rows[i]["pnLocateCount"]), 6) * 100;
                }
                
                // The BS success rate and the overall location success rate both divide by
                // locateCount, so a zero count zeroes both.
                if (result.Rows[i]["locateCount"].Equals(0))
                {
                    result.Rows[i]["bsSuccessRate"] = 0;
                    result.Rows[i]["localSuccessRate"] = 0;
                }
                else
                {
                    result.Rows[i]["bsSuccessRate"] = Math.Round(Convert.ToDouble(result.Rows[i]["bsLocateSucCount"]) / Convert.ToDouble(result.Rows[i]["locateCount"]), 6) * 100;
                    result.Rows[i]["localSuccessRate"] = Math.Round(Convert.ToDouble(result.Rows[i]["locateSucCount"]) / Convert.ToDouble(result.Rows[i]["locateCount"]), 6) * 100;
                }
            }

            // The numeric key is dropped once all matching is done, leaving only the city name.
            result.Columns.Remove("city_id");

            return result;
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// Starts with a separator because it is appended directly to Application.StartupPath.
        /// </summary>
        private string xmlPath = System.IO.Path.DirectorySeparatorChar + System.IO.Path.Combine("data", "config", "GpsOneCfg.xml");

        /// <summary>
        /// Assigning null through the JobProgressListener setter makes the getter resolve a
        /// listener again on the next read.
        /// </summary>
        private IJobProgressListener _jobListener = null;//进度监听
        /// <summary>
        /// Replaced on every InitXml call. SaveXml writes whatever the latest InitXml loaded, plus
        /// any edits made since.
        /// </summary>
        private XmlDocument _xmlDoc;

        #region xml 
        /// <summary>
        /// 初始化xml文件
        /// </summary>
        private void InitXml()
        {
            // Always loads a fresh copy from disk, discarding unsaved edits to the previous
            // document. A missing or malformed file throws here.
            _xmlDoc = new XmlDocument();
            _xmlDoc.Load(Application.StartupPath + xmlPath);
        }

        /// <summary>
        /// 保存XML文件。
        /// </summary>
        public void SaveXml()
        {
            // Needs a prior InitXml call; before any load, _xmlDoc is null and this throws.
            _xmlDoc.Save(Application.StartupPath + xmlPath);

        }

        #endregion

        /// <summary>
        /// 获取当前最大的模板标识值
        /// </summary>
        /// <returns></returns>
        public int GetMaxTemplateId(int gpsOneDataType)
        {
            // Returns the largest numeric templateId for the type, or 0 when the type has none.
            // For example, ids 1, 4, 2 give 4. A non-numeric id makes Convert.ToInt32 throw.
            InitXml();
            XmlNodeList objectNodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Template[@type={0}]", gpsOneDataType));

            if (objectNodes == null || objectNodes.Count == 0)
            {
                return 0;
            }
            else
            {
                int temp = 0;
                foreach (XmlNode node in objectNodes)
                {
                    if (Convert.ToInt32(node.Attributes["templateId"].InnerText) > temp)
                    {
                        temp = Convert.ToInt32(node.Attributes["templateId"].InnerText); 
                    }
                }
                return temp;
            }

        }

        /// <summary>
        /// 更改模板ID
        /// </summary>
        /// <param name="oldTemplateId"></param>
        /// <param name="newTemplateId"></param>
        public void UpdateTemplateId(int gpsOneDataType, int oldTemplateId, int newTemplateId)
        {
            // Reloads, rewrites the first template matching the old id and type, and saves at
            // once, so each call is a separate file write. An unknown old id leaves the node null
            // and throws.
            InitXml();
            XmlNode selectedTemplateNode = _xmlDoc.SelectSingleNode(string.Format("GpsOneCfg/Template[@templateId={0}][@type={1}]", 
                oldTemplateId, gpsOneDataType));
            selectedTemplateNode.Attributes["templateId"].InnerText = newTemplateId.ToString();
            SaveXml();
        }

        /// <summary>
        ///  获取GpsOne表名
        /// </summary>
        /// <param name="gpsOneDataType"></param>
        /// <returns></returns>
        public string GetGpsOneTableName(int gpsOneDataType)
        {
            // The Table for this type must exist and carry tableName, or the attribute read
            // throws.
            InitXml();
            XmlNode node = _xmlDoc.SelectSingleNode(string.Format("GpsOneCfg/Table[@type={0}]", gpsOneDataType));
            return node.Attributes["tableName"].InnerText;
        }

        /// <summary>
        /// 获取字段名称和列名
        /// </summary>
        /// <param name="gpsOneDataType"></param>
        /// <returns></returns>
        private List<BaseObject> GetGpsOneColumnNameAndFieldName(int gpsOneDataType)
        {
            // Unlike GetGpsOneFields, this ignores isValid and pairs fieldName (name) with
            // columnName (key). GetGpsOneData uses it to translate requested fields into database
            // columns.
            InitXml();
            XmlNodeList objectNodes = _xmlDoc.SelectNodes(string.Format("GpsOneCfg/Table[@type={0}]/Column",
                gpsOneDataType));
            if (objectNodes == null || objectNodes.Count == 0)
            {
                return null;
            }
            else
            {
                List<BaseObject> baseObjectList = new List<BaseObject>();
                foreach (XmlNode node in objectNodes)
                {
                    baseObjectList.Add(new BaseObject(node.Attributes["fieldName"].InnerText,node.Attributes["columnName"].InnerText));
                }
                return baseObjectList;
            }
        }

        /// <summary>
        /// 判断字段是否为数字类型
        /// </summary>
        /// <param name="gpsOneDataType"></param>
        /// <param name="columnName"></param>
        /// <returns>false为string,true为数字类型</returns>
        private bool GetGpsOneDataType(int gpsOneDataType, string columnName)
        {
            InitXml();
            // The column name is placed inside single quotes in the XPath, so the match is on its
            // exact text.
            XmlNode node = _xmlDoc.SelectSingleNode(string.Format("GpsOneCfg/Table[@type={0}]/Column[@columnName='{1}']",
                gpsOneDataType,columnName));
            // An unknown column counts as text, so its filter values are quoted.
            if (node == null)
                return false;
            // Only a dataType of exactly "string" gives false; any other text, such as "int",
            // gives true and leads to unquoted numeric literals.
            return (node.Attributes["dataType"].InnerText == "string" ? 0 : 1) == 0 ? false : true;
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // A null value is returned unchanged, so wrapping it in quotes produces ''.
            if (value == null)
                return value;
            // Doubles each quote, so O'Neil becomes O''Neil and stays one literal inside the
            // surrounding quotes.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 检查过滤条件的比较操作符只由比较符号组成
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        private static string CheckFilterOperator(string op)
        {
            // The trimmed text must be non-empty and made only of <, >, = and !. ">=", "<>" and
            // "!=" pass, while "like" or "= 1" leave other characters after the symbol trim and
            // throw.
            string text = op == null ? "" : op.Trim();
            if (text.Length == 0 || text.Trim('<', '>', '=', '!').Length != 0)
                throw new ArgumentException("过滤条件操作符无效，请重新选择。");
            // The original text is returned untrimmed, so any surrounding spaces reach the SQL as
            // given.
            return op;
        }

        /// <summary>
        /// 校验数字类型的过滤值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ValidateSqlNumber(string value)
        {
            double number;
            // Parses with the invariant culture and NumberStyles.Float, which allows signs, a
            // decimal point and exponents but no thousands separators. For example, "1.5" and
            // "-2e3" pass, while "1,5" throws FormatException.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new FormatException("过滤条件数值格式无效");
            // Returns the caller's trimmed text, not a reformatted number, so the literal keeps
            // the caller's exact form.
            return value.Trim();
        }

        #endregion
    }
}
