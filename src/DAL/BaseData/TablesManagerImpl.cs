/*
 * Converts MDataTable columns for display. Each column name is looked up in a translation map
 * built from TransStruct.xml. A matching entry names an assembly and class whose IElementData
 * instance turns the column's raw value, optionally paired with a second column, into a display
 * value. Numeric columns without a class entry get a DoubleFormat instead. TableFormat builds a
 * new table with adjusted column types, copies every row and replaces the translated cells, while
 * the filter and field-code helpers pass straight to the base class.
 */
#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Utils;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.DAL.BaseData;
#endregion

namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    /// <summary>
    /// 表管理服务（提供中文表头和字典转换服务）
    /// </summary>
    [ServiceImplementation(typeof(ITablesManager))]
    public class TablesManagerImpl : TablesManagerBase, ITablesManager
    {
        /// <summary>
        /// 取得转换结构
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        protected internal static TransStruct GetTransStructNew(DataColumn column)
        {
            // The trimmed name is used both for the lookup and as the source field of the returned
            // structure.
            string colName = column.ColumnName.Trim();
            string refColName = "";
            string className = "";
            string spaceName = "";
            string typeId = "";



            // The map is shared through HttpRuntime.Cache and built only on a cache miss. It is
            // inserted without expiry, so changes to the XML are not picked up until the cache
            // drops the entry and the next call rebuilds it.
            Dictionary<string, XmlNode> transStructXmlList = (Dictionary<string, XmlNode>)System.Web.HttpRuntime.Cache["RnopTransStructXmlList"];
            if (transStructXmlList == null)
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(GlobalVariable.ConfigFilePath + "TransStruct.xml");
                XmlElement xmlroot = xmldoc.DocumentElement;
                XmlNodeList itemlist = xmlroot.SelectNodes("item");
                // With no item nodes nothing is cached and no translation is returned.
                if (itemlist == null) return null;
                transStructXmlList = new Dictionary<string, XmlNode>();
                foreach (XmlNode item in itemlist)
                {
                    // One item can cover several columns listed with "|" (a|b), and every listed
                    // name maps to the same node.
                    string[] colNamelist = item.Attributes["colName"].Value.Split('|');
                    string isCounterId = item.Attributes["isCounterId"] == null ? null : item.Attributes["isCounterId"].Value.ToUpper();
                    string isTrans = item.Attributes["isTrans"].Value.ToUpper();
                    if (isCounterId == null)
                        isCounterId = "";

                    if (isTrans == "FALSE")
                        continue;
                    foreach (string colName1 in colNamelist)
                    {
                        // Counter columns, those containing MC00 or flagged isCounterId TRUE, are
                        // registered under both the upper-case counter id and the upper-case name
                        // from GetPmName, so a header using either form finds the same item.
                        if ((colName1.ToUpper().IndexOf("MC00") > -1) || (isCounterId == "TRUE"))
                        {
                            String kpiName = PlatPmCounterDef.GetPmName(colName1.ToUpper());
                            // On duplicate keys the first item read keeps the key and later ones
                            // are ignored.
                            if (!transStructXmlList.ContainsKey(kpiName.ToUpper()))
                            {
                                transStructXmlList.Add(kpiName.ToUpper(), item);
                            }
                            if (!transStructXmlList.ContainsKey(colName1.ToUpper()))
                            {
                                transStructXmlList.Add(colName1.ToUpper(), item);
                            }
                        }
                        else
                        {
                            if (!transStructXmlList.ContainsKey(colName1.ToUpper()))
                            {
                                transStructXmlList.Add(colName1.ToUpper(), item);
                            }
                        }
                    }
                }
                System.Web.HttpRuntime.Cache.Insert("RnopTransStructXmlList", transStructXmlList);
            }
            // With an empty map, a double or decimal column is formatted at once. Other types fall
            // through and end with null below.
            if (transStructXmlList.Count == 0)
            {
                if (column.DataType == typeof(double) || column.DataType == typeof(decimal))
                {
                    return new TransStruct(colName, new string[] { colName }, new DoubleFormat());
                }
            }
            // Keys are stored upper-case, so lookup ignores the letter case of the column name.
            if (transStructXmlList.ContainsKey(colName.ToUpper()))
            {
                XmlNode item1 = transStructXmlList[colName.ToUpper()];
                className = item1.Attributes["className"].Value;
                spaceName = item1.Attributes["spaceName"].Value;
                refColName = item1.Attributes["otherColName"].Value;
                typeId = item1.Attributes["typeId"].Value;
            }


            // A column without a class entry only gets a formatter when it is numeric. Otherwise
            // control reaches the final branch and returns null.
            if (className == "" || spaceName == "")
            {

                if ((column.DataType == typeof(double)) || (column.DataType == typeof(decimal)))
                {
                    return new TransStruct(colName, new string[] { colName }, new DoubleFormat());
                }
            }
            // When otherColName is set, the id fields are this column followed by the other one,
            // and GetName receives their values in that order.
            if (!string.IsNullOrEmpty(refColName) && !string.IsNullOrEmpty(spaceName) && !string.IsNullOrEmpty(className))
            {
                // spaceName is the assembly to load and className the type created from it. A
                // fresh instance is created for the returned structure.
                IElementData iData = (IElementData)Assembly.Load(spaceName).CreateInstance(className);
                return new TransStruct(colName, new string[] { colName, refColName },
                   (IElementData)Assembly.Load(spaceName).CreateInstance(className), typeId);
            }
            else if (!string.IsNullOrEmpty(spaceName) && !string.IsNullOrEmpty(className))
            {
                return new TransStruct(colName, new string[] { colName },
                   (IElementData)Assembly.Load(spaceName).CreateInstance(className), typeId);
            }
            else
            {
                // No usable class: numeric columns still get DoubleFormat, and everything else
                // gets no translation.
                if ((column.DataType == typeof(double)) || (column.DataType == typeof(decimal)))
                {
                    return new TransStruct(colName, new string[] { colName }, new DoubleFormat());
                }
                return null;
            }

        }

        #region ITablesManager 成员
        /// <summary>
        /// 中文表头转换
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public MDataTable TableFormat(MDataTable table)
        {
            // A null table passes straight through.
            if (table == null)
                return table;
            List<TransStruct> transList = new List<TransStruct>();

            MDataTable resultTalbe = table.Clone();
            // The Tag is carried over so that the formatted table keeps the source's attached
            // metadata.
            resultTalbe.Tag = table.Tag;
            foreach (DataColumn column in resultTalbe.Columns)
            {
                TransStruct ts = GetTransStructNew(column);
                if (ts != null)
                {
                    // Column types are changed before any row is added, since a DataColumn's type
                    // cannot be changed once it holds data. Formatted columns become double, and
                    // every other translated column becomes string so that display names fit.
                    if (ts.transInstance is DoubleFormat)
                        column.DataType = typeof(double);
                    else
                    {
                        column.DataType = typeof(string);
                    }
                    transList.Add(ts);
                }

                // Every column, translated or not, gets an identity entry in ColumnMap unless one
                // already exists.
                if (!resultTalbe.ColumnMap.Contains(column.ColumnName))
                    resultTalbe.ColumnMap.Add(column.ColumnName, column.ColumnName);
            }
            foreach (DataRow row in table.Rows)
            {
                DataRow nRow = resultTalbe.NewRow();
                // Raw values are copied first, and only cells whose translation succeeds are
                // overwritten below.
                nRow.ItemArray = row.ItemArray;
                foreach (TransStruct ts in transList)
                {
                    List<string> id = new List<string>();
                    bool flag = true;
                    if (ts.transInstance is DictTrans && ts.isTran)
                    {
                        // For dictionary translations the TypeId leads the id array. For example,
                        // TypeId 5 and a cell value 2 give ["5","2"].
                        id.Add(ts.TypeId);
                    }
                    foreach (string strid in ts.idFields)
                    {
                        // If an id column is missing from the source table, this translation is
                        // skipped for the row and the raw value stays.
                        if ((!table.Columns.Contains(strid)) || (flag == false))
                        {
                            flag = false;
                            break;
                        }
                        id.Add(row[strid].ToString());
                    }
                    if (flag == true)
                    {
                        if (ts.transInstance != null)
                        {
                            object onode = ts.transInstance.GetName(id.ToArray());
                            // A null name leaves the copied raw value in place.
                            if (onode != null)
                            {
                                nRow[ts.sourceField] = onode;
                            }
                        }


                    }

                }
                resultTalbe.Rows.Add(nRow);

            }
            return resultTalbe;
        }

        public string FormatFilter(string input, char prefix)
        {
            // Delegates unchanged to the base class implementation.
            return TablesManagerBase.FormatFilter(input, prefix);
        }

        public string FieldCodeToName(string fieldCode)
        {
            // Delegates unchanged to the base class implementation.
            return TablesManagerBase.FieldCodeToName(fieldCode);
        }

        #endregion
    }
}
