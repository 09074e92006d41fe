/*
 * Checks network-element parameter settings and builds result tables. GetCheckParaResult groups
 * the requested BSCs by city and queries each parameter level's entities at one timestamp. It
 * sorts every value into three kinds: equal to the advised value, inside the health scope but
 * different, or outside the scope. It then fills per-city counts, right and faulty element lists,
 * and right and faulty parameter lists. ComparaHealthValue and IsNumeric do the scope test for it
 * and for GetParaFault. GetParaStats builds a table of value counts per parameter and BSC.
 * CheckPilotBeacon and CheckExtPara join several configured queries into display tables, and
 * CheckMultiCarrier hands its work to another checker. The only shared state is the progress
 * listener, which every long method reports to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Text.RegularExpressions;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using Ralvitor.RNOP.Common.GlobalConst;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.DAL.ParaMgr;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.ParaCheck;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.BLL.Share.Utils;

using Ralvitor.RNOP.Common.Jobs;


namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// Apart from the lazily resolved progress listener, the class keeps no state. Each public
    /// method does its queries and checks in one synchronous call and returns freshly built tables
    /// or lists.
    /// </summary>
    [ServiceImplementation]
    public class ParaCheck : IParaCheck,IWorkComponent
    {
        /// <summary>
        /// Keys passed to ModCommCfgData.GetPlatParaAttrDefList. Each one selects a configured list
        /// of items whose ItemText and ItemValue pairs decide which fields CheckPilotBeacon and
        /// CheckExtPara query and how their columns are renamed.
        /// </summary>
        private const String PILOTBEACON = "PilotBeacon_1";
        private const String MODEXTPARA = "ExtParaCheck_ExtPara_1";
        private const String MODBSCPARA = "ExtParaCheck_BscPara_1";
        private const String MODSECTORPARA = "ExtParaCheck_SectorPara_1";
        private const String MODCARRPARA = "ExtParaCheck_CarrPara_1";
                
        /// <summary>
        /// 进度监听
        /// </summary>
        private IJobProgressListener _jobListener;

        /// <summary>
        /// 进度监听
        /// </summary>
        public virtual IJobProgressListener JobProgressListener
        {
            // Resolved from ServiceLocator on the first read and then cached. A value assigned
            // through the setter is kept and never replaced by the locator. CheckMultiCarrier
            // passes this same instance to its checker, so progress from both ends up in one
            // listener.
            get
            {
                if (_jobListener == null) _jobListener = ServiceLocator.GetInstance<IJobProgressListener>();
                return _jobListener;
            }
            set { _jobListener = value; }
        }
        /// <summary>
        /// 获取参数精度列表
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public List<CheckParaGroupInfo> GetCheckParaGroupList(int vendorId, int versionId, int serviceType)
        {
            List<CheckParaGroupInfo> paraGroupList = new List<CheckParaGroupInfo>();
            // The integer ids are passed on as strings. Each returned row supplies the local and
            // English group names, and an empty table yields an empty list.
            DataTable dtParaGroup = ParaDataQuery.GetParaParentName(vendorId.ToString(), versionId.ToString(), serviceType.ToString());

            
            foreach (DataRow drper in dtParaGroup.Rows)
            {
                paraGroupList.Add(new CheckParaGroupInfo(drper["group_lcname"].ToString(), drper["group_enname"].ToString()));
            }
            return paraGroupList;
        }

        /// <summary>
        /// 获取参数精度列表
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="serviceType"></param>
        /// <param name="groupLcName"></param>
        /// <param name="groupEnName"></param>
        /// <returns></returns>
        public List<CheckParaInfo> GetCheckParaList(int vendorId, int serviceType, string groupLcName, string groupEnName)
        {
            List<CheckParaInfo> paraList = new List<CheckParaInfo>();
            return paraList;
        }

        /// <summary>
        /// 获取参数精度列表
        /// </summary>
        /// <param name="paraId"></param>
        /// <returns></returns>
        public List<CheckParaInfo> GetCheckParaList(string paraId)
        {
            List<CheckParaInfo> paraList = new List<CheckParaInfo>();
            // Each row of the query result becomes one CheckParaInfo built directly from the
            // DataRow, so the list keeps the query's row order.
            DataTable dtPara = ParaDataQuery.GetCheckPara(paraId);
            foreach (DataRow drper in dtPara.Rows)
            {
                paraList.Add(new CheckParaInfo(drper));
            }
            return paraList;
        }

        /// <summary>
        /// Builds a quoted, comma-separated id list for one query, then turns each row into a
        /// CheckParaInfo, as the single-id overload does.
        /// </summary>
        public List<CheckParaInfo> GetCheckParaList(string[] paraIds)
        {
            string strPara = "";
            for (int i = 0; i < paraIds.Length; i++)
            {
                // Each id is wrapped in single quotes, any embedded quote is doubled and a null id
                // becomes empty. For example, ids A and B'C give 'A','B''C', with a trailing comma
                // that is removed next.
                strPara += "'" + (paraIds[i] ?? "").Replace("'", "''") + "',";
            }
            // This strips the final comma. It needs at least one id, because with an empty array
            // the string is empty and Substring(0, -1) throws.
            strPara = strPara.Substring(0, strPara.Length - 1);
            List<CheckParaInfo> paraList = new List<CheckParaInfo>();
            DataTable dtPara = ParaDataQuery.GetCheckParaList(strPara);
            foreach (DataRow drper in dtPara.Rows)
            {
                paraList.Add(new CheckParaInfo(drper));
            }
            return paraList;
        }
        /// <summary>
        /// 获取参数精度核查结果
        /// </summary>
        /// <param name="vendorId">厂家</param>
        /// <param name="versionId">版本</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="bscOids">查询范围（BSCID)</param>
        /// <param name="paraDr">核查参数</param>
        /// <returns></returns>
        public CheckParaResult GetCheckParaResult(int vendorId, int versionId, DateTime timeStamp, string[] bscOids, List<DataRow> paraDr)
        {

            // Maps each city id (as a string) to the BSC ids under it, in input order. Every BSC
            // id must resolve through CBsc.GetById and its city through City.GetById; a null from
            // either lookup throws NullReferenceException here.
            Dictionary<string, List<string>> bscCityDic = new Dictionary<string, List<string>>();
            foreach (string bscOid in bscOids) //将BSC按城市分类，因为扩展表中是以城市为单位的，需要查询不同的扩展表
            {
                String bscId = bscOid;
                CBsc bsc = CBsc.GetById(bscId);
                City city = City.GetById(bsc.CityId);
                String strCity = city.CityId.ToString();
                if (bscCityDic.ContainsKey(strCity))
                {
                    bscCityDic[strCity].Add(bscId);
                }
                else
                {
                    bscCityDic.Add(strCity, new List<string>());
                    bscCityDic[strCity].Add(bscId);
                }
            }

            // Maps each para_id to its first row, and later duplicates are ignored. These rows
            // supply lc_name, en_name, health_value_scope, advice_value and default_value for
            // every result table built below.
            Dictionary<string, DataRow> paraTables = new Dictionary<string, DataRow>();
            JobProgressListener.ReportWorkProgress("正在处理数据请稍后.....");
            foreach (DataRow dr in paraDr)  //一级一级处理参数，因为不同层级的表是不同的表，处理完毕后再组合
            {
                DataRow drper = dr;
                String paraId = drper["para_id"].ToString();
                if (!paraTables.ContainsKey(paraId))
                {
                    paraTables.Add(paraId, drper);
                }
            }
            //整理数据,查找分类下所有的要查询的参数
            Dictionary<string, IList<string>> LevelParaDic = new Dictionary<string, IList<string>>(5);
            // Maps each level code to its trimmed parameter ids, keeping duplicates. The number of
            // distinct levels is passed to CheckParaResult, and the detail-merge loop below walks
            // that many DtCheckDetails slots.
            foreach (DataRow dr in paraDr)
            {
                DataRow drper = dr;
                String levelId = drper["level_id"].ToString();
                if (!LevelParaDic.ContainsKey(levelId))
                {
                    LevelParaDic.Add(levelId, new List<string>(5));
                }
                LevelParaDic[levelId].Add(drper["para_id"].ToString().Trim());
            }
            
            // The vendor filter is set once, and BscOid is overwritten for each city group before
            // the SECTOR and BTS lookups use it.
            ObjFilterShare objFilter = new ObjFilterShare();
            objFilter.VendorID = new uint[] { (uint)vendorId };
            objFilter.BscOid = bscOids;
            
            //构造结果对象
            CheckParaResult result = new CheckParaResult(LevelParaDic.Count);
            //增加范围项填充
            MDataTable dtRange = result.DtCheckRange;
            // The range table gets one row per requested BSC, in input order. Column 0 holds the
            // city name and column 1 holds the CBsc object itself, not its id.
            foreach (string bscOid in bscOids)
            {
                string    bscId = bscOid;
                CBsc bsc = CBsc.GetById(bscId);
                City city = City.GetById(bsc.CityId);
                DataRow drnew = dtRange.NewRow();
                drnew[0] = city.CityName;
                drnew[1] = bsc;
                dtRange.Rows.Add(drnew);
            }
            
            // Used only as a set of parameter ids that had at least one faulty value in any city
            // or level. The stored count stays 0. Membership decides the split into DtFaultPara
            // and DtRightPara at the end.
            Dictionary<string, int> xErrorCount = new Dictionary<string,int>();
            // The next free DtCheckDetails slot. It is shared by all cities, so a level type first
            // seen in a later city still takes the next unused slot.
            int index = 0;
            // Declared outside both loops. A level code that matches no branch below leaves neType
            // with the value from the previous iteration, or empty on the very first one.
            string neType = "";

            foreach (KeyValuePair<string, List<string>> kv in bscCityDic) 
            {

                // The parameter bscOids is reused here and holds only this city's BSCs from now
                // on. The range table above was already filled from the full input list.
                bscOids = kv.Value.ToArray(); //填充"BSC"类型
                objFilter.BscOid = bscOids;

                //根据扩展表的不同，分别将不同的BSC查询条件分开查询，得到查询结果
                String[] tmpBscIds;
                foreach (KeyValuePair<string, IList<string>> kvp in LevelParaDic)
                {
                    // Reset for each level to a single empty id. Only the BSC branch or a non-null
                    // entity table replaces it.
                    tmpBscIds = new String[] { "" };

                    MDataTable dtEntity = null;
                    
                    // The level code chooses how entity oids are found. SECTOR and BTS use the
                    // shared filter, BSC uses the city's BSC ids directly, and CARR, ADJ and CE
                    // all read carriers through a related_bsc IN clause.
                    if (kvp.Key == GlobalVariable.GetLevelCode("SECTORLEVEL"))
                    {
                        neType = "SECTOR";
                        JobProgressListener.ReportWorkProgress("正在读取" + neType + "级别的网元，请稍后......");
                        dtEntity = SectorData.FindSectors(objFilter);                       
                    }
                    else if (kvp.Key == GlobalVariable.GetLevelCode("BTSLEVEL"))
                    {
                        neType = "BTS";
                        JobProgressListener.ReportWorkProgress("正在读取" + neType + "级别的网元，请稍后......");
                        dtEntity = BtsData.FindBtses(objFilter);                        
                    }
                    else if (kvp.Key == GlobalVariable.GetLevelCode("BSCLEVEL"))
                    {
                        neType = "BSC";
                        JobProgressListener.ReportWorkProgress("正在读取" + neType + "级别的网元，请稍后......");
                        // At BSC level the entities are the BSCs themselves, so dtEntity stays
                        // null and these ids go straight into the query.
                        tmpBscIds = bscOids;
                    }
                    else if (kvp.Key == GlobalVariable.GetLevelCode("CARRLEVEL"))
                    {
                        neType = "CARR";
                        // Builds the IN list with quotes doubled. For example, BSCs B1 and B2 give
                        // related_bsc in ('B1','B2').
                        string tempStr = string.Empty;
                        foreach (string strOid in bscOids)
                        {
                            if (tempStr.Length > 0)
                            {
                                tempStr += ",";
                            }
                            tempStr += "'" + (strOid ?? "").Replace("'", "''") + "'";
                        }
                        JobProgressListener.ReportWorkProgress("正在读取" + neType + "级别的网元，请稍后......");
                        dtEntity = CarrData.GetCarrList(String.Format("related_bsc in ({0})", tempStr));                       
                    }
                    else if (kvp.Key == GlobalVariable.GetLevelCode("ADJLEVEL"))
                    {
                        neType = "ADJ";

                        JobProgressListener.ReportWorkProgress("正在读取" + neType + "级别的网元，请稍后......");
                        string tempStr = string.Empty;
                        foreach (string strOid in bscOids)
                        {
                            if (tempStr.Length > 0)
                            {
                                tempStr += ",";
                            }
                            tempStr += "'" + (strOid ?? "").Replace("'", "''") + "'";
                        }
                        dtEntity = CarrData.GetCarrList(String.Format("related_bsc in ({0})", tempStr));
                    }
                    else if (kvp.Key == GlobalVariable.GetLevelCode("CELEVEL"))
                    {
                        neType = "CE";
                        JobProgressListener.ReportWorkProgress("正在读取" + neType + "级别的网元，请稍后......");
                        string tempStr = string.Empty;
                        foreach (string strOid in bscOids)
                        {
                            if (tempStr.Length > 0)
                            {
                                tempStr += ",";
                            }
                            tempStr += "'" + (strOid ?? "").Replace("'", "''") + "'";
                        }
                        dtEntity = CarrData.GetCarrList(String.Format("related_bsc in ({0})", tempStr));
                    }
                    else//添加后处理
                    {

                    }
                    // When an entity table was read, its oid column replaces the default ids, and
                    // a table with no rows gives an empty array. For an unmatched level code
                    // nothing was read, so the query receives the single empty id.
                    if (dtEntity!=null)
                    {
                        tmpBscIds = GetOidsFromMDataTable(dtEntity);
                    }

                    // Copies the level's ids into an array for the query and for the
                    // column-by-column checks below; each id is also a column name in the result.
                    string[] paraIds = new string[kvp.Value.Count];
                    kvp.Value.CopyTo(paraIds, 0);

                    JobProgressListener.ReportWorkProgress("正在读取" + neType + "级别的数据，请稍后......");
                    // Start and end of the time range are both the requested timestamp, so a
                    // single snapshot is read.
                    MDataTable dt = ParaDataQuery.GetParaQueryResult(tmpBscIds, paraIds, new AlysTime(timeStamp, timeStamp));

                    // ADJ rows are reduced to one per oid, and the first row for each oid wins.
                    // For example, rows for oids X, X, Y become X, Y, so neNum counts distinct
                    // elements.
                    if (neType == "ADJ")
                    {
                        Dictionary<string, char> dicTmp = new Dictionary<string, char>();
                        // The rows are copied out and the same dt object is refilled. Its identity
                        // matters because dt may be stored directly as a DtCheckDetails slot
                        // below.
                        MDataTable dtOld = dt.Copy();
                        dt.Clear();
                        foreach (DataRow oldRow in dtOld.Rows)
                        {
                            string strOID = oldRow["oid"].ToString();
                            if (dicTmp.ContainsKey(strOID))
                            {
                                continue;
                            }
                            else
                            {
                                dicTmp.Add( strOID, '0');
                                DataRow newRow = dt.NewRow();
                                newRow.ItemArray = oldRow.ItemArray;
                                dt.Rows.Add(newRow);
                            }
                            
                        }                        
                    }

                    #region
                    // Per-parameter counters for this city and level. dictRight counts values
                    // equal to the advice, and dictFault counts values inside the scope but
                    // different from the advice.
                    Dictionary<String, int> dictRight = new Dictionary<string, int>();
                    Dictionary<string, int> dictFault = new Dictionary<string, int>();
                    
                    //初始化右偏表
                    foreach (string paraId in paraIds)
                    {
                        if (!dictRight.ContainsKey(paraId))
                        {
                            dictRight.Add(paraId, 0);
                        }
                        if (!dictFault.ContainsKey(paraId))
                        {
                            dictFault.Add(paraId, 0);
                        }
                    }
                    //构造结果对象
                    string bscList = "";
                    // Comma-joins this city's BSC ids, for example B1,B2, for the bscList column
                    // of each result row.
                    foreach (string s in bscOids)
                    {
                        String bscId = s;
                        if (bscList.Length > 0)
                        {
                            bscList += ",";
                        }
                        bscList += bscId;
                    }
                    // Taken after ADJ de-duplication. It is reported as neNum and is also the
                    // total from which the out-of-scope count is derived.
                    int addRows = dt.Rows.Count;
                    JobProgressListener.ReportWorkProgress(neType + "数据读取完毕，正在核查......");
                    //保存不偏差网元及城市
                    Dictionary<string, string> dicNoteFault = new Dictionary<string, string>();
                    Dictionary<string, string> dicNoteFaultAll = new Dictionary<string, string>();                   
                    //处理本次得到的数据
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string oidTP = dt.Rows[i]["oid"].ToString();
                        string lc_name = dt.Rows[i]["中文名"].ToString();
                        bool flag = false;
                        foreach (string copy in paraIds)
                        {
                            string pn = copy;
                            // The column named by the parameter id must exist in dt. The value is
                            // trimmed here, and both sides are lowercased for the comparisons that
                            // follow.
                            string yhValue = dt.Rows[i][pn].ToString().Trim();
                            //核查是否越健康取值范围上线
                            if (ComparaHealthValue(yhValue.ToLower(), paraTables[pn]["health_value_scope"].ToString().ToLower()))
                            {
                                // In scope and equal to the advice, ignoring case, counts as
                                // right; in scope but different counts toward smallFaultNum and
                                // marks the parameter and the element as faulty.
                                if (yhValue.ToLower() == paraTables[pn]["advice_value"].ToString().ToLower())
                                {
                                    dictRight[pn]++;
                                }
                                else
                                {
                                    dictFault[pn]++;
                                    flag = true;
                                    if (!xErrorCount.ContainsKey(pn))
                                    {
                                        xErrorCount.Add(pn, 0);
                                    }
                                }
                            }
                            else
                            {
                                // Out of scope marks the element and the parameter as faulty but
                                // touches neither counter. The out-of-scope count is derived later
                                // as neNum minus the two counters.
                                flag = true;
                                if (!xErrorCount.ContainsKey(pn))
                                {
                                    xErrorCount.Add(pn, 0);
                                }
                            }
                        }
                        //不偏差网元及城市
                        if (flag)
                        {
                            if (!dicNoteFaultAll.ContainsKey(oidTP))
                            {
                                dicNoteFaultAll.Add(oidTP, lc_name);
                            }
                        }
                        else
                        {
                            if (!dicNoteFault.ContainsKey(oidTP))
                            {
                                dicNoteFault.Add(oidTP, lc_name);
                            }
                        }
                    }

                    // Column 0 is the oid and column 1 the element's 中文名, for elements whose
                    // checked values all matched the advice.
                    foreach (KeyValuePair<string,string> kvs in dicNoteFault)
                    {
                        KeyValuePair<string, string> dt1 = kvs;

                        DataRow dr1 = result.DtRightNE.NewRow();
                        dr1[0] = dt1.Key;
                        dr1[1] = dt1.Value;
                        result.DtRightNE.Rows.Add(dr1);
                    }

                     foreach (KeyValuePair<string, string> kvs in dicNoteFaultAll)
                     {
                         KeyValuePair<string, string> dt1 = kvs;

                         DataRow dr1 = result.DtFaultNE.NewRow();
                         dr1[0] = dt1.Key;
                         dr1[1] = dt1.Value;
                         result.DtFaultNE.Rows.Add(dr1);
                     }
                     //合并结果
                    for (int i = 0; i < LevelParaDic.Count; i++)
                    {
                        if (result.DtCheckDetails[i] != null && result.DtCheckDetails[i].TableName == neType)
                        {
                            foreach (DataRow drper in dt.Rows)
                            {
                                DataRow dr = drper;
                                DataRow dsdrnew = result.DtCheckDetails[i].NewRow();
                                dsdrnew.ItemArray = dr.ItemArray;
                                result.DtCheckDetails[i].Rows.Add(dsdrnew);
                            }
                            break;
                        }
                        else
                        {
                            if (i == LevelParaDic.Count - 1)
                            {
                                // The query table itself is stored, not a copy, so rows from later
                                // cities with the same neType are appended to this object.
                                result.DtCheckDetails[index] = dt;
                                result.DtCheckDetails[index].TableName = neType;
                                index++;
                            }


                        }

                    }
                   
                     //增加结果列表
                    foreach (KeyValuePair<String, int> kvRight in dictRight)
                    {
                        String paraId = kvRight.Key;
                        DataRow dr = result.DtCheckResult.NewRow();
                        dr["cityId"] = kv.Key;
                        // The key was built with City.CityId.ToString(), so it parses back to the
                        // integer id for the name lookup.
                        int iCityId = Convert.ToInt32(kv.Key); 
                        dr["city"] =City.GetById(iCityId).CityName;
                        dr["paraId"] = paraId;
                        dr["paraLcName"] = paraTables[paraId]["lc_name"].ToString();
                        dr["paraEnName"] = paraTables[paraId]["en_name"].ToString();
                        dr["bscList"] = bscList;
                        dr["neType"] = neType;
                        dr["neNum"] = addRows;
                        dr["rightNum"] = dictRight[paraId];
                        // For example, with 10 elements, 6 equal to the advice and 3 in scope but
                        // different, rightNum is 6, smallFaultNum is 3 and majorFaultNum is 10 - 6
                        // - 3 = 1.
                        dr["majorFaultNum"] = addRows - dictRight[paraId] - dictFault[paraId];
                        dr["smallFaultNum"] = dictFault[paraId];
                        dr["healthValueScope"] = paraTables[paraId]["health_value_scope"].ToString();
                        dr["adviceValue"] = paraTables[paraId]["advice_value"].ToString();
                        dr["defaultValue"] = paraTables[paraId]["default_value"].ToString();
                        result.DtCheckResult.Rows.Add(dr);
                    }
                    
                    #endregion
                    
                    JobProgressListener.ReportWorkProgress(neType + "数据处理完毕，读取下一类型数据......");
                }
            }

            // Runs after every city and level is done, so a parameter lands in DtFaultPara if it
            // failed anywhere and in DtRightPara only if it never failed. Columns 0 to 5 hold id,
            // local name, English name, scope, advice and default.
            foreach (KeyValuePair<string, DataRow> kvp in paraTables)//大小表处理XORM
            {
                String paraId = kvp.Key;
                if (xErrorCount.ContainsKey(paraId))
                {
                    DataRow dso = result.DtFaultPara.NewRow();
                    dso[0] = paraId;
                    dso[1] = paraTables[paraId]["lc_name"];
                    dso[2] = paraTables[paraId]["en_name"];
                    dso[3] = paraTables[paraId]["health_value_scope"];
                    dso[4] = paraTables[paraId]["advice_value"];
                    dso[5] = paraTables[paraId]["default_value"];
                    result.DtFaultPara.Rows.Add(dso);
                }
                else
                {
                    DataRow dr = result.DtRightPara.NewRow();
                    dr[0] = paraId;
                    dr[1] = paraTables[paraId]["lc_name"];
                    dr[2] = paraTables[paraId]["en_name"];
                    dr[3] = paraTables[paraId]["health_value_scope"];
                    dr[4] = paraTables[paraId]["advice_value"];
                    dr[5] = paraTables[paraId]["default_value"];
                    result.DtRightPara.Rows.Add(dr);                
                }
            }



            // The four summary tables are named only after all rows are added, and each then gets
            // SetupCaptions.
            result.DtRightNE.TableName = "DtRightNE";
            result.DtRightNE.SetupCaptions();

            result.DtFaultNE.TableName = "DtFaultNE";
            result.DtFaultNE.SetupCaptions();

            result.DtRightPara.TableName = "DtRightPara";
            result.DtRightPara.SetupCaptions();

            result.DtFaultPara.TableName = "DtFaultPara";
            result.DtFaultPara.SetupCaptions();
            return result;
        }

        /// <summary>
        /// Returns the oid column of any entity table (sector, BTS or carrier, despite the local
        /// name), in row order. A null or empty table gives an empty array, and both callers pass
        /// that array on to the query.
        /// </summary>
        private string[] GetOidsFromMDataTable(MDataTable mdt)
        {
            if (mdt == null || mdt.Rows.Count == 0)
            {
                return new string[0];
            }
            string[] bscIds = new string[mdt.Rows.Count];
            int i = 0;
            foreach (DataRow dr in mdt.Rows)
            {
                bscIds[i++] = dr["oid"].ToString();
            }
            return bscIds;
        }

        /// <summary>
        /// 比较健康取值范围
        /// </summary>
        /// <param name="value"></param>
        /// <param name="healthValueScope"></param>
        /// <returns></returns>
        private bool ComparaHealthValue(string value, string healthValueScope)
        {
            // Returns true when the value fits the scope. Both callers lowercase both arguments
            // first. An empty scope or an empty value always counts as fitting, so missing data is
            // never reported as a scope fault.
            if (string.IsNullOrEmpty(healthValueScope) || string.IsNullOrEmpty(value))
            {
                return true;
            }
            //Health Value Scope 格式：   值(,)列表，范围(~)
            else if (healthValueScope.Contains(","))//值(,)列表
            {
                string[] valueArray = healthValueScope.Split(',');
                foreach (string s in valueArray)
                {
                    if (value == s)
                    {
                        return true;
                    }
                }
            }
            else if (healthValueScope.Contains("~"))//范围(~)
            {
                
                // Splits at the first tilde only; for example, 0~63 gives the bounds 0 and 63.
                int index = healthValueScope.IndexOf('~');
                string lowValue = healthValueScope.Substring(0, index);
                string highValue = healthValueScope.Substring(index + 1);
                try
                {
                    // When all three parts look numeric, they are compared as doubles with
                    // inclusive bounds; for example, 0~63 accepts 0, 63 and 10.5 and rejects 64.
                    if (IsNumeric(value) && IsNumeric(lowValue) && IsNumeric(highValue))
                    {
                        if (value == null || value == "")
                        {
                            return false;
                        }
                        return ((Convert.ToDouble(value) >= Convert.ToDouble(lowValue)) && (Convert.ToDouble(value) <= Convert.ToDouble(highValue)));
                    }
                    // Otherwise String.Compare compares the strings against both bounds,
                    // inclusive; for example, a~f accepts c and rejects g.
                    return ((string.Compare(value, lowValue) >= 0) && (string.Compare(value, highValue) <= 0));
                }
                catch (Exception) { }
            }
            else
            {
                // A scope with neither separator must equal the value exactly.
                if (value == healthValueScope)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// 判断字符串是否为数字
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsNumeric(string value)
        {
            // Matches an optional sign, digits, at most one dot and more digits. Because every
            // part is optional, it also matches the empty string, a lone sign and a lone dot; 1e5
            // and 1,000 do not match.
            return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }

        /// <summary>
        /// 设置参数核查表联合信息
        /// </summary>
        /// <param name="cpr"></param>
        private void SetCheckResultTable(CheckParaResult cpr)
        {
            //DtCheckResult
            Hashtable ht = new Hashtable();
            // Each DtCheckResult column gets its Chinese caption both in the Hashtable assigned as
            // AliasTable and through SetAlias. The entry with an empty key is stored first, and
            // Hashtable.Add throws on any duplicate key.
            ht.Add("", "");
            ht.Add("city", "城市");
            cpr.DtCheckResult.SetAlias("city", "城市");
            ht.Add("paraId", "参数编号");
            cpr.DtCheckResult.SetAlias("paraId", "参数编号");
            ht.Add("paraLcName", "参数中文名");
            cpr.DtCheckResult.SetAlias("paraLcName", "参数中文名");
            ht.Add("paraEnName", "参数英文名");
            cpr.DtCheckResult.SetAlias("paraEnName", "参数英文名");
            ht.Add("bscList", "BSC范围");
            cpr.DtCheckResult.SetAlias("bscList", "BSC范围");
            ht.Add("neType", "网元类型");
            cpr.DtCheckResult.SetAlias("neType", "网元类型");
            ht.Add("neNum", "网元数量");
            cpr.DtCheckResult.SetAlias("neNum", "网元数量");
            ht.Add("rightNum", "设置正常数量");
            cpr.DtCheckResult.SetAlias("rightNum", "设置正常数量");
            ht.Add("majorFaultNum", "不在有效范围内数量");
            cpr.DtCheckResult.SetAlias("majorFaultNum", "不在有效范围内数量");
            ht.Add("smallFaultNum", "与建议值不符数量");
            cpr.DtCheckResult.SetAlias("smallFaultNum", "与建议值不符数量");
            ht.Add("healthValueScope", "健康取值范围");
            cpr.DtCheckResult.SetAlias("healthValueScope", "健康取值范围");
            ht.Add("adviceValue", "建议值");
            cpr.DtCheckResult.SetAlias("adviceValue", "建议值");
            ht.Add("defaultValue", "默认值");
            cpr.DtCheckResult.SetAlias("defaultValue", "默认值");
            cpr.DtCheckResult.AliasTable = ht;

            //DtFaultNE
            Hashtable htN = new Hashtable();
            // One Hashtable instance is assigned to both element tables, so changing it later
            // changes the aliases of both.
            htN.Add("oid", "网元OID");
            htN.Add("lcName", "网元中文名");
            cpr.DtFaultNE.AliasTable = htN;
            cpr.DtRightNE.AliasTable = htN;


            //DtFaultPara
            Hashtable htP = new Hashtable();
            // DtFaultPara and DtRightPara share this one alias table, just as the two element
            // tables share theirs.
            htP.Add("paraId", "参数编号");
            htP.Add("paraLcName", "参数中文名");
            htP.Add("paraEnName", "参数英文名");
            htP.Add("healthValueScope", "健康取值范围");
            htP.Add("adviceValue", "建议值");
            htP.Add("defaultValue", "默认值");
            cpr.DtFaultPara.AliasTable = htP;
            cpr.DtRightPara.AliasTable = htP;

            // Aliases the two range columns, using the names city and bsc.
            Hashtable htR = new Hashtable();
            htR.Add("city", "城市");
            cpr.DtCheckRange.SetAlias("city", "城市");
            htR.Add("bsc", "BSC范围");
            cpr.DtCheckRange.SetAlias("bsc", "BSC范围");
            cpr.DtCheckRange.AliasTable = htR;

        }

        /// <summary>
        /// 获取某个参数的故障值情况
        /// </summary>
        /// <param name="originalTable">查询原始的MDataTable</param>
        /// <param name="paraId">参数ID即MDataTable中的列名</param>
        /// <param name="healthValueScope">此参数的健康取值范围</param>
        /// <returns></returns>
        public MDataTable GetParaFault(MDataTable originalTable, string paraId, string healthValueScope)
        {
            // Lists the oid and raw value of every row whose value is outside the scope. Unlike
            // GetCheckParaResult, the value is not trimmed here. healthValueScope must be non-null
            // because ToLower is called on it, and an empty scope reports no rows.
            MDataTable dt = new MDataTable();
            dt.Columns.Add("网元OID", typeof(String));
            dt.Columns.Add("参数值", typeof(String));
            
            foreach (DataRow dr in originalTable.Rows)
            {
                string value = dr[paraId].ToString();
                if (ComparaHealthValue(value.ToLower(), healthValueScope.ToLower()) == false)
                {
                    DataRow drper = dt.NewRow();
                    drper[0] = dr["oid"].ToString();
                    drper[1] = value;
                    dt.Rows.Add(drper);
                }
            }
            return dt;
        }

        /// <summary>
        /// 获取统计列表
        /// </summary>
        /// <param name="paraIds">参数名集合</param>
        /// <param name="bscOids">BSC剖面ID</param>
        /// <returns></returns>
         
        public MDataTable GetStatsTable(String[] paraIds, String[] bscOids)
        {
            // The first column holds the parameter name, with one more column per BSC id, so BSC
            // ids must be distinct. Each row has only its name filled; GetParaStats writes the
            // per-BSC cells later.
            MDataTable dt = new MDataTable();
            dt.Columns.Add("参数名", typeof(String));

            foreach (string oid in bscOids)
            {
                String bscId = oid;
                dt.Columns.Add(bscId, typeof(String));
            }
            foreach (string para in paraIds)
            {
                String paraId = para;
                DataRow drper = dt.NewRow();
                drper[0] = paraId;
                dt.Rows.Add(drper);
            }
            return dt;
            
        }

        /// <summary>
        /// 获取参数统计数据
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="bscOids"></param>
        /// <param name="paraDr"></param>
        /// <returns></returns>
        public MDataTable GetParaStats(int vendorId, int versionId, string[] bscOids, List<DataRow> paraDr, DateTime dateTime)
        {
            //得到参数Id的集合，名称，BSC对应关系
            List<string> paraIds = new List<string>();
            // Collects the ids and local names in paraDr order and groups the ids by level code,
            // so that each level is queried once per BSC.
            Dictionary<String, List<String>> paraLevelDic = new Dictionary<string, List<string>>();
            List<String> paraLangCName = new List<string>();
            foreach (DataRow dr in paraDr)
            {
                String levelId = dr["level_id"].ToString();
                paraIds.Add(dr["para_id"].ToString());
                paraLangCName.Add(dr["lc_name"].ToString());
                if (paraLevelDic.ContainsKey(levelId))
                {
                    paraLevelDic[levelId].Add(dr["para_id"].ToString());
                }
                else
                {
                    paraLevelDic.Add(levelId, new List<string>());
                    paraLevelDic[levelId].Add(dr["para_id"].ToString());
                }
            }

            //构造计算统计信息的内存表
            string[] paraIdArray = paraIds.ToArray();
            // Row i of the statistics table is labelled with the local name of paraDr row i.
            MDataTable dt = GetStatsTable(paraLangCName.ToArray(), bscOids);
            Dictionary<string, int> dicTemp = new Dictionary<string, int>();
            //这个主要是考虑参数名重名的情况
            int num = 0;
            // Maps each distinct parameter id to a row index, numbered in order of first
            // appearance. With distinct ids this index is the row created for that parameter
            // above.
            foreach (string paraId in paraIdArray)
            {
                string copy = paraId;
                if (!dicTemp.ContainsKey(copy))
                {
                    dicTemp.Add(copy, num++);
                }

            }
            //参与计算的数据表
            MDataTable newdt = new MDataTable();
            //ObjFilter
            ObjFilterShare objFilter = new ObjFilterShare();
            

            Dictionary<String, int> dictTemp = new Dictionary<String, int>();
            objFilter.VendorID = new uint[] { (uint)vendorId };
            int n = 0;
            // Progress is the share of BSCs started, in integer percent; for example, with 3 BSCs
            // it reports 33, 66 and then 100. With no BSCs the loop body never runs, so there is
            // no division by zero.
            int bscNum = bscOids.Length;
            foreach (string oid in bscOids)
            {
                string bscOid = oid;
                n++;
                JobProgressListener.ReportWorkProgress("正在处理" + bscOid + "下的数据，请稍后......", n * 100 / bscNum);
                string[] tmpBscIds;
                objFilter.BscOid = new string[] { bscOid };
                // Reset once per BSC, not per level. A level that matches no branch reuses the ids
                // left by the previous level of this BSC.
                tmpBscIds = new string[] { "" };
                foreach (KeyValuePair<String, List<String>> kvp in paraLevelDic)
                {
                    MDataTable dtEntity = null;

                    if (kvp.Key == GlobalVariable.GetLevelCode("SECTORLEVEL"))
                    {
                        String neType = "SECTOR";
                        dtEntity = SectorData.FindSectors(objFilter);
                    }
                    else if (kvp.Key == GlobalVariable.GetLevelCode("BTSLEVEL"))
                    {
                        String neType = "BTS";                        
                        dtEntity = BtsData.FindBtses(objFilter);
                    }
                    else if (kvp.Key == GlobalVariable.GetLevelCode("BSCLEVEL"))
                    {
                        String neType = "BSC";
                        tmpBscIds = new string[] { bscOid };
                    }
                    else if (kvp.Key == GlobalVariable.GetLevelCode("CARRLEVEL") || kvp.Key == GlobalVariable.GetLevelCode("ADJLEVEL"))
                    {
                        String neType = "CARR";
                        // The filter covers a single BSC; for example, B1 gives related_bsc in
                        // ('B1').
                        dtEntity = CarrData.GetCarrList(String.Format("related_bsc in ('{0}')", (bscOid ?? "").Replace("'", "''")));
                    }
                    else//添加后处理
                    {

                    }
                    if (dtEntity != null)
                    {
                        tmpBscIds = GetOidsFromMDataTable(dtEntity);
                    }

                    string[] paraIds1 = kvp.Value.ToArray();

                    //一次性解决问题
                    JobProgressListener.ReportWorkProgress("正在读取" + bscOid + "下的数据，请稍后......", n * 100 / bscNum);
                    // Replaced for each level, so only the current level's rows are counted in the
                    // loop below.
                    newdt = ParaDataQuery.GetParaQueryResult(tmpBscIds, paraIds1, new AlysTime(dateTime, dateTime));
                    foreach (string paraId in paraIds1)
                    {
                        string copy = paraId;
                        // Cleared for each parameter. It then counts how often each raw value
                        // appears in that column; values are not trimmed, and a null cell is
                        // counted under its string form.
                        dictTemp.Clear();

                        foreach (DataRow fd in newdt.Rows)
                        {
                            string value = fd[copy].ToString();
                            if (dictTemp.ContainsKey(value))
                            {
                                dictTemp[value]++;
                            }
                            else
                            {
                                dictTemp.Add(value, 1);
                            }
                        }
                        //拼字符串
                        String str = "";
                        // For example, values 5, 5 and 7 give 值【5】2个；值【7】1个；.
                        foreach (KeyValuePair<string, int> v in dictTemp)
                        {
                            str = str + "值【" + v.Key + "】" + v.Value + "个；";
                        }
                        // Writes the summary into this parameter's row, in the column named by the
                        // BSC id. A parameter listed under several levels is overwritten by the
                        // last level processed.
                        dt.Rows[dicTemp[copy]][bscOid] = str;

                    }
                }
                JobProgressListener.ReportWorkProgress("已经完成", n * 100 / bscNum);
            }
            // Aliases each BSC column with the BSC's local name, plus an entry with an empty key.
            // Each BSC id must resolve through CBsc.GetById, and a repeated id makes Hashtable.Add
            // throw.
            Hashtable hash = new Hashtable();
            hash.Add("", "");
            foreach (string oid in bscOids)
            {
                string bsc = oid;
                hash.Add(bsc, CBsc.GetById(bsc).LcName);
            }
            dt.AliasTable = hash;
            return dt;
        }

        /// <summary>
        /// 获取多载波参数列表
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="vendorId"></param>
        /// <returns></returns>
        [JobDescription("多载波参数核查")]
        public List<MultiCarrierParaInfo> GetMultiCarrierParas(int cityId, int vendorId)
        {
            // Only vendor id 1 is handled; any other id throws before any configuration is read.
            if (vendorId != 1)
            {
                throw new Exception("未实现该厂家的多载波参数一致性核查功能");
            }

            List<MultiCarrierParaInfo> paraInfos = new List<MultiCarrierParaInfo>();

            //获得多载波参数列表
            IList<ModCommCfgData> modCommCfgDatas =
                ModCommCfgData.GetPlatParaAttrDefList("MultiCarrierParaCheck_1");
            

            // Each configured item becomes one entry: ItemText gives the English name, ItemValue
            // the parameter id and SCOMMENT the display name, all trimmed.
            for (int i = 0; i < modCommCfgDatas.Count; i++)
            {
                MultiCarrierParaInfo paraInfo = new MultiCarrierParaInfo();
                paraInfo.ParaEnName = modCommCfgDatas[i].ItemText.Trim();
                paraInfo.ParaId = modCommCfgDatas[i].ItemValue.Trim();
                paraInfo.ParaName = modCommCfgDatas[i].SCOMMENT.Trim();

                paraInfos.Add(paraInfo);
            }

            return paraInfos;

        }


        /// <summary>
        /// 多载波参数一致性
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="vendorId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="paraIds"></param>
        /// <param name="parasName"></param>
        /// <param name="isCheckAdj"></param>
        /// <param name="bscOids"></param>
        /// <param name="sectorOids"></param>
        /// <returns></returns>
        [JobDescription("多载波参数核查")]
        public CheckMultiCarrierTables CheckMultiCarrier(int cityId, int vendorId, DateTime timeStamp, string[] paraIds,
            string[] parasName, bool isCheckAdj, string[] bscOids, string[] sectorOids)
        {
            // Same vendor restriction as GetMultiCarrierParas; any vendor other than 1 throws.
            if (vendorId != 1)
            {
                throw new Exception("未实现该厂家的多载波参数一致性核查功能");
            }

            // All inputs are handed to CarrFreqAdjCheck, and its CheckMutiCarr result is returned
            // unchanged.
            CarrFreqAdjCheck checker = new CarrFreqAdjCheck(cityId, vendorId, timeStamp, paraIds, parasName, isCheckAdj,
                bscOids, sectorOids);

            // Shares this instance's listener, which is resolved here if not yet set, so the
            // checker's progress reports reach the caller's listener.
            checker.JobProgressListener = this.JobProgressListener;

            return checker.CheckMutiCarr();
        }



        /// <summary>
        /// 导频信道核查
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="vendorId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="pltchgainThreshold"></param>
        /// <param name="bscOids"></param>
        /// <param name="sectorOids"></param>
        /// <returns></returns>
        public CheckPilotTables CheckPilotBeacon(int cityId, int vendorId, DateTime timeStamp, int pltchgainThreshold, String[] bscOids, String[] sectorOids)
        {
            // Builds one row per carrier from the first query, with color codes 0, 1 or 2 for the
            // flags, the pilot gain gap and the external-neighbor setting. Any exception,
            // including a failed int.Parse or a missing column, is logged and the method returns
            // null instead of throwing.
            try
            {
                JobProgressListener.ReportWorkProgress("开始核查参数数据……");
                //BSC UHPB_IFBCdmaCH CCLMFLG IFAdjBCH BSZDMNT
                //EXTCARR ECCLMFLG

                //SECTOR PLTCH_PLTCHGAIN

                //核查导频数据
                MDataTable dtPilotBeacon = new MDataTable();
                // Used later to find the neighbor rows whose target is one of the queried
                // carriers.
                INeiCellOptim bll = ServiceLocator.GetInstance<INeiCellOptim>();

                //1a获取配置数据                
                IList<ModCommCfgData> platParaAttrDefList = ModCommCfgData.GetPlatParaAttrDefList(PILOTBEACON);

                //1b根据配置信息查询数据
                ObjFilter objFilter = new ObjFilter();
                // City and vendor are always applied; the BSC and cell filters are set only when
                // the arrays are non-empty, so null or empty means no restriction.
                objFilter.CityID = new uint[] { (uint)cityId };
                objFilter.VendorID = new uint[] { (uint)vendorId };
                if (bscOids != null && bscOids.Length > 0) objFilter.BscOid = bscOids; //按BSC和小区筛选
                if (sectorOids != null && sectorOids.Length > 0) objFilter.CellOid = sectorOids;

                List<String> needFields = new List<String>();
                // Every configured field except EXTCARR_IFBCDMACH is read here; that one is read
                // per target carrier later through GetExtCarrData.
                foreach (ModCommCfgData modCommCfgData in platParaAttrDefList)
                {
                    if (modCommCfgData.ItemText != "EXTCARR_IFBCDMACH")
                        needFields.Add(modCommCfgData.ItemValue);
                }

                // The first of two queries with the same object code and time point, differing in
                // the final row condition ('YES' here, 'NO' for the sector query below).
                dtPilotBeacon = ParaDataQuery.GetParaQueryResult(objFilter, "L00605", timeStamp, timeStamp, needFields.ToArray(), "f0007 = 'YES'", JobProgressListener);
                // Renames queried columns from their ItemValue to their ItemText. The lookups
                // below, such as CCLMFLG, ECCLMFLG and PLTCH_PLTCHGAIN, depend on the
                // configuration giving exactly these texts.
                foreach (DataColumn column in dtPilotBeacon.Columns)
                {
                    foreach (ModCommCfgData modCommCfgData in platParaAttrDefList)
                    {
                        if (modCommCfgData.ItemValue == column.ColumnName)
                            column.ColumnName = modCommCfgData.ItemText;
                    }
                }

                JobProgressListener.ReportWorkProgress("正在分析导频信道增益。");
                //2a构造导频结果View
                MDataTable dtPB = new MDataTable("DTCheckPilotBeacon");
                dtPB.Columns.Add(new DataColumn("oid", typeof(string)));
                dtPB.Columns.Add(new DataColumn("carrId", typeof(int)));
                dtPB.Columns.Add(new DataColumn("carrFreq", typeof(int)));
                dtPB.Columns.Add(new DataColumn("cityId", typeof(string)));
                dtPB.Columns.Add(new DataColumn("relatedSector", typeof(string)));
                dtPB.Columns.Add(new DataColumn("relatedBts", typeof(string)));
                dtPB.Columns.Add(new DataColumn("relatedBsc", typeof(string)));
                dtPB.Columns.Add(new DataColumn("cclmflg", typeof(string)));
                dtPB.Columns.Add(new DataColumn("cclmflgColor", typeof(int)));
                dtPB.Columns.Add(new DataColumn("ecclmflg", typeof(string)));
                dtPB.Columns.Add(new DataColumn("ecclmflgColor", typeof(int)));                
                dtPB.Columns.Add(new DataColumn("bPltchgain", typeof(int)));//添加按照数字排序藏list
                dtPB.Columns.Add(new DataColumn("pltchgain", typeof(string)));
                dtPB.Columns.Add(new DataColumn("pltchgainColor", typeof(int)));
                dtPB.Columns.Add(new DataColumn("BCdmaCHTrg", typeof(string)));
                dtPB.Columns.Add(new DataColumn("BCdmaCHTrgColor", typeof(int)));
                dtPB.Columns.Add(new DataColumn("ExtBscIFBCdmaCH", typeof(string)));
                dtPB.Columns.Add(new DataColumn("ExtBscIFBCdmaCHColor", typeof(int)));

                //2b获得后续需要的SECTOR集合
                List<String> sectorList = new List<string>();
                // Distinct related sectors of the queried carriers, in first-seen order; they
                // drive the sector query.
                foreach (DataRow drper in dtPilotBeacon.Rows)
                {
                    DataRow dr = drper;
                    String relatedSectorOid = dr["related_sector"].ToString();
                    if (!sectorList.Contains(relatedSectorOid)) sectorList.Add(relatedSectorOid);
                }

                //3a根据SECTORList查询相应数据
                objFilter = new ObjFilter();
                objFilter.CityID = new uint[] { (uint)cityId };
                objFilter.VendorID = new uint[] { (uint)vendorId };
                objFilter.SectorOid = sectorList.ToArray();

                needFields.Clear();

                // Reads only the pilot gain and IFBCDMACH fields for those sectors.
                foreach (ModCommCfgData modCommCfgData in platParaAttrDefList)
                {
                    if (modCommCfgData.ItemText == "PLTCH_PLTCHGAIN")
                        needFields.Add(modCommCfgData.ItemValue);
                    if (modCommCfgData.ItemText == "IFBCDMACH")
                        needFields.Add(modCommCfgData.ItemValue);
                }

                MDataTable dtSector = ParaDataQuery.GetParaQueryResult(objFilter, "L00605", timeStamp, timeStamp, needFields.ToArray(), "f0007 = 'NO'", JobProgressListener);

                //3b转换列名
                foreach (DataColumn column in dtSector.Columns)
                {
                    // Renames columns to the definitions' FieldName, so the per-sector lookup
                    // below can use attr.FieldName as the column name.
                    foreach (ModCommCfgData modCommCfgData in platParaAttrDefList)
                    {
                        if (modCommCfgData.ItemValue == column.ColumnName)
                            column.ColumnName = PlatParaAttrDef.GetById(modCommCfgData.ItemValue).FieldName;
                    }
                }
                // Works on a row-by-row copy of the sector table with IFBCDMACH removed, so only
                // the copy loses that column.
                MDataTable dtSectorForTemp = dtSector.Clone();
                foreach (DataRow drper in dtSector.Rows)
                {
                    DataRow dr = drper;
                    dtSectorForTemp.Rows.Add(dr.ItemArray);
                }
                if (dtSectorForTemp.Columns.Contains("IFBCDMACH"))
                    dtSectorForTemp.Columns.Remove("IFBCDMACH");

                //4a查询伪导频外部邻区
                JobProgressListener.ReportWorkProgress("正在分析伪导频的邻区。");
                if (sectorList.Count <= 0) sectorList.Add("NULL");
                objFilter.SectorOid = sectorList.ToArray();

                //4b获得载频的OID集合
                List<string> carrOidList = new List<string>();
                // Distinct carrier oids used as targets in the neighbor query.
                foreach (DataRow drper in dtPilotBeacon.Rows)
                {
                    DataRow dr = drper;
                    if (!carrOidList.Contains(dr["oid"].ToString())) carrOidList.Add(dr["oid"].ToString());
                }

                //4c查询外部邻区表，获得原侧载频信息
                MDataTable dtOuter = bll.QueryAdjCellsByTargetNe(vendorId, 0, null, null, null, null, null, carrOidList, timeStamp, null, true);

                //5a构造外部载频查询条件
                List<string> tgtCarrOids = new List<string>();
                // Distinct target carriers of those neighbor rows, used to read their
                // EXTCARR_IFBCDMACH values.
                foreach (DataRow drper in dtOuter.Rows)
                {
                    DataRow dr = drper;
                    if (!tgtCarrOids.Contains(dr["tgt_oid"].ToString())) tgtCarrOids.Add(dr["tgt_oid"].ToString());
                }

                //5b根据条件获得配置参数
                IList<PlatParaAttrDef> carrParaDefs = new List<PlatParaAttrDef>();
                // Only the EXTCARR_IFBCDMACH definitions are collected; each is looked up with
                // PlatParaAttrDef.GetById.
                foreach (ModCommCfgData modCommCfgData in platParaAttrDefList)
                {
                    if (modCommCfgData.ItemText == "EXTCARR_IFBCDMACH")
                        carrParaDefs.Add(PlatParaAttrDef.GetById(modCommCfgData.ItemValue));

                }

                //5c查询外部载频数据
                MDataTable dtExtCarr = ParaCheckQuery.GetExtCarrData(carrParaDefs, tgtCarrOids.ToArray(), timeStamp);

                //6a本地结果表字段约定
                foreach (DataRow drper in dtPilotBeacon.Rows)
                {
                    DataRow dr = drper;
                    // Rows with an empty oid are skipped and produce no result row.
                    if (String.IsNullOrEmpty(dr["oid"].ToString())) continue;

                    DataRow newRow = dtPB.NewRow();

                    newRow["oid"] = dr["oid"];
                    newRow["carrId"] = dr["carr_id"];
                    newRow["carrFreq"] = dr["carr_freq"];
                    newRow["cityId"] = cityId.ToString();
                    // Sector, BTS and BSC columns show the object's LcName when GetById finds it
                    // and fall back to the raw oid otherwise; each found name costs two lookups.
                    if (CSector.GetById(dr["related_sector"].ToString()) != null)
                        newRow["relatedSector"] = CSector.GetById(dr["related_sector"].ToString()).LcName;
                    else
                        newRow["relatedSector"] = dr["related_sector"].ToString();

                    if (CBts.GetById(dr["related_bts"].ToString()) != null)
                        newRow["relatedBts"] = CBts.GetById(dr["related_bts"].ToString()).LcName;
                    else
                        newRow["relatedBts"] = dr["related_bts"].ToString();

                    if (CBsc.GetById(dr["related_bsc"].ToString()) != null)
                        newRow["relatedBsc"] = CBsc.GetById(dr["related_bsc"].ToString()).LcName;
                    else
                        newRow["relatedBsc"] = dr["related_bsc"].ToString();
                    // Empty gives 1, NO or 0 gives 0, YES or 1 gives 2, compared after trimming
                    // and uppercasing. Any other text, such as MAYBE, leaves the color column
                    // null. ECCLMFLG below follows the same rule.
                    newRow["cclmflg"] = dr["CCLMFLG"];
                    if (String.IsNullOrEmpty(dr["CCLMFLG"].ToString()))
                        newRow["cclmflgColor"] = 1;
                    else if (dr["CCLMFLG"].ToString().Trim().ToUpper().Equals("NO")
                        || dr["CCLMFLG"].ToString().Trim().ToUpper().Equals("0"))
                        newRow["cclmflgColor"] = 0;
                    else if (dr["CCLMFLG"].ToString().Trim().ToUpper().Equals("YES")
                        || dr["CCLMFLG"].ToString().Trim().ToUpper().Equals("1"))
                        newRow["cclmflgColor"] = 2;

                    newRow["ecclmflg"] = dr["ECCLMFLG"];
                    if (String.IsNullOrEmpty(dr["ECCLMFLG"].ToString()))
                        newRow["ecclmflgColor"] = 1;
                    else if (dr["ECCLMFLG"].ToString().Trim().ToUpper().Equals("NO")
                        || dr["ECCLMFLG"].ToString().Trim().ToUpper().Equals("0"))
                        newRow["ecclmflgColor"] = 0;
                    else if (dr["ECCLMFLG"].ToString().Trim().ToUpper().Equals("YES") ||
                        dr["ECCLMFLG"].ToString().Trim().ToUpper().Equals("1"))
                        newRow["ecclmflgColor"] = 2;                    

                    String strPlt = "";

                    // Keeps the carrier's own raw gain. The color starts at 1 and stays 1 only
                    // when no sector row matches.
                    newRow["bPltchgain"] = dr["PLTCH_PLTCHGAIN"];
                    newRow["pltchgainColor"] = 1;

                    if (dr["related_sector"] != DBNull.Value && !String.IsNullOrEmpty(dr["related_sector"].ToString()))
                    {
                        // Finds the sector rows for this carrier's related sector by building a
                        // quoted filter string from the raw value.
                        DataRow[] drArray = dtSectorForTemp.Select("related_sector = '" + dr["related_sector"] + "'");
                        if (drArray.Length > 0)
                        {
                            foreach (DataRow drScper in drArray)
                            {
                                DataRow drS = drScper;
                                PlatParaAttrDef attr = new PlatParaAttrDef();
                                foreach (ModCommCfgData modCommCfgData in platParaAttrDefList)
                                {
                                    if (modCommCfgData.ItemText == "PLTCH_PLTCHGAIN")
                                    {
                                        attr = PlatParaAttrDef.GetById(modCommCfgData.ItemValue);
                                        break;
                                    }
                                }
                                // Adds each distinct sector gain once, with a trailing comma, to
                                // the text shown in pltchgain.
                                if (!strPlt.Contains(drS[attr.FieldName] + ","))
                                    strPlt += string.Format("{0},", drS[attr.FieldName]);

                                // Every matching sector row resets the color to 0 before its own
                                // test, so the last matching row decides the final color.
                                newRow["pltchgainColor"] = 0;
                                // Both gains are divided by 4 with integer division before they
                                // are subtracted. For example, a sector gain of 41 and a carrier
                                // gain of 28 give 10 - 7 = 3, so the color is 2 when the threshold
                                // is 4.
                                int pltValue = int.Parse(drS[attr.FieldName].ToString())/4 - int.Parse(dr["PLTCH_PLTCHGAIN"].ToString())/4;
                                if (pltValue < pltchgainThreshold)
                                    newRow["pltchgainColor"] = 2;
                            }
                        }
                        // The trailing comma is removed; when related_sector is empty, pltchgain
                        // stays null.
                        if (strPlt.EndsWith(","))
                            strPlt = strPlt.Substring(0, strPlt.Length - 1);
                        newRow["pltchgain"] = strPlt;
                    }

                    //增加查询扩展邻区的数据
                    DataRow[] drsTemp = dtOuter.Select("tgt_oid = '" + dr["oid"] + "'");
                    // With no neighbor row targeting this carrier, the text is empty and the color
                    // stays null.
                    if (drsTemp == null || drsTemp.Length <= 0)
                    {
                        newRow["ExtBscIFBCdmaCH"] = "";
                    }
                    else
                    {
                        if (dtExtCarr == null || dtExtCarr.Rows.Count <= 0)
                        {
                            newRow["ExtBscIFBCdmaCH"] = "否";
                            newRow["ExtBscIFBCdmaCHColor"] = 2;
                        }
                        else
                        {
                            // The result is 否 with color 2 when no external carrier row exists for
                            // this oid or any such row has OUTCDMACH_IFBCDMACH = 'NO'; otherwise
                            // it is 是 with color 0.
                            if (dtExtCarr.Select("oid = '" + dr["oid"] + "'").Length <= 0 || dtExtCarr.Select("oid = '" + dr["oid"] + "' and OUTCDMACH_IFBCDMACH = 'NO'").Length > 0)
                            {
                                newRow["ExtBscIFBCdmaCH"] = "否";
                                newRow["ExtBscIFBCdmaCHColor"] = 2;
                            }
                            else
                            {
                                newRow["ExtBscIFBCdmaCH"] = "是";
                                newRow["ExtBscIFBCdmaCHColor"] = 0;
                            }
                        }
                    }
                    // Adds the row's values to dtPB rather than the NewRow object itself.
                    dtPB.Rows.Add(newRow.ItemArray);
                }

                //6b构造结果集合
                CheckPilotTables cptResult = new CheckPilotTables();
                cptResult.DTCheckPilotBeacon = dtPB;

                //7分列名显示
                dtOuter.Columns["OID"].ColumnName = "载频OID";
                // The renames come after the loop because its tgt_oid lookups use the original
                // column names. A listed column that does not exist yields a null column, the
                // rename throws, and the method returns null.
                dtOuter.Columns["CARR_ID"].ColumnName = "频点ID";
                dtOuter.Columns["CARR_FREQ"].ColumnName = "频点";
                dtOuter.Columns["RELATED_SECTOR"].ColumnName = "扇区名称";
                dtOuter.Columns["RELATED_BSC"].ColumnName = "所属BSC";
                dtOuter.Columns["RELATED_BTS"].ColumnName = "基站名称";
                dtOuter.Columns["TGT_LC_NAME"].ColumnName = "邻区载频";
                dtOuter.Columns["LC_NAME"].ColumnName = "名称";
                dtOuter.Columns["TGT_CARR_ID"].ColumnName = "邻区频点ID";
                dtOuter.Columns["TGT_CARR_FREQ"].ColumnName = "邻区频点";
                dtOuter.Columns["TGT_RELATED_SECTOR"].ColumnName = "邻区扇区名称";
                dtOuter.Columns["TGT_CITY_ID"].ColumnName = "邻区所属城市";
                dtOuter.Columns["CITY_ID"].ColumnName = "城市";
                dtOuter.Columns["ADJ_NO"].ColumnName = "邻区序号";
                dtOuter.Columns["TGT_RELATED_BSC"].ColumnName = "邻区所属BSC";
                dtOuter.Columns["TGT_RELATED_BTS"].ColumnName = "邻区基站名称";
                dtOuter.Columns["IS_EXTNBR"].ColumnName = "是否外部邻区";
                // These four columns are removed only when present, so tables without them pass
                // unchanged.
                if (dtOuter.Columns.Contains("SECTOR_ID"))
                    dtOuter.Columns.Remove("SECTOR_ID");
                if (dtOuter.Columns.Contains("PN"))
                    dtOuter.Columns.Remove("PN");
                if (dtOuter.Columns.Contains("TGT_SECTOR_ID"))
                    dtOuter.Columns.Remove("TGT_SECTOR_ID");
                if (dtOuter.Columns.Contains("TGT_PN"))
                    dtOuter.Columns.Remove("TGT_PN");
                cptResult.DTAdj = dtOuter;
 
                return cptResult;
            }
            catch (Exception ex)
            {
                // Only the message and exception go to the debug log; callers receive null and
                // must handle it.
                LogHandle.Debug(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// 核查外部PN/EXTPN
        /// </summary>
        /// <returns></returns>
        public CheckExtParaTables CheckExtPara(int cityId, int vendorId, DateTime timeStamp, String[] bscOids)
        {

            
            // Reads the neighbor rows for the requested BSCs, reads configured parameters from
            // four target-side tables, and joins them per neighbor row. Each result row sets the
            // configured external value next to the value actually read for the target carrier,
            // sector or BSC.
            JobProgressListener.ReportWorkProgress("获取外部邻区数据……");
            //1a根据BSC，获得外部邻区数据
            INeiCellOptim bll = ServiceLocator.GetInstance<INeiCellOptim>(); //adj_table
            IList<Int32> cityIds = new List<Int32>();
            cityIds.Add(cityId);
            IList<string> listBsc = new List<String>();
            foreach (String oid in bscOids)
            {
                listBsc.Add(oid);
            }
            // City and BSC restrict the neighbor query. Every later list is derived from this one
            // table, so an empty result gives empty check tables.
            MDataTable mdt = bll.QueryAdjCells(vendorId, 0, cityIds, null, listBsc, null, null, null, timeStamp, null, true);
            //2a获得源侧外部BSC列表
            List<String> bscOrg = new List<string>();
            // Distinct target BSCs of the neighbor rows; their BSC parameters fill the MSCID and
            // BSCIP columns.
            foreach (DataRow drper in mdt.Rows)
            {
                DataRow dr = drper;
                if (!bscOrg.Contains(dr["tgt_related_bsc"].ToString())) bscOrg.Add(dr["tgt_related_bsc"].ToString());
            }
            //2b组合操作BSC列表
            List<String> bscOpr = new List<String>(listBsc);
            // The external-carrier query covers the requested BSCs plus every target BSC not
            // already listed.
            foreach (DataRow drper in mdt.Rows)
            {
                DataRow dr = drper;
                if (!bscOpr.Contains(dr["tgt_related_bsc"].ToString())) bscOpr.Add(dr["tgt_related_bsc"].ToString());
            }
            JobProgressListener.ReportWorkProgress("获取TGTSECTOR……");
            //3a获得源侧外部SECTOR列表
            List<String> sectorOrg = new List<String>();
            // Distinct target sectors; their rows supply PN, LAC, NID and SID.
            foreach (DataRow drper in mdt.Rows)
            {
                DataRow dr = drper;
                if (!sectorOrg.Contains(dr["tgt_related_sector"].ToString())) sectorOrg.Add(dr["tgt_related_sector"].ToString());
            }
            JobProgressListener.ReportWorkProgress("获取TGTOID……");
            //4 获得原邻区侧CARROID列表
            List<String> tgtCarrOidList = new List<String>();
            // Distinct target carriers; their rows supply the actual ifBCdmaCH value.
            foreach (DataRow drper in mdt.Rows)
            {
                DataRow dr = drper;
                if (!tgtCarrOidList.Contains(dr["tgt_oid"].ToString())) tgtCarrOidList.Add(dr["tgt_oid"].ToString());
            }
            JobProgressListener.ReportWorkProgress("获取外部载频参数……");
            //5a根据配置外部CARR参数	
            IList<ModCommCfgData> platParaAttrDef = ModCommCfgData.GetPlatParaAttrDefList(MODEXTPARA);
            //5b构造多表查询
            List<String> fatherList = new List<string>();
            // The related_* column names are passed with RelatedType.Bsc for the external-carrier
            // query only; the other three queries pass null with RelatedType.None.
            fatherList.Add("related_sector");
            fatherList.Add("related_bts");
            fatherList.Add("related_bsc");
            fatherList.Add("related_msc");
            fatherList.Add("related_omc");
            IList<PlatParaAttrDef> defList = new List<PlatParaAttrDef>();
            // Each configured item is turned into its PlatParaAttrDef by ItemValue, and the same
            // pattern is repeated for the BSC, sector and carrier lists below.
            foreach (ModCommCfgData modCommCfgData in platParaAttrDef)
            {
                ModCommCfgData itemData = modCommCfgData;
                defList.Add(PlatParaAttrDef.GetById(itemData.ItemValue));
            }

            //5c根据BSC的OID获得EXT载频表数据
            MDataTable dtExtCarr = ParaCheckQuery.GetExtCarrData(fatherList, defList, bscOpr.ToArray(), timeStamp, RelatedType.Bsc);


            
            // BSC parameters are read only for the target BSCs, not for the requested ones.
            JobProgressListener.ReportWorkProgress("获取外部载频源侧BSC参数……");
            //6a配置BSC参数
            IList<ModCommCfgData> platParaAttrDefBSC = ModCommCfgData.GetPlatParaAttrDefList(MODBSCPARA);
            //6b构造多表查询
            defList = new List<PlatParaAttrDef>();
            foreach (ModCommCfgData modCommCfgData in platParaAttrDefBSC)
            {
                ModCommCfgData itemData = modCommCfgData;
                defList.Add(PlatParaAttrDef.GetById(itemData.ItemValue));
            }

            //6c查询BSC表
            MDataTable dtBSC = ParaCheckQuery.GetExtCarrData(null, defList, bscOrg.ToArray(), timeStamp, RelatedType.None);


            
            // Sector parameters are read for the target sectors collected above.
            JobProgressListener.ReportWorkProgress("获取外部载频源侧SECTOR参数……");
            //7a配置SECTOR参数
            IList<ModCommCfgData> platParaAttrDefSEC = ModCommCfgData.GetPlatParaAttrDefList(MODSECTORPARA);
            //7b构造多表查询
            defList = new List<PlatParaAttrDef>();
            foreach (ModCommCfgData modCommCfgData in platParaAttrDefSEC)
            {
                ModCommCfgData itemData = modCommCfgData;
                defList.Add(PlatParaAttrDef.GetById(itemData.ItemValue));
            }
            //7c查询SECTOR表
            MDataTable dtSECTOR = ParaCheckQuery.GetExtCarrData(null, defList, sectorOrg.ToArray(), timeStamp, RelatedType.None);


            // Carrier parameters are read for the target carriers collected above.
            JobProgressListener.ReportWorkProgress("获取外部载频源侧CARR参数……");
            //8a配置CARR参数
            IList<ModCommCfgData> platParaAttrDefCarr = ModCommCfgData.GetPlatParaAttrDefList(MODCARRPARA);
            //8a构造多表查询
            defList = new List<PlatParaAttrDef>();
            foreach (ModCommCfgData modCommCfgData in platParaAttrDefCarr)
            {
                ModCommCfgData itemData = modCommCfgData;
                defList.Add(PlatParaAttrDef.GetById(itemData.ItemValue));
            }
            //8c查询CARR表
            MDataTable dtCarr = ParaCheckQuery.GetExtCarrData(null, defList, tgtCarrOidList.ToArray(), timeStamp, RelatedType.None);



            JobProgressListener.ReportWorkProgress("构造外部邻区参数核查表……");
            //8统一结果表
            MDataTable dt = new MDataTable("DtCheckExtPara");
            // Apart from the identification columns, columns come in pairs: the ext column holds
            // the configured external value and the column next to it holds the value read from
            // the target tables.
            dt.Columns.Add("cityId", typeof(string));
            dt.Columns.Add("oid", typeof(string));
            dt.Columns.Add("carrId", typeof(int));
            dt.Columns.Add("carrFreq", typeof(int));
            dt.Columns.Add("relatedSector", typeof(string));
            dt.Columns.Add("relatedBsc", typeof(string));
            dt.Columns.Add("tgtOid", typeof(string));
            dt.Columns.Add("tgtCarrId", typeof(int));
            dt.Columns.Add("tgtCarrFreq", typeof(int));
            dt.Columns.Add("tgtRelatedSector", typeof(string));
            dt.Columns.Add("tgtRelatedBsc", typeof(string));
            dt.Columns.Add("extPn", typeof(int));
            dt.Columns.Add("pn", typeof(int));
            dt.Columns.Add("extLac", typeof(string));
            dt.Columns.Add("lac", typeof(string));
            dt.Columns.Add("extMSCID", typeof(string));
            dt.Columns.Add("MSCID", typeof(string));
            dt.Columns.Add("extBSCIP", typeof(string));
            dt.Columns.Add("BSCIP", typeof(string));
            dt.Columns.Add("extNID", typeof(string));
            dt.Columns.Add("NID", typeof(string));
            dt.Columns.Add("extSID", typeof(string));
            dt.Columns.Add("SID", typeof(string));
            dt.Columns.Add("extIfBCdmaCH", typeof(string));
            dt.Columns.Add("ifBCdmaCH", typeof(string));


            // Captions give each pair a Chinese label, so the columns keep short names while the
            // display shows readable headings.
            dt.Columns["cityId"].Caption = "城市";
            dt.Columns["oid"].Caption = "OID";
            dt.Columns["carrId"].Caption = "载频ID";
            dt.Columns["carrFreq"].Caption = "载频频点";
            dt.Columns["relatedSector"].Caption = "关联小区";
            dt.Columns["relatedBsc"].Caption = "关联BSC";
            dt.Columns["tgtOid"].Caption = "邻区OID";
            dt.Columns["tgtCarrId"].Caption = "邻区载频ID";
            dt.Columns["tgtCarrFreq"].Caption = "邻区载频频点";
            dt.Columns["tgtRelatedSector"].Caption = "邻区名称";
            dt.Columns["tgtRelatedBsc"].Caption = "邻区所属BSC";
            dt.Columns["extPn"].Caption = "外部载频PN";
            dt.Columns["pn"].Caption = "源侧实际PN";
            dt.Columns["extLac"].Caption = "外部载频LAC";
            dt.Columns["lac"].Caption = "源侧实际LAC";
            dt.Columns["extMSCID"].Caption = "外部载频MSCID";
            dt.Columns["MSCID"].Caption = "源侧实际MSCID";
            dt.Columns["extBSCIP"].Caption = "外部载频BSCIP";
            dt.Columns["BSCIP"].Caption = "源侧实际BSCIP";
            dt.Columns["extNID"].Caption = "外部载频NID";
            dt.Columns["NID"].Caption = "源侧实际NID";
            dt.Columns["extSID"].Caption = "外部载频SID";
            dt.Columns["SID"].Caption = "源侧实际SID";
            dt.Columns["extIfBCdmaCH"].Caption = "外部载频伪导频配置";
            dt.Columns["ifBCdmaCH"].Caption = "源侧实际伪导频配置";
            //构造数据
            foreach (DataRow drper in mdt.Rows)
            {
                DataRow dr = drper;
                // Each neighbor row is built inside its own try, so one failing row does not stop
                // the rest.
                try
                {
                    DataRow drNewRow = dt.NewRow();
                    // The external-carrier row is matched by the neighbor's target carrier oid and
                    // the sector row by its target sector; the null checks below treat a null
                    // result as no match.
                    DataRow drExt = dtExtCarr.Select1("oid = '" + dr["tgt_oid"] + "'");
                    DataRow drSec = dtSECTOR.Select1("oid = '" + dr["tgt_related_sector"] + "'");
                    // This column receives the requested city's name, not its id, and the same
                    // name goes into every row.
                    drNewRow["cityId"] = City.GetById(cityId).CityName;
                    drNewRow["oid"] = dr["oid"];
                    drNewRow["carrId"] = dr["carr_id"];
                    drNewRow["carrFreq"] = dr["carr_freq"];
                    drNewRow["relatedSector"] = CSector.GetById(dr["related_sector"].ToString()) != null ? CSector.GetById(dr["related_sector"].ToString()).LcName : dr["related_sector"].ToString();
                    drNewRow["relatedBsc"] = CBsc.GetById(dr["related_bsc"].ToString()) != null ? CBsc.GetById(dr["related_bsc"].ToString()).LcName : dr["related_bsc"].ToString();
                    drNewRow["tgtOid"] = dr["tgt_oid"];
                    drNewRow["tgtCarrId"] = dr["tgt_carr_id"];
                    drNewRow["tgtCarrFreq"] = dr["tgt_carr_freq"];
                    drNewRow["tgtRelatedSector"] = CSector.GetById(dr["tgt_related_sector"].ToString()) != null ? CSector.GetById(dr["tgt_related_sector"].ToString()).LcName : dr["tgt_related_sector"].ToString();
                    drNewRow["tgtRelatedBsc"] = CBsc.GetById(dr["tgt_related_bsc"].ToString()) != null ? CBsc.GetById(dr["tgt_related_bsc"].ToString()).LcName : dr["tgt_related_bsc"].ToString();

                    // When the external or sector row is missing, the column gets DBNull.
                    drNewRow["extPn"] = drExt != null ? drExt["outcdmach_pn"] : DBNull.Value;
                    drNewRow["pn"] = drSec != null ? drSec["cell_pn"] : DBNull.Value;

                    drNewRow["extLac"] = drExt != null ? drExt["outcdmach_lac"] : DBNull.Value;
                    drNewRow["lac"] = drSec != null ? drSec["cell_lac"] : DBNull.Value;

                    drNewRow["extMSCID"] = drExt != null ? drExt["outcdmach_mscid"] : DBNull.Value;
                    // BSC and carrier values fall back to an empty string instead of DBNull, and
                    // each found value is looked up twice.
                    drNewRow["MSCID"] = dtBSC.Select1("oid = '" + dr["tgt_related_bsc"] + "'") != null ? dtBSC.Select1("oid = '" + dr["tgt_related_bsc"] + "'")["bsc_mscid"] : "";
                    drNewRow["extBSCIP"] = drExt != null ? drExt["outcdmach_bscip"] : DBNull.Value;
                    drNewRow["BSCIP"] = dtBSC.Select1("oid = '" + dr["tgt_related_bsc"] + "'") != null ? dtBSC.Select1("oid = '" + dr["tgt_related_bsc"] + "'")["bsc_bscip"] : "";

                    drNewRow["extNID"] = drExt != null ? drExt["outcdmach_nid"] : DBNull.Value;
                    drNewRow["NID"] = drSec != null ? drSec["cell_nid"] : DBNull.Value;

                    drNewRow["extSID"] = drExt != null ? drExt["outcdmach_sid"] : DBNull.Value;
                    drNewRow["SID"] = drSec != null ? drSec["cell_sid"] : DBNull.Value;

                    drNewRow["extIfBCdmaCH"] = drExt != null ? drExt["outcdmach_ifbcdmach"] : DBNull.Value;
                    drNewRow["ifBCdmaCH"] = dtCarr.Select1("oid = '" + dr["tgt_oid"] + "'") != null ? dtCarr.Select1("oid = '" + dr["tgt_oid"] + "'")["cdma1xch_ifBCdmaCH"] : "";

                    // The add is the last step, so a row that throws anywhere above is never
                    // added.
                    dt.Rows.Add(drNewRow.ItemArray);                  
                }
                catch (Exception ex)
                {
                    // The exception goes to ExceptionHandle and the loop moves on to the next
                    // neighbor row.
                    ExceptionHandle.HandleException(ex);
                }
            }

           

            //10 核查用户手工定义外部载频冗余表
            JobProgressListener.ReportWorkProgress("构造冗余外部载频核查表……");
            // Unlike the lists above, this one uses the neighbors' own related BSCs, not the
            // target BSCs.
            List<String> extOrgBsc = new List<string>();
            foreach (DataRow drper in mdt.Rows)
            {
                DataRow dr = drper;
                if (!extOrgBsc.Contains(dr["related_bsc"].ToString())) extOrgBsc.Add(dr["related_bsc"].ToString());
            }
            // The redundancy table comes straight from GetRedExtCarrData for those BSCs at the
            // same time point and is returned without changes.
            MDataTable dtRedundancy = ParaCheckQuery.GetRedExtCarrData(extOrgBsc.ToArray(), timeStamp);
            //11结果表
            CheckExtParaTables ct = new CheckExtParaTables();
            // The result pairs the joined check table with the redundancy table.
            ct.DtCheckExtPara = dt;
            ct.DtCheckRedundancyExtCarr = dtRedundancy;

            JobProgressListener.ReportWorkProgress("核查结束。");
            return ct;
        }
    }
}
