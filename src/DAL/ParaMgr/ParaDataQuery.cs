/*
 * Builds and runs SQL for parameter queries on network elements and returns the rows as MDataTable
 * objects filled through AdoNetHelper.Instance. The GetParaInfo overloads collect a parameter
 * field list from ParaInfo and find the table that holds the first field. Their select list starts
 * with an empty 对象名称 column and the key fields from GetCfgField, followed by either an element
 * condition from GetEquipWhere or a value condition from GetWhere, which uses Getoperate,
 * NumericValue and SqlQuote. The GetParaQueryResult overloads read parameters for one oid, for an
 * oid set joined through a temporary table, or for an ObjFilter scope. In the ObjFilter case
 * SetColumn plans the columns, tableFormat types them, GetFilterStr creates temporary tables that
 * are dropped after each table's read, and rows are merged on oid plus time_stamp. The remaining
 * methods run single lookup queries against vendor, city and parameter-check tables.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model.Share.PlatTables;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.DAL.Theme;

namespace RNOP.UIDS.CDMA.DAL.ParaMgr
{
    /// <summary>
    /// Holds only static methods and no fields, so calls keep no state of their own between them;
    /// every query goes through AdoNetHelper.Instance.
    /// </summary>
    class ParaDataQuery
    {
        //按单个设备查参数
        public static MDataTable GetParaInfo(EquipFilter equipQueryCondition)
        {
            // Reads all parameters of one parameter type for the elements selected by the filter.
            // Both conversions run before the try block, so a null Vendor or Version, or a key
            // that is not numeric text, raises to the caller. Every failure inside the try is only
            // printed to the console and leaves the empty result table.
            int vendorID = Convert.ToInt32(equipQueryCondition.Vendor.ObjectKey);
            int versionID = Convert.ToInt32(equipQueryCondition.Version.ObjectKey);
            // The table name DTParaQuery is shared by every GetParaInfo overload and by the
            // single-oid GetParaQueryResult.
            MDataTable ParaTable = new MDataTable("DTParaQuery");
            try
            {
                ParaTableInfo DTInfo = new ParaTableInfo();
                List<ParaTableField> TableField = new List<ParaTableField>();


                // With a null ParaType the list stays empty, so TableField stays empty too. Taking
                // its first element below then throws, and the catch turns that into an empty
                // result.
                List<string> lstField = new List<string>();
                if (equipQueryCondition.ParaType != null)
                {
                    lstField = ParaInfo.GetParaFields(equipQueryCondition.ParaType.ObjectKey.ToString());
                }
                // The parameterless GetParaFields returns a hashtable keyed by field name whose
                // values are cast to BaseObject here; each value's ObjectKey becomes the key
                // handed to ParaTableField. A name missing from the hashtable gives null, the
                // ObjectKey access throws, and the method ends with the empty result.
                MHashtable htpara = ParaInfo.GetParaFields();
                if (lstField != null)
                {
                    for (int i = 0; i < lstField.Count; i++)
                    {
                        BaseObject objField = (BaseObject)htpara[lstField[i]];
                        ParaTableField ParaTableField = new ParaTableField(objField.ObjectKey.ToString(), lstField[i]);
                        TableField.Add(ParaTableField);
                    }
                }
                string slevelId = equipQueryCondition.EquipType.ObjectKey.ToString();
                // The empty literal aliased 对象名称 puts a name column into the result without
                // reading one from the table; in this code only the single-oid GetParaQueryResult
                // fills such a column.
                string cId = "'' 对象名称,";
                DTInfo.FieldInfo = TableField;
                 
                // The table is resolved from the first field alone, so every field of the type is
                // read from that one table. GetParaTable returns null when the definition or its
                // table name is missing.
                DTInfo.TableName = GetParaTable(TableField[0].ObjectKey.ToString());
                // GetSqlString gets the name column plus the comma-separated key fields configured
                // for the element level. The trailing spaces separate it from the GetEquipWhere
                // fragment, which follows directly and so must carry its own where keyword, as its
                // fixed fallbacks where 1=2 and where time_stamp= do.
                string strSql = DTInfo.GetSqlString(cId + GetCfgField(equipQueryCondition.EquipType.ObjectKey.ToString()))+"  ";
                string Where = GetEquipWhere(equipQueryCondition);
                AdoNetHelper.Instance.Fill(strSql + Where, ParaTable);
            }
            catch (Exception ex)
            { Console.WriteLine(ex.Message); }
            return ParaTable;
        }
        //按网元查参数
        public static MDataTable GetParaInfo(int vendorID, int versionID, string levelID, int groupMode, EquipFilter equipQueryCondition)
        {
            // Same flow as the EquipFilter overload, with three differences. The fields come from
            // the vendor, version, level, parameter type and group mode. The hashtable values are
            // DataRow objects. A missing table is logged instead of surfacing as an exception. An
            // empty field list returns the empty table before the hashtable is even loaded.
            MDataTable ParaTable = new MDataTable("DTParaQuery");
            try
            {
                ParaTableInfo DTInfo = new ParaTableInfo();
                List<ParaTableField> TableField = new List<ParaTableField>();
                //配置项：0、小区级 1、载扇级  data_level 对应取表类别  para_type 
                int nParaType = 0;
                // ParaType must be set: a null ParaType throws inside the try and yields the empty
                // table. The existing note above describes what the converted number selects.
                nParaType = CounterData.ToInt(equipQueryCondition.ParaType.ObjectKey);

                List<BaseObject> lstField = ParaInfo.GetParaFields(vendorID, versionID, levelID, nParaType, groupMode);

                if (lstField.Count == 0) return ParaTable;
                // GetParaFields(true) maps parameter ids to rows carrying field_ind, para_id and
                // data_type; all DataRow-based overloads read these columns.
                MHashtable htpara = ParaInfo.GetParaFields(true);

                if (lstField.Count > 0)
                {
                    for (int i = 0; i < lstField.Count; i++)
                    {
                        // Ids without a row are skipped. If every id is skipped, TableField is
                        // empty, the first-element access below throws, and the catch returns the
                        // empty table.
                        DataRow objField = (DataRow)htpara[lstField[i].ObjectKey.ToString()];
                        if (objField == null)
                        { continue; }
                        // Each ParaTableField pairs the row's field_ind with its para_id; the
                        // first entry's ObjectKey is then used as the parameter id for the table
                        // lookup.
                        ParaTableField ParaTableField = new ParaTableField(objField["field_ind"].ToString(), objField["para_id"].ToString());
                        TableField.Add(ParaTableField);
                    }
                }
                DTInfo.FieldInfo = TableField;
                DTInfo.TableName = GetParaTable(TableField[0].ObjectKey.ToString());
                // A null or empty table name logs the plat_vendor_table query to check for this
                // vendor, version and level and returns no rows, so Fill never runs without a
                // table name.
                if (string.IsNullOrEmpty(DTInfo.TableName))
                {
                    LogHandle.Info("找不到参数表请检查： select* from plat_vendor_table where vendor_id=" + vendorID + " and version_id=" + versionID + " and level_id='" + levelID + "'");
                    return ParaTable;
                }
                string slevelId = equipQueryCondition.EquipType.ObjectKey.ToString();
                string cId = "'' 对象名称,";
                // GetCfgField falls back to oid alone when the level has no configured field list,
                // giving a select list of '' 对象名称,oid.
                string strSql = DTInfo.GetSqlString(cId + GetCfgField(equipQueryCondition.EquipType.ObjectKey.ToString())) + "  ";

                string Where = GetEquipWhere(equipQueryCondition);
                AdoNetHelper.Instance.Fill(strSql + Where, ParaTable);
            }
            catch (Exception ex)
            { Console.WriteLine(ex.Message); }
            return ParaTable;
        }

        /// <summary>
        /// 按参数查询的结果
        /// </summary>
        /// <param name="paraQueryCondition"></param>
        /// <returns></returns>
        public static MDataTable GetParaInfo(ParaFilter paraQueryCondition)
        {
            MDataTable ParaTable = new MDataTable("DTParaQuery");
             try
            {
        
                ParaTableInfo DTInfo = new ParaTableInfo();
                List<ParaTableField> TableField = new List<ParaTableField>();
                // The field list for the parameter type holds names that also key the DataRow
                // hashtable loaded next; an empty list returns the empty table at once.
                List<string> lstField = ParaInfo.GetParaFields(paraQueryCondition.ParaType.ObjectKey.ToString());
                if (lstField.Count == 0) return ParaTable;
                MHashtable htpara = ParaInfo.GetParaFields(true);
                for (int i = 0; i < lstField.Count; i++)
                {
                    // A field with no row gives a null DataRow and the indexer throws; the catch
                    // prints the message and returns the empty table.
                    DataRow objField = (DataRow)htpara[lstField[i]];
                    ParaTableField ParaTableField = new ParaTableField(objField["field_ind"].ToString(), lstField[i]);
                    TableField.Add(ParaTableField);
                }
                DTInfo.FieldInfo = TableField;
                // Unlike the vendor-based overloads, the table name comes from
                // ParaInfo.GetParaTableName applied to the first field name.
                DTInfo.TableName = ParaInfo.GetParaTableName(lstField[0]);
                string slevelId = paraQueryCondition.EquipType.ObjectKey.ToString();
                string cId = "'' 对象名称,";
                // This overload writes where 1=1 and itself, so the condition from GetWhere has to
                // start with a column expression rather than with and. The time and city clauses
                // below are joined with and.
                string strSql = DTInfo.GetSqlString(cId + GetCfgField(paraQueryCondition.EquipType.ObjectKey.ToString())) + " where 1=1 and ";
                // The filtered parameter's field_ind and data_type are joined with a comma into
                // one string that GetWhere splits apart again. For example, field_ind 12 and
                // data_type varchar2 become 12,varchar2, and GetWhere then quotes the value as
                // text. A ParaName with no row throws and ends in the empty table.
                DataRow objParaValue = (DataRow)htpara[paraQueryCondition.ParaName.ObjectKey.ToString ()];
                string Where = GetWhere(objParaValue["field_ind"].ToString()+ "," + objParaValue["data_type"].ToString(), paraQueryCondition.Operate.ObjectKey.ToString(), paraQueryCondition.ParaValue);
                if (Where == null) return ParaTable;
                // DateTime.MinValue marks an unset time, so no time_stamp condition is added and
                // rows of every timestamp are returned.
                if(paraQueryCondition.Time!=DateTime.MinValue )
                    Where=Where + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(paraQueryCondition.Time );
                // A CityId of zero or less leaves out the city condition, so rows of every city
                // match.
                if (paraQueryCondition.CityId > 0)
                {
                    Where =Where +" and city_id ="+paraQueryCondition.CityId;
                }
                AdoNetHelper.Instance.Fill(strSql + Where, ParaTable);
            }
            catch (UIDSPromptException)
            { throw; }
            catch (Exception ex)
            { Console.WriteLine(ex.Message); }
            return ParaTable;
        }
        //按网元查参数
        public static MDataTable GetParaInfo(int vendorID, int versionID, string levelID, int groupMode, ParaFilter paraQueryCondition)
        {
            // Combines the vendor-based field selection of the EquipFilter overload with the value
            // condition of the ParaFilter overload. Fields come from vendor, version, level,
            // parameter type and group mode, and ids missing from the hashtable are skipped. A
            // missing table is logged and returns no rows. The where clause is GetWhere's
            // condition plus the optional time and city conditions.
            MDataTable ParaTable = new MDataTable("DTParaQuery");
            try
            {
                ParaTableInfo DTInfo = new ParaTableInfo();
                List<ParaTableField> TableField = new List<ParaTableField>();
                //配置项：0、小区级 1、载扇级  data_level 对应取表类别  para_type 
                int nParaType = 0;
                nParaType = CounterData.ToInt(paraQueryCondition.ParaType.ObjectKey);
                List<BaseObject> lstField = ParaInfo.GetParaFields(vendorID, versionID, levelID, nParaType, groupMode);

                if (lstField.Count == 0) return ParaTable;
                MHashtable htpara = ParaInfo.GetParaFields(true);
                if (lstField.Count > 0)
                {
                    for (int i = 0; i < lstField.Count; i++)
                    {
                        DataRow objField = (DataRow)htpara[lstField[i].ObjectKey.ToString()];
                        if (objField == null)
                        { continue; }
                        ParaTableField ParaTableField = new ParaTableField(objField["field_ind"].ToString(), objField["para_id"].ToString());
                        TableField.Add(ParaTableField);
                    }
                }
                DTInfo.FieldInfo = TableField;
                DTInfo.TableName = GetParaTable(TableField[0].ObjectKey.ToString());
                if (string.IsNullOrEmpty(DTInfo.TableName))
                {
                    LogHandle.Info("找不到参数表请检查： select* from plat_vendor_table where vendor_id=" + vendorID + " and version_id=" + versionID + " and level_id='" + levelID + "'");
                    return ParaTable;
                }
                string cId = "  '' 对象名称,";
                string strSql = DTInfo.GetSqlString(cId + GetCfgField(paraQueryCondition.EquipType.ObjectKey.ToString())) + " where 1=1 and ";
                // Wrapping the key in empty strings leaves it unchanged; the row supplies
                // field_ind and data_type to GetWhere just as in the ParaFilter overload.
                DataRow objParaValue = (DataRow)htpara["" + paraQueryCondition.ParaName.ObjectKey.ToString() + ""];
                string Where = GetWhere(objParaValue["field_ind"].ToString() + "," + objParaValue["data_type"].ToString(), paraQueryCondition.Operate.ObjectKey.ToString(), paraQueryCondition.ParaValue);
                if (Where == null) return ParaTable;
                if (paraQueryCondition.Time != DateTime.MinValue)
                    Where = Where + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(paraQueryCondition.Time);
                if (paraQueryCondition.CityId > 0)
                {
                    Where = Where + " and city_id =" + paraQueryCondition.CityId;
                }
                AdoNetHelper.Instance.Fill(strSql + Where, ParaTable);
            }
            catch (UIDSPromptException)
            { throw; }
            catch (Exception ex)
            { Console.WriteLine(ex.Message); }
            return ParaTable;
        }
        /// <summary>
        /// 根据参数ID获得所在的表
        /// </summary>
        /// <param name="paraId">工参ID</param>
        /// <returns>工参所在的表</returns>
        private static string GetParaTable(string paraId)
        {
            // Null is returned both for an unknown id and for a definition whose table name is
            // empty, so callers test the result with string.IsNullOrEmpty.
            PlatParaAttrDef para = PlatParaAttrDef.GetById(paraId);
            if (para == null || string.IsNullOrEmpty(para.TableName))
            {
                return null;
            }
            else return para.TableName;
        }
        /// <summary>
        /// 获取配置的字段
        /// </summary>
        /// <param name="levelId"></param>
        /// <returns></returns>
        private static string GetCfgField(string levelID)
        {
            // Finds the select fields configured for a level. The first ModCommCfgData item found
            // for ModName ParaQuery and ItemText equal to the level id supplies its ItemValue,
            // which callers paste into the select list as it stands. With no item, or when the
            // lookup throws, the fallback is oid alone.
            try
            {
                IList<ModCommCfgData> list = ModCommCfgData.Find("ModName", "ParaQuery", "ItemText", levelID);
                if (list != null && list.Count > 0)
                {
                    return list[0].ItemValue;
                }
            }
            catch (Exception exce)
            {
                Console.WriteLine(exce.Message);
            }
            return "oid";
        }

        /// <summary>
        /// Builds the condition for element queries from the QueryType key. Key 0 picks an
        /// objFilter fragment by level code: the sector, BTS and BSC codes from GlobalVariable
        /// first, then the literal codes L00607 and L00605, with GetParaMiddleTempTableAndSql as
        /// the fallback. Keys 1 and 2 use GetParaMiddleTempTableAndSql, and key 2 adds a lac match.
        /// Any other key yields where 1=2, which matches no rows.
        /// </summary>
        public static string GetEquipWhere(EquipFilter equipQueryCondition)
        {
            string where = "";
            // The level codes are read on every call and compared as strings with the EquipType
            // key; the first match in the if chain wins.
            string levelidsector = GlobalVariable.GetLevelCode("SECTORLEVEL");
            string levelidbts = GlobalVariable.GetLevelCode("BTSLEVEL");
            string levelidbsc = GlobalVariable.GetLevelCode("BSCLEVEL");
            string levelidCarr = GlobalVariable.GetLevelCode("CARR");
            string levelidHandOver = GlobalVariable.GetLevelCode("ADJC");
            string keyType = equipQueryCondition.QueryType.ObjectKey.ToString();
            switch (keyType)
            {
                case "0":
                    if (equipQueryCondition.EquipType.ObjectKey.ToString() == levelidsector)
                    {
                        where = equipQueryCondition.objFilter.GetParaMiddleTempTableAndSql();
                    }
                    else if (equipQueryCondition.EquipType.ObjectKey.ToString() == levelidbts)
                    {
                        where = equipQueryCondition.objFilter.GetBTSMiddleTempTableAndSql();
                    }
                    else if (equipQueryCondition.EquipType.ObjectKey.ToString() == levelidbsc)
                    {
                        where = equipQueryCondition.objFilter.GetBscMiddleTempTableAndSql();
                    }
                    //相邻小区参数过滤
                    else if (equipQueryCondition.EquipType.ObjectKey.ToString() == "L00607")
                    {
                        where = equipQueryCondition.objFilter.GetAdjParaMiddleTempTableAndSql();
                    }
                    else if (equipQueryCondition.EquipType.ObjectKey.ToString() == "L00605")
                    {
                        where = equipQueryCondition.objFilter.GetRelateCellTempTableAndSql();
                    }
                    else
                    {
                        where = equipQueryCondition.objFilter.GetParaMiddleTempTableAndSql();
                    }
                    break;
                case "1":
                    where = equipQueryCondition.objFilter.GetParaMiddleTempTableAndSql();
                    break;
                case "2":
                    where = equipQueryCondition.objFilter.GetParaMiddleTempTableAndSql();
                    // Lac is optional; its key goes through SqlQuote, so a value a'b is written as
                    // lac='a''b'.
                    if (equipQueryCondition.Lac != null)
                    {
                        where += " and lac='" + SqlQuote(Convert.ToString(equipQueryCondition.Lac.ObjectKey)) + "'";
                    }
                    break;
                default:
                    where = " where  1=2";
                    break;
            }
            // A set time is joined with and when a fragment already exists, because a non-empty
            // fragment is taken to hold its own where keyword; an empty fragment gets where
            // time_stamp= instead. For example, an unknown QueryType with a time gives where 1=2
            // and time_stamp=<date expression>.
            if(equipQueryCondition.Time!=DateTime.MinValue )
            {
                if(where.Length >0)where=where + " and time_stamp=" + AdoNetHelper.Instance.GetDateExpression(equipQueryCondition.Time);
                else where= where + " where time_stamp=" + AdoNetHelper.Instance.GetDateExpression(equipQueryCondition.Time);
            }
            return where;
        }

        /// <summary>
        /// 参数查询表头
        /// </summary>
        /// <param name="oid">对象oid</param>
        /// <returns></returns>
        public static MDataTable GetParaQueryResult(string oid, string paraId, AlysTime alysTime)
        {
            // Reads one parameter of one object over the time range of alysTime. The definition
            // supplies the level, field code and table. A typical statement is select ''
            // 对象名称,oid,<column> as P1 from <table> where oid = 'X' and <date condition>. No try
            // block guards this method, so query failures reach the caller, and an unknown paraId
            // returns an empty table.
            MDataTable ParaTable = new MDataTable("DTParaQuery");
            PlatParaAttrDef paraDef = PlatParaAttrDef.GetById(paraId);
            if (paraDef == null)
            {
                return ParaTable;
            }
            string cId = "'' 对象名称,";
            // For these three levels the select list starts directly with the configured fields,
            // so the 对象名称 column is absent and the name-filling loop below does nothing.
            if (paraDef.LevelId == "L00606" || paraDef.LevelId == "L00605" || paraDef.LevelId == "L00607")
            {
                cId = " ";//扇区相邻小区参数和小区相邻小区参数不需要对象名称
            }
            string fieldName = GetCfgField(paraDef.LevelId);
            string paraName = string.Empty;
            // FieldInd is a nullable field code that TablesManager.FieldCodeToName turns into the
            // table's column name; the column is aliased by paraId so the caller finds it under
            // the parameter id.
            if (paraDef.FieldInd.HasValue)
            {
                paraName = TablesManager.FieldCodeToName(paraDef.FieldInd.ToString());
            }
            // The date condition on time_stamp is produced by alysTime itself, using time_stamp
            // for both of its column arguments.
            string dateSql = alysTime.GetTimeWhereWithoutHour("time_stamp", "time_stamp");
            string tableName = paraDef.TableName;
            string sql = "select " + cId + fieldName + "," + paraName + " as " + paraId + " from " + tableName + " where oid = '" + SqlQuote(oid) + "' and " + dateSql;
            AdoNetHelper.Instance.Fill(sql, ParaTable);
            ParaTable.SetupCaptions();
            // Every row gets the same name from DataTrans.GetName, looked up by level and the
            // single requested oid; SetupCaptions has already run, before the names are filled.
            if (ParaTable.Columns.Contains("对象名称"))
            {
                foreach (DataRow dr in ParaTable.Rows)
                {
                    dr["对象名称"] = DataTrans.GetName(paraDef.LevelId, oid);
                }
            }
            return ParaTable;
        }

        /// <summary>
        /// Builds one comparison from the split field code and data type. A character type gets its
        /// value quoted through SqlQuote; any other type must parse as a number and is inserted
        /// bare. No spaces surround the operator, so code 12 of type number with operator &gt;= and
        /// value ' 5 ' gives &lt;column&gt;&gt;=5.
        /// </summary>
        private static string Getoperate(string[] para, string operate, string paraValue)
        {
            string where;
            string name = TablesManagerBase.FieldCodeToName(para[0]);
            if (!VadDataType(para[1]))
                where = name + operate + NumericValue(paraValue);
            else
                where = name + operate + "'" + SqlQuote(paraValue) + "'";
            return where;
        }

        /// <summary>
        /// Classifies a data type name as character data. Contains is ordinal and case-sensitive,
        /// so any name holding char (which already covers varchar32, varchar2 and nvarchar) or
        /// NCHAR returns true. VARCHAR2 in upper case returns false and is treated as numeric.
        /// </summary>
        private static bool VadDataType(string str)
        {
            if (str.Contains("char") || str.Contains("varchar32") || str.Contains("varchar2") || str.Contains("NCHAR") || str.Contains("nvarchar"))
                return true;
            else return false;

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a SQL string literal, for example
        /// a'b becomes a''b; null is returned unchanged.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Checks the text as a number in invariant culture with NumberStyles.Float. That style
        /// allows surrounding spaces, a sign, a decimal point and an exponent, but no thousands
        /// separator: 1e3 and -2.5 pass, while 1,000 and 2,5 fail. A failure, null included, throws
        /// UIDSPromptException with its input message. The trimmed original text is returned, not a
        /// reformatted number.
        /// </summary>
        private static string NumericValue(string value)
        {
            double number;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new UIDSPromptException("输入的过滤条件不正确！");
            return value.Trim();
        }


        /// <summary>
        /// 获取查询工参的条件
        /// </summary>
        /// <param name="paraName"></param>
        /// <param name="operate"></param>
        /// <param name="paraValue"></param>
        /// <returns></returns>
        private static string GetWhere(string paraName, string operate, string paraValue)
        {


            #region

            // Turns a field_ind,data_type pair, an operator and a value into one condition without
            // a leading and. The six comparison operators share Getoperate, and Like is allowed
            // only for character types. The four bracket operators take a low,high pair, with
            // square brackets inclusive and round brackets exclusive. An operator outside the list
            // leaves 1=1, which matches every row.
            string sql = "1=1";
            string[] para = paraName.Split(',');
            // Any character with a code of 128 or more in the value is rejected with a prompt
            // exception; this runs before the empty check, so an empty value passes it.
            bool isChinaReuslt = IsChina(paraValue);
            if (isChinaReuslt) throw new UIDSPromptException("过滤条件输入不正确");
            string name = TablesManager.FieldCodeToName(para[0]);
            // An empty value gives <column> is null whatever operator was chosen.
            if (paraValue == "") return name + " is null";
            switch (operate)
            {
                case "=":
                    sql = Getoperate(para, operate, paraValue);
                    break;
                case ">":
                    sql = Getoperate(para, operate, paraValue);
                    break;
                case ">=":
                    sql = Getoperate(para, operate, paraValue);
                    break;
                case "<":
                    sql = Getoperate(para, operate, paraValue);
                    break;
                case "<=":
                    sql = Getoperate(para, operate, paraValue);
                    break;
                case "<>":
                    sql = Getoperate(para, operate, paraValue);
                    break;
                // Like wraps the quoted value in % on both sides, so ab becomes like '%ab%'; a
                // non-character type throws a prompt exception instead.
                case "Like":
                    if (VadDataType(para[1]))
                    { sql = name + " like '%" + SqlQuote(paraValue) + "%'"; break; }
                    else
                        throw new UIDSPromptException("只有字符类型的参数才能使用like操作符。");
                case "[ ]":
                    // The value must split on its comma into exactly two parts. For [ ] on a
                    // numeric type, 10,20 gives <column> >= 10 and <column> <= 20, while 10 or
                    // 10,20,30 throws. Character types compare the quoted bounds as strings.
                    string[] r1 = paraValue.Split(',');
                    if (r1.Length == 2)
                    {
                        if (VadDataType(para[1]))
                        { sql = name + " >= '" + SqlQuote(r1[0]) + "' and " + name + " <= '" + SqlQuote(r1[1]) + "'"; }
                        else
                            sql = name + " >= " + NumericValue(r1[0]) + " and " + name + " <= " + NumericValue(r1[1]);

                    }
                    else
                    {
                        throw new UIDSPromptException("输入的过滤条件不正确！");
                    }
                    break;
                // ( ] excludes only the lower bound: 10,20 gives > 10 and <= 20.
                case "( ]":
                    string[] r2 = paraValue.Split(',');
                    if (r2.Length == 2)
                    {
                        if (VadDataType(para[1]))
                        { sql = name + " > '" + SqlQuote(r2[0]) + "' and " + name + " <= '" + SqlQuote(r2[1]) + "'"; }
                        else
                            sql = name + " > " + NumericValue(r2[0]) + " and " + name + " <= " + NumericValue(r2[1]);
                    }
                    else
                    {
                        throw new UIDSPromptException("输入的过滤条件不正确！");
                    }
                    break;
                // [ ) excludes only the upper bound: 10,20 gives >= 10 and < 20.
                case "[ )":
                    string[] r3 = paraValue.Split(',');
                    if (r3.Length == 2)
                    {
                        if (VadDataType(para[1]))
                        { sql = name + " >= '" + SqlQuote(r3[0]) + "' and " + name + " < '" + SqlQuote(r3[1]) + "'"; }
                        else
                            sql = name + " >= " + NumericValue(r3[0]) + " and " + name + " < " + NumericValue(r3[1]);
                    }
                    else
                    {
                        throw new UIDSPromptException("输入的过滤条件不正确！");
                    }
                    break;
                // ( ) excludes both bounds: 10,20 gives > 10 and < 20.
                case "( )":
                    string[] r4 = paraValue.Split(',');
                    if (r4.Length == 2)
                    {
                        if (VadDataType(para[1]))
                        { sql = name + " >  '" + SqlQuote(r4[0]) + "' and " + name + " < '" + SqlQuote(r4[1]) + "'"; }
                        else
                            sql = name + " > " + NumericValue(r4[0]) + " and " + name + " < " + NumericValue(r4[1]);
                    }
                    else
                    {
                        throw new UIDSPromptException("输入的过滤条件不正确！");
                    }
                    break;
            }
            return sql;

            #endregion
        }


        /// <summary>
        /// Returns true as soon as one character has a code of 128 or more, that is anything
        /// outside 7-bit ASCII; an empty string returns false. For example, abc returns false and
        /// 5° returns true.
        /// </summary>
        private static bool IsChina(string CString)
        {
            bool BoolValue = false;
            for (int i = 0; i < CString.Length; i++)
            {
                if (Convert.ToInt32(Convert.ToChar(CString.Substring(i, 1))) < Convert.ToInt32(Convert.ToChar(128)))
                {
                    BoolValue = false;
                }
                else
                {
                    return BoolValue = true;
                }
            }
            return BoolValue;
        }


        /// <summary>
        /// 参数优化基础信息
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetParaOptiInfo()
        {
            // Returns every row and column of mod_para_optimize, converted from the helper's
            // DataTable by MDataTable.TableToMTable.
            string SqlStr = "select * from mod_para_optimize";
            DataTable dataTable = AdoNetHelper.Instance.QueryDataTable(SqlStr);
            return MDataTable.TableToMTable(dataTable);
        }

        /// <summary>
        /// 按oid获取参数数据（取最新时间）
        /// </summary>
        /// <param name="oids">对象oid</param>
        /// <param name="paraIds">参数paraId</param>
        /// <returns></returns>
        public static MDataTable GetParaQueryResult(string[] oids, string[] paraIds, AlysTime alysTime)
        {
            //把oid放到临时表中
            string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(oids, "oid", "tmpOids");
            // Reads the latest parameter values for a set of oids, where latest means a time_stamp
            // equal to alysTime.EndDate. The oids are first written to a temporary table, which
            // the finally block drops. Parameter definitions are grouped by table, and each table
            // gets one query joined to the temporary table. The results merge into one row per oid
            // and time_stamp, or per adj_no when adjacency parameters are present. Unknown
            // parameter ids are skipped, and errors are logged while whatever was built is still
            // returned.
            string levelId = "";
            DataSet dsParaResult = new DataSet();
            // Keys are table names. The value is the IElementData used to look up display names
            // for that table's oids, or null when the level has no translator. A table is
            // registered once, by the first parameter seen for it.
            Hashtable htTransfer = new Hashtable();//逻辑网中文名对应的类
            IList<BaseObject> lstPara = new List<BaseObject>();//记录每个参数的类型，时间表名
            IElementData bllTransfer = null;
            MDataTable tableToReturn = new MDataTable();
            try
            {
                foreach (string pId in paraIds)
                {
                    PlatParaAttrDef level = PlatParaAttrDef.GetById(pId);
                    if (level != null)
                    {
                        if (!htTransfer.Contains(level.TableName))
                        {
                            // The level chain compares against codes from GlobalVariable. The
                            // ADJLEVEL branch reuses CarrTrans and also switches the merge to
                            // adj_no matching by setting levelId to L00607, which then holds for
                            // all tables.
                            if (level.LevelId == GlobalVariable.GetLevelCode("SECTORLEVEL"))
                            {
                                bllTransfer = new SectorTrans();
                            }
                            else if (level.LevelId == GlobalVariable.GetLevelCode("BTSLEVEL"))
                            {
                                bllTransfer = new BtsTrans();
                            }
                            else if (level.LevelId == GlobalVariable.GetLevelCode("BSCLEVEL"))
                            {
                                bllTransfer = new BscTrans();
                            }
                            else if (level.LevelId == GlobalVariable.GetLevelCode("CARRLEVEL"))
                            {
                                bllTransfer = new CarrTrans();
                            }
                            else if (level.LevelId == GlobalVariable.GetLevelCode("MSCLEVEL"))
                            {
                                bllTransfer = new MscTrans();
                            }
                            else if (level.LevelId == GlobalVariable.GetLevelCode("ADJLEVEL"))
                            {
                                bllTransfer = new CarrTrans();
                                levelId = "L00607";
                            }
                            else
                            {
                                bllTransfer = null;
                            }
                            htTransfer.Add(level.TableName, bllTransfer);
                        }
                        // Every valid parameter is recorded with its table name as ObjectName and
                        // its definition as ObjectKey; the per-table loop below uses this pair to
                        // pick its columns.
                        lstPara.Add(new BaseObject(level.TableName, level));
                    }
                }
                foreach (DictionaryEntry item in htTransfer)
                {
                    string tableName = string.Empty;
                    string sql = "select t1.oid,time_stamp,";
                    // adj_no is selected only when a parameter at the adjacency level lives in
                    // this table, so other tables keep the plain oid,time_stamp key.
                    if (levelId == "L00607" && lstPara.Any(p => p.ObjectName == item.Key.ToString() && ((PlatParaAttrDef)p.ObjectKey).LevelId == levelId))
                        sql += "adj_no,";
                    foreach (BaseObject pbase in lstPara)
                    {
                        PlatParaAttrDef para = (PlatParaAttrDef)pbase.ObjectKey;
                        if (para != null && pbase.ObjectName == item.Key.ToString())
                        {
                            // Each parameter column is its FieldName aliased by its ParaId, for
                            // example f_a P1; the trailing comma is trimmed once the loop ends.
                            sql += para.FieldName + " " + para.ParaId + ",";
                            tableName =  para.TableName;
                        }
                    }
                    if (sql.EndsWith(","))
                        sql = sql.Substring(0, sql.Length - 1);
                    // The table is joined to the temporary oid table and matched on the end date
                    // only, for example from para_t t1,tmp_x t2 where t1.oid=t2.oid and
                    // time_stamp=<end date>. Each result table is named after its source table so
                    // it can be matched back to htTransfer.
                    sql += string.Format(" from {0} t1,{1} t2 where t1.oid=t2.oid and time_stamp={2}", tableName, tmpTableName, AdoNetHelper.Instance.GetDateExpression(alysTime.EndDate));
                    MDataTable dataTable = new MDataTable(tableName);
                    AdoNetHelper.Instance.Fill(sql, dataTable);
                    dsParaResult.Tables.Add(dataTable);
                }
                // The output starts with the 中文名 name column, then the union of all per-table
                // columns in table order; a column that appears in several tables keeps the type
                // from the first one.
                tableToReturn.Columns.Add("中文名");
                //把各个表中的工参合并
                foreach (DataTable dt in dsParaResult.Tables)
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (!tableToReturn.Columns.Contains(dc.ColumnName))
                            tableToReturn.Columns.Add(dc.ColumnName, dc.DataType);
                    }
                }
                if (dsParaResult.Tables.Count > 0)
                {
                    //有邻区参数时按邻区表的各条邻区取行
                    DataTable baseTable = dsParaResult.Tables.Cast<DataTable>().FirstOrDefault(t => t.Columns.Contains("adj_no")) ?? dsParaResult.Tables[0];
                    foreach (DataRow sourceRow in baseTable.Rows)
                    {
                        DataRow dr = tableToReturn.NewRow();
                        // The name translator is chosen by the base table only, so every row is
                        // named through that table's level.
                        bllTransfer = htTransfer[baseTable.TableName] as IElementData;
                        if (bllTransfer != null)
                        {
                            dr["中文名"] =
                                bllTransfer.GetName(sourceRow["oid"]);
                        }
                        // When the adjacency level is active, tables carrying adj_no are matched
                        // on oid, time_stamp and adj_no; all other tables on oid and time_stamp
                        // only. Only the first matching row of each table is copied.
                        string queryFilter = "";
                        if (levelId == "L00607")
                            queryFilter = string.Format("oid='{0}' and time_stamp='{1}' and adj_no = {2}", sourceRow["oid"], sourceRow["time_stamp"], sourceRow["adj_no"]);
                        else
                            queryFilter = string.Format("oid='{0}' and time_stamp='{1}'", sourceRow["oid"], sourceRow["time_stamp"]);
                        foreach (DataTable dt in dsParaResult.Tables)
                        {
                            DataRow[] srcRows = dt.Select(dt.Columns.Contains("adj_no") ? queryFilter : string.Format("oid='{0}' and time_stamp='{1}'", sourceRow["oid"], sourceRow["time_stamp"]));
                            if (srcRows.Length > 0)
                            {
                                foreach (DataColumn dc2 in dt.Columns)
                                {
                                    dr[dc2.ColumnName] = srcRows[0][dc2.ColumnName];
                                }
                            }
                        }
                        tableToReturn.Rows.Add(dr);
                    }
                    // DataColumnCollection name lookups fall back to case-insensitive matching, so
                    // this removes the adj_no key column once the rows have been matched.
                    if (tableToReturn.Columns.Contains("ADJ_NO"))
                        tableToReturn.Columns.Remove("ADJ_NO");
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex.Message, ex);
            }
            finally
            {
                // The temporary table is dropped even after a failure; a failure while dropping is
                // only printed, and the result is still returned.
                if (!string.IsNullOrEmpty(tmpTableName))
                {
                    try
                    {
                        //删除临时表
                        AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTableName);
                    }
                    catch (Exception ex)
                    { System.Console.WriteLine(ex.Message); }
                }
            }
            // SetupCaptions also runs when the try failed, on whatever columns and rows were built
            // up to that point.
            tableToReturn.SetupCaptions();
            return tableToReturn;
        }


        /// <summary>
        /// 参数查询
        /// </summary>
        /// <param name="objFilter">网元OID</param>
        /// <param name="levelId">网元层次</param>
        /// <param name="beginDate">起始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="paraIds">参数ID</param>
        /// <returns>参数查询结果</returns>
        public static MDataTable GetParaQueryResult(ObjFilter objFilter, string levelId, DateTime beginDate,
            DateTime endDate, string[] paraIds, IJobProgressListener jobProgressListener)
        {
            // Same query with no extra filter text; the empty string makes the called overload
            // skip the caller filter.
            return GetParaQueryResult(objFilter, levelId, beginDate, endDate, paraIds, "", jobProgressListener);

        }

        /// <summary>
        /// 参数查询
        /// </summary>
        /// <param name="objFilter">网元OID</param>
        /// <param name="levelId">网元层次</param>
        /// <param name="beginDate">起始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="paraIds">参数ID</param>
        /// <param name="filter">过滤条件如A=1</param>
        /// <returns>参数查询结果</returns>
        public static MDataTable GetParaQueryResult(ObjFilter objFilter, string levelId, DateTime beginDate, DateTime endDate,
            string[] paraIds, string filter, IJobProgressListener jobProgressListener)
        {

            // Queries the elements in objFilter at one level between two dates, reporting progress
            // and checking for pause or abort through the listener. The select list is planned
            // from the level's ParaQuery configuration and the requested parameters. A schema-only
            // query per table then types the result columns. Each parameter table is read with
            // filters from GetFilterStr, and rows sharing oid and time_stamp merge into one.
            // Missing configuration, no resolvable parameter or a caught failure returns null; an
            // abort returns null or the table built so far, depending on the stage.
            try
            {
                MDataTable resultTabel = new MDataTable("ParaResultTable");
                IList<string> lstCommonField = new List<string>();
                IDictionary<string, PlatParaAttrDef> dicPara = new Dictionary<string, PlatParaAttrDef>();
                IDictionary<string, IList<string>> dicFieldForTable = new Dictionary<string, IList<string>>();
                foreach (string str in paraIds)
                {
                    // Duplicate ids are collapsed; an unknown id is still kept with a null
                    // definition, and SetColumn later skips it.
                    if (!dicPara.ContainsKey(str)) dicPara.Add(str, PlatParaAttrDef.GetById(str));
                }
                // An empty paraIds array returns null, not an empty table.
                if (dicPara.Count <= 0) return null;
                if (jobProgressListener != null)
                {
                    jobProgressListener.ReportWorkProgress("正在验证需要查询的字段");
                }
                if (jobProgressListener != null && jobProgressListener.CheckPauseAndAbort())
                {
                    return null;
                }
                List<DataQueryColumn> columns = new List<DataQueryColumn>();
                List<DataQueryFilter> filters = new List<DataQueryFilter>();

                // The configured item whose ItemText matches levelId, ignoring case, supplies the
                // common fields as a comma-separated list; no match returns null.
                IList<ModCommCfgData> items = ModCommCfgData.GetPlatParaAttrDefList("ParaQuery");
                ModCommCfgData fieldItem = null;
                foreach (ModCommCfgData item in items)
                {
                    if (item.ItemText.ToUpper() == levelId.ToUpper())
                    {
                        fieldItem = item;
                        break;
                    }
                }
                if (fieldItem == null) return null;
                string fieldsStr = fieldItem.ItemValue;
                // Each configured field becomes a plain column whose alias is its own name; empty
                // entries from doubled commas are dropped.
                foreach (string str in fieldsStr.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string fieldName = str;
                    columns.Add(new DataQueryColumn(fieldName, fieldName));
                }
                // An empty literal aliased lc_name is inserted as the second column and filled
                // with names at the end. The configuration must list at least one field, because
                // Insert at index 1 on an empty list throws and the outer catch returns null.
                columns.Insert(1, new DataQueryColumn("''", "lc_name"));
                // Each parameter id is added with the extra true argument, using the id as both
                // field and alias; SetColumn resolves flagged columns through PlatParaAttrDef to
                // their real field and table.
                foreach (KeyValuePair<string, PlatParaAttrDef> item in dicPara)
                {
                    columns.Add(new DataQueryColumn(item.Key, item.Key, true));
                }

                // Levels L00601 and L00602 get no city filter; every other level filters on the
                // first entry of objFilter.CityID only.
                if (levelId.ToUpper() != "L00601" && levelId.ToUpper() != "L00602")
                {
                    filters.Add(new DataQueryFilter("city_id", objFilter.CityID[0]));
                }
                string oidfield = "oid";
                // For each level the first non-empty list wins. L00602 filters oid by BSC. L00603
                // filters related_bsc by BSC, else oid by BTS. L00604, L00611 and L00608 filter
                // related_bsc, else oid by cell. L00605, L00607 and L00641 filter related_bsc,
                // else related_sector by cell, else oid by carrier. Other levels get no element
                // filter.
                if (levelId.ToUpper() == "L00602")
                {
                    if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                    {
                        filters.Add(new DataQueryFilter("oid", objFilter.BscOid));
                    }
                }
                else if (levelId.ToUpper() == "L00603")
                {
                    if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                    {
                        filters.Add(new DataQueryFilter("related_bsc", objFilter.BscOid));
                    }
                    else if (objFilter.BtsOid != null && objFilter.BtsOid.Length > 0)
                    {
                        filters.Add(new DataQueryFilter("oid", objFilter.BtsOid));
                    }
                }
                else if (levelId.ToUpper() == "L00604" || levelId.ToUpper() == "L00611" || levelId.ToUpper() == "L00608")
                {
                    if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                    {
                        filters.Add(new DataQueryFilter("related_bsc", objFilter.BscOid));
                    }
                    else if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
                    {
                        filters.Add(new DataQueryFilter("oid", objFilter.CellOid));
                    }
                }
                else if (levelId.ToUpper() == "L00605" || levelId.ToUpper() == "L00607" || levelId.ToUpper() == "L00641")
                {
                    if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
                    {
                        filters.Add(new DataQueryFilter("related_bsc", objFilter.BscOid));
                    }
                    else if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
                    {
                        filters.Add(new DataQueryFilter("related_sector", objFilter.CellOid));
                    }
                    else if (objFilter.CarrOid != null && objFilter.CarrOid.Length > 0)
                    {
                        filters.Add(new DataQueryFilter("oid", objFilter.CarrOid));
                    }
                }
                // The time filter is added last; GetFilterStr applies it only to tables whose
                // names start with perf or para.
                filters.Add(new DataQueryFilter("alys_time", new AlysTime(beginDate, endDate)));

                try
                {
                    // SetColumn fills lstCommonField with the shared select expressions and
                    // dicFieldForTable with each table's aliased parameter fields, and adds one
                    // result column per alias. It throws when nothing is left to query, and that
                    // is logged and returns null.
                    SetColumn(columns, resultTabel, lstCommonField, dicFieldForTable);
                    if (jobProgressListener != null && jobProgressListener.CheckPauseAndAbort())
                    {
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    LogHandle.Error(ex.Message, ex);
                    return null;
                }

                int nTableIndex = 0;

                if (jobProgressListener != null)
                {
                    jobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询");
                }

                Dictionary<string, DataRow> dicResultRow = new Dictionary<string, DataRow>();

                // First pass: each table's select list goes through tableFormat, which copies the
                // database column types onto the result columns. Columns added by name default to
                // string, so typing them before any value is stored keeps the values read later in
                // their database types.
                foreach (KeyValuePair<string, IList<string>> queryTable in dicFieldForTable)
                {
                    if (jobProgressListener != null && jobProgressListener.CheckPauseAndAbort())
                    {
                        return null;
                    }
                    nTableIndex++;
                    // The select list is the common fields followed by this table's parameter
                    // fields, for example select oid as "oid", '' as "lc_name", f_a as "P1" from
                    // para_t, once the last comma is removed.
                    StringBuilder sql = new StringBuilder("select ");
                    foreach (string field in lstCommonField)
                    {
                        string sField = field;
                        if (!string.IsNullOrEmpty(sField))
                            sql.Append(" " + sField + ",");
                    }
                    foreach (string field in queryTable.Value)
                    {
                        string sField = field;
                        sql.Append(" " + sField + ",");
                    }
                    sql = sql.Remove(sql.Length - 1, 1);
                    sql.Append(" from " + queryTable.Key);
                    try
                    {
                        if (jobProgressListener != null)
                        {
                            jobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询，正在获取第" + nTableIndex + "个表的结构");
                        }
                        if (jobProgressListener != null && jobProgressListener.CheckPauseAndAbort())
                        {
                            return null;
                        }
                        tableFormat(resultTabel, sql.ToString(), lstCommonField);
                    }
                    catch (Exception exp)
                    {
                        LogHandle.Error(exp.Message, exp);
                        return null;
                    }
                }

                // Second pass: the same select list is rebuilt for each table, then the filters
                // are added and the rows are read.
                nTableIndex = 0;

                foreach (KeyValuePair<string, IList<string>> queryTable in dicFieldForTable)
                {
                    if (jobProgressListener != null && jobProgressListener.CheckPauseAndAbort())
                    {
                        return null;
                    }
                    nTableIndex++;
                    if (jobProgressListener != null)
                    {
                        jobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询，正在构建第" + nTableIndex + "个表的查询语句");
                    }
                    StringBuilder sql = new StringBuilder("select ");
                    foreach (string field in lstCommonField)
                    {
                        string sField = field;
                        if (!string.IsNullOrEmpty(sField))
                            sql.Append(" " + sField + ",");
                    }
                    foreach (string field in queryTable.Value)
                    {
                        string sField = field;
                        sql.Append(" " + sField + ",");
                    }
                    sql = sql.Remove(sql.Length - 1, 1);
                    sql.Append(" from " + queryTable.Key);

                    string strTmpTables = string.Empty;
                    try
                    {

                        if (jobProgressListener != null)
                        {
                            jobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询，正在构建第" + nTableIndex + "个表的查询条件");
                        }
                        if (jobProgressListener != null && jobProgressListener.CheckPauseAndAbort())
                        {
                            // From here on an abort returns resultTabel instead of null. Rows are
                            // added to it only in the output loop, so an abort during the reads
                            // returns the typed columns with no rows.
                            return resultTabel;
                        }
                        string strTmp = "";
                        // GetFilterStr returns the and-conditions and, through strTmpTables, a
                        // comma-led list of the temporary tables it created. Appending that list
                        // right after the table name puts them into the FROM clause, for example
                        // from para_t,tmp1 where 1=1 and para_t.related_bsc=tmp1.neoid.
                        strTmp = GetFilterStr(queryTable.Key, filters, out strTmpTables);
                        sql.Append(strTmpTables);
                        sql.Append(" where 1=1 ");
                        // The caller's filter text, such as A=1, is inserted as given between the
                        // fixed where 1=1 and the generated conditions.
                        if (!string.IsNullOrEmpty(filter)) sql.Append(" and " + filter);
                        sql.Append(strTmp);
                    }
                    catch (Exception exp)
                    {
                        LogHandle.Error(exp.Message, exp);
                        return null;
                    }

                    try
                    {
                        if (jobProgressListener != null)
                        {
                            jobProgressListener.ReportWorkProgress("共有" + dicFieldForTable.Count + "个表需要查询，正在查询第" + nTableIndex + "个表");
                        }
                        if (jobProgressListener != null && jobProgressListener.CheckPauseAndAbort())
                        {
                            return resultTabel;
                        }
                        int nRecIdx = 0;
                        // Each read row is keyed by its oid and time_stamp text concatenated. A
                        // row already created for that key by an earlier table is taken out and
                        // refilled, so columns from all tables land in one row. The query must
                        // return columns named oid and time_stamp from the configured fields;
                        // otherwise the lookup throws and the method returns null.
                        System.Data.Common.DbDataReader reader = AdoNetHelper.Instance.GetDataReader(sql.ToString());
                        while (reader.Read())
                        {
                            if (jobProgressListener != null && jobProgressListener.CheckPauseAndAbort())
                            {
                                return resultTabel;
                            }
                            nRecIdx++;
                            // Progress is reported on every 100th record, for example at records
                            // 100, 200 and 300 of the current table.
                            if (nRecIdx % 100 == 0 && jobProgressListener != null)
                            {
                                jobProgressListener.ReportWorkProgress("己经从第" + nTableIndex + "个表中获取记录：" + nRecIdx);
                            }

                            string key = reader["oid"].ToString() + reader["time_stamp"].ToString();
                            DataRow dr;

                            if (dicResultRow.ContainsKey(key))
                            {
                                dr = dicResultRow[key];
                                dicResultRow.Remove(key);
                            }
                            else
                            {
                                dr = resultTabel.NewRow();
                            }
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                string fieldName = reader.GetName(i);
                                // Only reader columns that also exist in the result table are
                                // copied; the aliases written by SetColumn make these names match.
                                if (resultTabel.Columns.Contains(fieldName)) dr[fieldName] = reader[i];
                            }
                            // The key is rebuilt from the row itself, which holds the same oid and
                            // time_stamp it was read with, and the row goes back into the
                            // dictionary for the next table.
                            key = dr["oid"].ToString() + dr["time_stamp"].ToString();
                            if (!dicResultRow.ContainsKey(key))
                                dicResultRow.Add(key, dr);
                        }
                    }
                    finally
                    {
                        // This table's temporary tables are dropped even when the read fails or an
                        // abort returns early; the leading comma is stripped before the names are
                        // passed on.
                        if (!string.IsNullOrEmpty(strTmpTables) && strTmpTables.Length > 1)
                        {
                            strTmpTables = strTmpTables.Substring(1);
                            AdoNetHelper.Instance.DeleteMiddleTempTable(strTmpTables);
                        }
                    }
                }
                // Rows are added to the table only here, after all reads are done. The percentage
                // is reported every 100 rows: for example, row 300 of 1200 gives 25% and the
                // integer 25.
                double nMax = 0;
                foreach (DataRow dr in dicResultRow.Values)
                {
                    if (jobProgressListener != null && jobProgressListener.CheckPauseAndAbort())
                    {
                        return resultTabel;
                    }
                    nMax++;
                    if (nMax % 100 == 0 && jobProgressListener != null)
                    {
                        jobProgressListener.ReportWorkProgress(string.Format("正在输出查询结果，己经完成{0}", (nMax / dicResultRow.Count).ToString("#.##%")), (int)(nMax * 100 / dicResultRow.Count));
                    }

                    resultTabel.Rows.Add(dr);
                }
                if (jobProgressListener != null)
                {
                    jobProgressListener.ReportWorkProgress("正在输出查询结果，己经完成100%", 100);
                }

                foreach (DataRow dr in resultTabel.Rows)
                {
                    // This switch matches levelId exactly and case-sensitively. Each name lookup
                    // falls back to the OID when no element is found, and unlisted levels use the
                    // OID text. LC_NAME and OID reach the lc_name and oid columns through
                    // case-insensitive column lookup.
                    switch (levelId)
                    {
                        case "L00601":
                            dr["LC_NAME"] = CMsc.GetById(dr["OID"].ToString())!=null?CMsc.GetById(dr["OID"].ToString()).LcName:dr["OID"];
                            break;
                        case "L00602":
                            dr["LC_NAME"] = CBsc.GetById(dr["OID"].ToString())!=null?CBsc.GetById(dr["OID"].ToString()).LcName:dr["OID"];
                            break;
                        case "L00603":
                            dr["LC_NAME"] = CBts.GetById(dr["OID"].ToString())!=null?CBts.GetById(dr["OID"].ToString()).LcName:dr["OID"];
                            break;
                        case "L00604":
                            dr["LC_NAME"] = CSector.GetById(dr["OID"].ToString())!=null?CSector.GetById(dr["OID"].ToString()).LcName:dr["OID"];
                            break;
                        case "L00605":
                            dr["LC_NAME"] = CCarr.GetById(dr["OID"].ToString())!=null?CCarr.GetById(dr["OID"].ToString()).LcName:dr["OID"];
                            break;
                        case "L00607":
                            dr["LC_NAME"] =CCarr.GetById(dr["OID"].ToString())!=null? CCarr.GetById(dr["OID"].ToString()).LcName:dr["OID"];
                            break;
                        case "L00611":
                            dr["LC_NAME"] = CSector.GetById(dr["OID"].ToString())!=null?CSector.GetById(dr["OID"].ToString()).LcName:dr["OID"];
                            break;
                        default:
                            dr["LC_NAME"] = dr["OID"].ToString();
                            break;
                    }
                }
                // The result is sorted by oid and then time_stamp; oidfield is never changed from
                // oid in this method.
                return resultTabel.Sort(oidfield + ",time_stamp");
            }
            catch (Exception ex)
            {
                // Any failure not handled earlier is logged, printed and turned into a null
                // result.
                LogHandle.Error(ex.Message, ex);
                Console.WriteLine(ex.Message);
                return null;
            }
        }



        /// <summary>
        /// Turns the filter list into and-conditions for one table. A single field with oids writes
        /// them to a new temporary table with column neoid and joins on it. A single field with an
        /// AlysTime adds a time condition chosen by the table prefix. A single field with one value
        /// adds field, operator and value, and other combinations add an or-group. Temporary table
        /// names are collected in tmpTableNames, each led by a comma, for the caller to add to FROM
        /// and drop.
        /// </summary>
        private static string GetFilterStr(string tableName, ICollection<DataQueryFilter> filters, out string tmpTableNames)
        {
            tmpTableNames = "";
            if (filters == null || filters.Count == 0) return "";
            StringBuilder sbFilter = new StringBuilder();
            foreach (DataQueryFilter filter in filters)
            {
                if (filter.FieldNames == null || filter.FieldNames.Length == 0) continue;
                if (filter.FieldNames.Length == 1 && filter.Oids != null && filter.Oids.Length > 0)
                {
                    // For example, field related_bsc on table para_s gives and
                    // para_s.related_bsc=<tmp>.neoid and appends ,<tmp> to tmpTableNames.
                    string tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(filter.Oids, "neoid", "");
                    tmpTableNames += "," + tmpTableName;
                    sbFilter.Append(" and " + tableName + "." + filter.FieldNames[0] + "=" + tmpTableName + ".neoid");
                }
                else if (filter.FieldNames.Length == 1 && filter.AlysTime != null)
                {


                    // Tables starting with perf filter on s_hour and start_time, and tables
                    // starting with para on time_stamp; the prefix test ignores case, and any
                    // other table gets no time condition.
                    if (tableName.ToLower().StartsWith("perf"))
                    {
                        sbFilter.Append(" and " + filter.AlysTime.GetTimeWhere("s_hour", "start_time", "start_time"));
                    }
                    else if (tableName.ToLower().StartsWith("para"))
                    {
                        sbFilter.Append(" and " + filter.AlysTime.GetTimeWhereWithoutHour("time_stamp", "time_stamp"));
                    }
                }
                else
                {
                    // A field name that is a known parameter id is mapped to its FieldName. The
                    // filter is skipped when that parameter's table name is not a prefix of this
                    // table. Unknown names such as city_id are used as written, and the value is
                    // inserted without quoting.
                    if (filter.FieldNames.Length == 1 && filter.FieldValues != null && filter.FieldValues.Length == 1)
                    {
                        //略过不属于该表的过滤条件
                        PlatParaAttrDef para = PlatParaAttrDef.GetById(filter.FieldNames[0]);
                        if (para != null && !tableName.StartsWith(para.TableName))
                        {
                            continue;
                        }
                        if (para == null)
                        {
                            sbFilter.Append(" and " + filter.FieldNames[0] + filter.OperatorString + filter.FieldValues[0]);
                        }
                        else
                        {
                            sbFilter.Append(" and " + para.FieldName + filter.OperatorString + filter.FieldValues[0]);
                        }
                    }
                    else
                    {
                        if (filter.FieldValues == null)
                        {
                            continue;
                        }
                        // The or-group opens with 1=2 so it is false unless an or term follows.
                        // One field with several values gives (1=2 or f=v1 or f=v2); name and
                        // value arrays of equal length pair each name with its own value.
                        sbFilter.Append(" and (1=2");
                        if (filter.FieldNames.Length == 1 && filter.FieldValues.Length >= 1)
                        {
                            for (int i = 0; i < filter.FieldNames.Length; i++)
                            {
                                PlatParaAttrDef para = PlatParaAttrDef.GetById(filter.FieldNames[i]);
                                if (para != null && !tableName.StartsWith(para.TableName))
                                {
                                    continue;
                                }
                                foreach (string val in filter.FieldValues)
                                {
                                    if (para == null)
                                    {
                                        sbFilter.Append(" or " + filter.FieldNames[i] + "=" + val);
                                    }
                                    else
                                    {
                                        sbFilter.Append(" or " + para.FieldName + "=" + val);
                                    }
                                }
                            }
                        }
                        else if (filter.FieldNames.Length == filter.FieldValues.Length)
                        {
                            for (int i = 0; i < filter.FieldNames.Length; i++)
                            {
                                if (filter.FieldValues == null || filter.FieldValues.Length <= i)
                                {
                                    continue;
                                }
                                //略过不属于该表的过滤条件
                                PlatParaAttrDef para = PlatParaAttrDef.GetById(filter.FieldNames[i]);
                                if (para != null && !tableName.StartsWith(para.TableName))
                                {
                                    continue;
                                }
                                if (para == null)
                                {
                                    sbFilter.Append(" or " + filter.FieldNames[i] + "=" + filter.FieldValues[i]);
                                }
                                else
                                {
                                    sbFilter.Append(" or " + para.FieldName + "=" + filter.FieldValues[i]);
                                }
                            }
                        }

                        sbFilter.Append(")");
                    }
                }
            }
            return sbFilter.ToString();
        }

        /// <summary>
        /// Appending where 1=2 makes the query return the column schema and no rows; each returned
        /// column type is then copied onto the same-named result column. A type that cannot be
        /// assigned is skipped, leaving that column as it was.
        /// </summary>
        private static void tableFormat(DataTable table, string strSql, IList<string> lstCommonField)
        {
            MDataTable dt = new MDataTable();
            strSql += " where 1=2";
            AdoNetHelper.Instance.Fill(strSql, dt);
            if (dt.Columns.Count == 0) return;
            foreach (DataColumn dc in dt.Columns)
            {
                if (table.Columns.Contains(dc.ColumnName))
                {
                    try
                    { table.Columns[dc.ColumnName].DataType = dc.DataType; }
                    catch { continue; }
                }

            }
        }

        /// <summary>
        /// Splits the planned columns into shared select expressions and per-table parameter
        /// fields, and adds the result columns. Flagged columns are looked up as parameter ids; an
        /// unknown id is skipped and gets no result column. Each parameter becomes FieldName as
        /// "alias", with the alias defaulting to the id, and is grouped under its table name. Plain
        /// columns keep their text and gain the alias when one is set. Throws when the list is
        /// empty or no parameter resolved.
        /// </summary>
        private static void SetColumn(IList<DataQueryColumn> columns, DataTable table, ICollection<string> lstCommonField,
            IDictionary<string, IList<string>> dicFieldForTable)
        {
            if (columns == null || columns.Count == 0)
            {
                throw new Exception("没有需要查询的列");
            }
            bool nocounter = true;
            foreach (DataQueryColumn col in columns)
            {
                string fieldName = col.FieldName;
                PlatParaAttrDef para = null;
                if (col.IsCounterField)
                {
                    para = PlatParaAttrDef.GetById(col.FieldName);
                    if (para == null)
                    {
                        continue;
                    }
                    fieldName = para.FieldName;

                }
                if (col.IsCounterField)
                {
                    if (!string.IsNullOrEmpty(col.FieldAlias))
                    {
                        fieldName = fieldName + " as \"" + col.FieldAlias + "\"";
                    }
                    else
                    {
                        //如果列别名为空，则用指标字段值进行填充
                        col.FieldAlias = col.FieldName;
                        fieldName = fieldName + " as \"" + col.FieldAlias + "\"";
                    }
                    // For id P1 with field f_a in table para_t, dicFieldForTable[para_t] receives
                    // f_a as "P1"; several parameters of one table share one list and so one
                    // query.
                    string tableName = para.TableName;
                    if (!dicFieldForTable.ContainsKey(tableName))
                    {
                        dicFieldForTable.Add(tableName, new List<string>());
                    }
                    dicFieldForTable[tableName].Add(fieldName);
                    nocounter = false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(col.FieldAlias))
                    {
                        fieldName = fieldName + " as \"" + col.FieldAlias + "\"";
                    }
                    else
                    {
                        //如果列别名为空，则用列名值进行填充
                        col.FieldAlias = col.FieldName;
                    }
                    lstCommonField.Add(fieldName);
                }
                // The existence check uses FieldName, while the new column is named by the alias.
                // For the lc_name entry the FieldName is the '' literal, so a column named lc_name
                // is added.
                if (!table.Columns.Contains(col.FieldName))
                {
                    table.Columns.Add(col.FieldAlias);
                }
            }
            if (nocounter)
            {
                throw new Exception("没有要查询的指标列");
            }
        }


        /// <summary>
        /// 查找省对应的移动Offer,和vendor_id
        /// </summary>
        /// <param name="provinceId">省id</param>
        /// <returns>移动Offer和相应的vendor_id</returns>
        public static MDataTable GetParaVendor(string provinceId)
        {
            // Lists vendor names and ids for the cities of a province by joining cfg_vendor,
            // cfg_city_vendor and cfg_city. There is no grouping, so a vendor appears once per
            // matching city. provinceId is pasted unquoted, so it must be numeric text.
            string sql = "select a.lc_name,a.vendor_id from cfg_vendor a inner join cfg_city_vendor b on a.vendor_id=b.vendor_id inner join cfg_city c on b.city_id=c.city_id where c.province_id = " + provinceId + "";
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// 根据Vendor查找下面的城市
        /// </summary>
        /// <param name="vendorId">vendorId</param>
        /// <returns>城市Id和城市名</returns>
        public static MDataTable GetCityByVendor(int vendorId)
        {
            // Lists the cities linked to a vendor in cfg_city_vendor, with names from cfg_city;
            // cities without a cfg_city row are dropped by the inner join.
            string sql = "select a.city_id,c.city_name from cfg_city_vendor a inner join cfg_vendor b on a.vendor_id = b.vendor_id inner join cfg_city c on a.city_id = c.city_id where a.vendor_id = "+vendorId;
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// 1XEVDO参数查询中获得参数明细列表
        /// </summary>
        /// <returns></returns>
        [Obsolete ("改用三种参数的方式，vendorId,versionId,serviceType,")]
        public static MDataTable Get1XAndEvdoPara(string vendorId,string serviceType)
        {
            // Lists a vendor's check parameters from plat_para_attrdef joined to mod_para_check on
            // para, vendor and version. It keeps the given service type or type 0 and orders by
            // BATCH_ID. Both arguments are pasted into the SQL as text.
            string sql = "select a.para_id,a.lc_name,a.table_name,a.en_name,a.level_id,b.group_lcname,b.health_value_scope,b.advice_value,b.default_value,a.batch_id from plat_para_attrdef a,mod_para_check b where a.para_id=b.para_id and a.vendor_id=b.vendor_id and a.version_id=b.version_id and a.vendor_id = "+vendorId+" and  (a.service_type = "+serviceType+"or a.service_type = 0) order by  BATCH_ID asc";
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// 1XEVDO参数查询中获得参数明细列表
        /// </summary>
        /// <returns></returns>
        public static MDataTable Get1XAndEvdoPara(string vendorId, string versionId, string serviceType)
        {
            // Returns the same column names as the older overload, but reads only valid
            // mod_para_check rows of one vendor and version. lc_name and en_name come from the
            // parameter names, table_name is empty and batch_id repeats group_lcname. Rows of
            // service type 0 are included along with the requested type.
            string sql = "select para_id,para_lc_name as lc_name,'' as table_name,para_en_name as en_name,level_id,group_lcname,health_value_scope,advice_value,default_value,group_lcname as batch_id,is_valid,rmeark from mod_para_check where is_valid = 1 and vendor_id = " + vendorId + " and  (SERVICE_TYPE = " + serviceType + " or service_type = 0) and version_id = " + versionId + " order by  BATCH_ID asc";
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }


        /// <summary>
        /// 1XEVDO参数查询中获得参数小类
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetParaParentName(string vendorId,string serviceType)
        {
            // Returns each distinct parent_name of plat_para_attrdef_fj for the vendor and service
            // type, sorted; the grouping removes duplicates.
            string sql = " select parent_name from plat_para_attrdef_fj where vendor_id = " + vendorId + " and SERVICE_TYPE = "+serviceType+" group by parent_name order by parent_name asc";
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }


        /// <summary>
        /// 1XEVDO参数查询中获得参数小类
        /// </summary>
        /// <returns></returns>
        public static MDataTable GetParaParentName(string vendorId, string versionId, string serviceType)
        {
            // Returns the distinct pairs of group_lcname and group_enname among valid check
            // parameters of one vendor, version and service type, sorted by group_lcname.
            string sql = " select group_lcname,group_enname from mod_para_check where is_valid = 1 and vendor_id = " + vendorId + " and version_id =" + versionId + " and SERVICE_TYPE = " + serviceType + " group by group_lcname,group_enname order by group_lcname asc";
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }
        /// <summary>
        /// get网元根据cityidlist
        /// </summary>
        /// <param name="cityIdList">cityid list</param>
        /// <returns></returns>
        public static MDataTable GetCityBscByCityList(string cityIdList)
        {
            // cityIdList is pasted into the IN list as given, so it must be comma-separated ids
            // such as 1,2,3; the query returns the oid, name and city of each matching row of
            // necur_bsc_c.
            string sql = "select oid,lc_name,city_id from necur_bsc_c where city_id in ("+cityIdList+")";
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }
        /// <summary>
        /// 获取指定参数id的核查参数表
        /// </summary>
        /// <param name="paraId">指定的参数ID</param>
        /// <returns></returns>
        public static MDataTable GetCheckPara(string paraId)
        {
            // Returns all mod_para_check rows for one parameter id, with the id quoted through
            // SqlQuote.
            string sql = "select * from mod_para_check where para_id='" + SqlQuote(paraId) + "'";
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// 获取指定参数id的核查参数表
        /// </summary>
        /// <param name="paraIds">参数列表</param>
        /// <returns></returns>
        public static MDataTable GetCheckParaList(string paraIds)
        {
            // paraIds goes into the IN list unchanged, so the caller supplies the quoting, for
            // example 'P1','P2'.
            string sql = "select * from mod_para_check where para_id in(" + paraIds + ")";
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

        /// <summary>
        /// 获取指定参数id的核查参数表
        /// </summary>
        /// <param name="sql">SQL选择语句</param>
        /// <returns></returns>
        public static MDataTable GetParaVerificResult(string sql)
        {
            // Runs the caller's SQL text unchanged and returns whatever columns it selects.
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            return dt;
        }

    }

}
