/*
 * Builds and runs call-record queries for CFC analysis, keeps per-vendor CFC group settings in an
 * XML file, and fills result tables with counts and percentages. QueryCfc turns the analysis
 * options into a column set and a condition for ICdlQuery, and switches to a temporary OID table
 * when more than three network elements are chosen. getCfcXmlAllInfo loads user and default group
 * settings for vendors 1, 2 and 4 into one shared CfcQryCfg by calling getCfcXmlInfo once per
 * slice, and saveCfcXmlInfo writes the user part back; dictionary keys there have the form
 * vendorId_id. Callers pick a column layout with CreateRstTable, then feed rows through the
 * save*MtRst methods, which insert or update a row and then recompute allNum and the percentage
 * columns through updateGroupCfc or updateAllNum.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.Framework;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.BLL.AnalyseCfc
{
    /// <summary>
    /// Holds only static members and no fields, so every method works solely on the tables,
    /// documents and configuration objects passed to it.
    /// </summary>
    public class CfcQryFunc
    {
        /// <summary>
        /// 查询CFC接口
        /// </summary>
        /// <param name="progressListener">进度值</param>
        /// <param name="cityId">城市ID</param>
        /// <param name="alysTime">时间</param>
        /// <param name="NeOid">网元OID</param>
        /// <param name="cdlSectorType">使用bsc话单还是sector话单</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="serviceType">业务类型</param>
        /// <param name="isNet1x">知否1x网络</param>
        /// <returns></returns>
        public static MDataTable QueryCfc(Ralvitor.RNOP.Common.Jobs.IJobProgressListener progressListener, int cityId, int vendorId, int versionId, AlysTime alysTime, Boolean isGroup, string[] NeOid,
            CDLSectorType? cdlSectorType, int? carrFreq, CfcBusinessTypes[] serviceType, bool isNet1x, int[] cfcValues)
        {
            // The column set and the condition are both chosen by service type below, and every
            // filter added later goes into this one condition object before it reaches the query.
            CdlQueryColumns cdlQueryColumns;
            CdlQueryCondition cdlQueryCondition;
            // Name of the temporary OID table; it stays empty when no table was needed, and an
            // empty name after a creation attempt counts as failure.
            string strTable = string.Empty;
            // The record column that network-element OIDs are matched against; in the 1x branch it
            // stays empty when cdlSectorType is none of All, 接入 or 终止.
            string oidName = "";
            // Passed to the query as the call start time field name; the surrounding spaces are
            // part of the value.
            string startTimeFiledName = " call_start_time ";
            // Stays null on the early return and on any exception, so callers must treat a null
            // result as a failed query.
            MDataTable mDataTable = null;

            // 已创建临时表标志
            bool isCreatedTempTable = false;

            // Everything that can throw sits inside this try so that the finally block can remove
            // the temporary OID table on every exit path.
            try
            {


                // Progress text goes to the listener before each stage, so a long job shows which
                // stage it has reached.
                progressListener.ReportWorkProgress("初始化查询条件");


                // 创建查询条件和结果列
                if (isNet1x)
                {
                    // 1x analysis uses the OneX schema for both columns and condition together
                    // with the CfcQueryColumns field list; the else branch pairs EvDO with
                    // CfcQueryEvDoColumns.
                    cdlQueryColumns = new CdlQueryColumns(vendorId, versionId, ServiceTypes.OneX);
                    cdlQueryCondition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.OneX);
                    // Sets the base field list for the chosen service type; vendor-specific fields
                    // are appended after it.
                    cdlQueryColumns.AddCommonFields(CdlRecord.CfcQueryColumns);
                }
                else
                {
                    cdlQueryColumns = new CdlQueryColumns(vendorId, versionId, ServiceTypes.EvDO);
                    cdlQueryCondition = new CdlQueryCondition(vendorId, versionId, ServiceTypes.EvDO);
                    cdlQueryColumns.AddCommonFields(CdlRecord.CfcQueryEvDoColumns);
                }

                //厂家4增加两个字段
                if (vendorId == 4)
                {
                    // Only for vendorId 4 are the two CFC qualifier fields added as vendor fields;
                    // other vendors query the common fields alone.
                    string[] cfc = new string[] { "cfc_1_qualifier", "cfc_2_qualifier" };
                    cdlQueryColumns.AddVendorFieldNames(cfc);
                }

                // 网元条件和入库出库条件;
                if (isNet1x)
                {
                    //init_bsc_oid, init_sector_oid, last_bsc_oid, last_sector_oid,
                    if (cdlSectorType == CDLSectorType.All || cdlSectorType == CDLSectorType.接入)
                    {
                        // isGroup picks the BSC-level OID column over the sector-level one; for
                        // All and 接入 both come from the initial side of the call.
                        if (isGroup)
                        {
                            oidName = "init_bsc_oid";
                        }
                        else
                        {
                            oidName = "init_sector_oid";
                        }
                        // -1 means no carrier frequency filter; any other value restricts the
                        // initial carrier frequency column.
                        if (carrFreq != -1)
                        {
                            cdlQueryCondition.Add("init_carr_freq", carrFreq);
                        }
                    }
                    else if (cdlSectorType == CDLSectorType.终止)
                    {
                        // For 终止 the last BSC or last sector column is matched, and the frequency
                        // filter moves to the last carrier frequency to stay on the same side of
                        // the call.
                        if (isGroup)
                        {
                            oidName = "last_bsc_oid";
                        }
                        else
                        {
                            oidName = "last_sector_oid";
                        }
                        if (carrFreq != -1)
                        {
                            cdlQueryCondition.Add("last_carr_freq", carrFreq);
                        }
                    }



                }
                else
                {
                    //init_bsc_oid, init_sector_oid, last_bsc_oid, last_sector_oid,
                    //到达BSC和初始化BSC
                    {
                        // EvDO queries always match the initial BSC or sector, whatever
                        // cdlSectorType holds, and filter the initial carrier frequency unless
                        // carrFreq is -1.
                        if (isGroup)
                        {
                            oidName = "init_bsc_oid";
                        }
                        else
                        {
                            oidName = "init_sector_oid";
                        }
                        if (carrFreq != -1)
                        {
                            cdlQueryCondition.Add("init_carr_freq", carrFreq);
                        }

                    }
                }

                //网元查询
                if (NeOid.Length > 3)//当选择网元多于3个时，采用创建临时表
                {
                    // With four or more elements the OIDs are written to a temporary table that
                    // the query joins on, instead of an IN list; setting the flag here makes the
                    // finally block delete that table.
                    isCreatedTempTable = true;

                    // Reports the table stage before the save call, which may take a while for
                    // many OIDs.
                    progressListener.ReportWorkProgress("初始化临时表");

                    // SaveMiddleTempTable returns the new table's name, and the check below treats
                    // an empty name as failure.
                    strTable = AdoNetHelper.Instance.SaveMiddleTempTable(NeOid, "CfcQryOid");
                }
                else
                {
                    isCreatedTempTable = false;
                    // One to three OIDs go straight into the condition as an IN set on oidName, so
                    // no table has to be created or removed.
                    cdlQueryCondition.AddInSetExpression(oidName, NeOid);
                }

                // 已创建临时表，但是没有创建成功
                if (isCreatedTempTable)
                {
                    // A failed temp table ends the call with a null result after logging; since
                    // the flag is already set, the finally block still runs its delete step.
                    if (strTable == string.Empty)
                    {
                        LogHandle.Error("初始化临时表失败");
                        return mDataTable;
                    }
                }

                // 增加话单类型
                if (serviceType.Length == 1)
                {
                    // A single 全部 entry stands for every service type, so no filter is added; any
                    // other single entry becomes an equality test on its integer value.
                    if (serviceType[0] != CfcBusinessTypes.全部)
                        cdlQueryCondition.Add("service_type", (int)serviceType[0]);
                }
                else
                {
                    // Two or more service types are matched as an IN set; the array is passed on
                    // as given.
                    cdlQueryCondition.AddInSetExpression("service_type", serviceType);
                }

                // 增加CFC
                if (cfcValues.Length > 0)
                {
                    // An empty cfcValues array means every CFC code is kept; otherwise only the
                    // listed codes are.
                    cdlQueryCondition.AddInSetExpression("cfc", cfcValues);
                }

                // 增加时间
                cdlQueryCondition.AddAlysTime(alysTime);
                // 执行查询
                progressListener.ReportWorkProgress("执行话单查询");


                // The query object comes from the service locator and gets the same listener, so
                // progress inside the query reports to the caller's job.
                ICdlQuery cdlQuery = ServiceLocator.GetInstance<ICdlQuery>();
                cdlQuery.JobProgressListener = progressListener;
                if (!isCreatedTempTable)
                {
                    // Without a temp table the OID filter already sits in the condition; with one,
                    // the table name and oidName are passed so the query can match records against
                    // the table.
                    mDataTable = cdlQuery.Query(cityId, startTimeFiledName, cdlQueryColumns, cdlQueryCondition);
                }
                else
                {
                    mDataTable = cdlQuery.Query(cityId, startTimeFiledName, cdlQueryColumns, cdlQueryCondition, strTable, oidName);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the caller sees a null table rather
                // than an error.
                LogHandle.Error(ex.Message, ex);
            }
            finally
            {

                // 已经创建临时表
                if (isCreatedTempTable)
                {
                    // The finally block runs after success, after the early return and after an
                    // exception, so once the flag is set the delete step is attempted on every
                    // path.
                    progressListener.ReportWorkProgress("删除临时表");
                    // 删除临时表
                    AdoNetHelper.Instance.DeleteMiddleTempTable(strTable);
                }
            }

            return mDataTable;
        }

        /// <summary>
        /// 用于保存CFC查询的配置信息
        /// </summary>
        /// <param name="xmlpath"></param>
        /// <param name="systype"></param>
        /// <param name="vendorId"></param>
        /// <param name="isCfcGroup"></param>
        /// <param name="cfcQryCfg"></param>
        public static void saveCfcXmlInfo(string xmlpath, int systype, int vendorId, bool isCfcGroup, CfcQryCfg cfcQryCfg)
        {
            // Writes the user part of the CFC settings for one vendor and one system type back
            // into the XML file: either each group's cfc_id list or the select_cfc list, chosen by
            // isCfcGroup. Only UserSettings is written; DefaultSettings is left as it is.
            Dictionary<string, string> dicGroupId = new Dictionary<string, string>();
            Dictionary<string, List<int>> dicCfcId = new Dictionary<string, List<int>>();
            string groupIdXpathExpression = "";
            string groupXpathExpression = "";
            string settingsXpathExpression = "";
            string elementName = "";
            string groupId = "";
            string groupName = "";
            string cfcIds = "";

            XmlDocument doc = new XmlDocument();

            // A missing file means nothing is written and no error is raised.
            if (!File.Exists(xmlpath))
            {
                return;
            }
            doc.Load(xmlpath);

            settingsXpathExpression = "UserSettings";
            // vendorId picks the vendor element under the system node; only vendorIds 1, 2 and 4
            // have an element name.
            if (vendorId == 1)
            {
                elementName = "HW";
            }
            else if (vendorId == 2)
            {
                elementName = "TORTAVIA";
            }
            else if (vendorId == 4)
            {
                elementName = "ATL";
            }
            // systype 0 selects the OneX node; every other value selects EvDo.
            if (systype == 0)
            {
                groupName = "OneX";
            }
            else
            {
                groupName = "EvDo";
            }

            // The // steps match descendants at any depth, so every group or cfc element below the
            // vendor node is reached, not only direct children.
            groupXpathExpression = "Settings//" + settingsXpathExpression + "//" + groupName + "//" + elementName + "//group";
            groupIdXpathExpression = "Settings//" + settingsXpathExpression + "//" + groupName + "//" + elementName + "//cfc";

            if (isCfcGroup)
            {
                //修改分组对应的CFC值
                // 数据部分
                dicGroupId = cfcQryCfg.CfcUserGroupId;
                XmlNodeList groupList = doc.SelectNodes(groupXpathExpression);
                foreach (XmlNode thisNode in groupList)
                {
                    // groupId is reset for each node, so a node without group_id is skipped
                    // instead of reusing the previous node's id.
                    groupId = "";
                    if (thisNode.Attributes["group_id"] != null)
                    {
                        groupId = Convert.ToString(thisNode.Attributes["group_id"].Value);
                    }
                    if (groupId.Length > 0)
                    {
                        // Keys join vendorId and the group id with an underscore, e.g. vendorId 1
                        // and group_id 3 give 1_3; groups missing from the dictionary keep their
                        // present cfc_id.
                        if (dicGroupId.ContainsKey(vendorId.ToString() + "_" + groupId))
                        {
                            // Replaces the value of an existing cfc_id attribute; the attribute
                            // has to be on the node already, as it is not created here.
                            thisNode.Attributes["cfc_id"].Value = dicGroupId[vendorId.ToString() + "_" + groupId];
                        }
                    }
                }
            }
            else
            {
                //修改选择值对应的CFC值
                dicCfcId = cfcQryCfg.CfcUserSelectCfcId;
                XmlNodeList cfcIdList = doc.SelectNodes(groupIdXpathExpression);
                List<int> cfcArry = new List<int>();
                // Without an entry for this vendor cfcIds stays empty, and every select_cfc
                // attribute below is set to an empty string.
                if (dicCfcId.ContainsKey(vendorId.ToString()))
                {
                    cfcArry = dicCfcId[vendorId.ToString()];
                    foreach (int item in cfcArry)
                    {
                        // Builds a list with a trailing comma, e.g. the ids 3 and 5 give 3,5, and
                        // the next step trims it to 3,5.
                        cfcIds = cfcIds + item.ToString() + ",";
                    }
                    if (cfcIds.Length > 0)
                    {
                        if (cfcIds.Substring(cfcIds.Length - 1, 1) == ",")
                        {
                            cfcIds = cfcIds.Substring(0, cfcIds.Length - 1);
                        }
                    }
                }
                foreach (XmlNode thisNode in cfcIdList)
                {
                    // Every matched cfc node receives the same list, so all of them end up
                    // identical for this vendor and system type.
                    thisNode.Attributes["select_cfc"].Value = cfcIds;
                }
            }
            // Writes the whole document back to the same path, replacing the file's contents.
            doc.Save(xmlpath);
        }

        /// <summary>
        /// 获取某一类型的配置文件数据
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="settype"></param>
        /// <param name="systype"></param>
        /// <param name="vendorId"></param>
        /// <param name="cfcQryCfg"></param>
        private static void getCfcXmlInfo(XmlDocument doc, int settype, int systype, int vendorId, CfcQryCfg cfcQryCfg)
        {
            // Reads one slice of the settings (user or default, one system type, one vendor) and
            // merges it into cfcQryCfg. Each dictionary starts as the one cfcQryCfg already holds
            // when it is not null, so successive calls for different vendors add to the same
            // dictionaries instead of replacing them.
            Dictionary<string, string> groupId = new Dictionary<string, string>();
            Dictionary<string, string> cfcId = new Dictionary<string, string>();
            Dictionary<string, string> groupName = new Dictionary<string, string>();
            Dictionary<string, string> groupDefine = new Dictionary<string, string>();
            Dictionary<string, string> groupFilter = new Dictionary<string, string>();
            string groupIdXpathExpression = "";
            Dictionary<string, List<int>> cfcSelIdDic = new Dictionary<string, List<int>>();
            string groupXpathExpression = "";
            string settingsXpathExpression = "";
            string selectCfcIds = "";
            string elementName = "";
            string groupName2 = "";

            string groupId2 = "";
            string groupName1 = "";
            string cfcId1 = "";
            string cfcNames = "";
            string[] cfcIdArr = new string[] { };
            string groupDef = "";

            // settype 0 reads UserSettings into the CfcUser dictionaries; any other value reads
            // DefaultSettings into the default ones.
            if (settype == 0)
            {
                settingsXpathExpression = "UserSettings";

                if (cfcQryCfg.CfcUserGroupFilter != null)
                {
                    groupFilter = cfcQryCfg.CfcUserGroupFilter;
                }
                if (cfcQryCfg.CfcUserGroupId != null)
                {
                    groupId = cfcQryCfg.CfcUserGroupId;
                }
                if (cfcQryCfg.CfcUserCfcId != null)
                {
                    cfcId = cfcQryCfg.CfcUserCfcId;
                }
                if (cfcQryCfg.CfcUserSelectCfcId != null)
                {
                    cfcSelIdDic = cfcQryCfg.CfcUserSelectCfcId;
                }

            }
            else
            {
                settingsXpathExpression = "DefaultSettings";

                if (cfcQryCfg.CfcGroupFilter != null)
                {
                    groupFilter = cfcQryCfg.CfcGroupFilter;
                }
                if (cfcQryCfg.CfcGroupId != null)
                {
                    groupId = cfcQryCfg.CfcGroupId;
                }
                if (cfcQryCfg.CfcCfcId != null)
                {
                    cfcId = cfcQryCfg.CfcCfcId;
                }
                if (cfcQryCfg.CfcDefaultSelectCfcId != null)
                {
                    cfcSelIdDic = cfcQryCfg.CfcDefaultSelectCfcId;
                }
            }
            // Group names and definitions have no user/default split, so for a given key whichever
            // slice is read first keeps its value.
            if (cfcQryCfg.CfcGroupName != null)
            {
                groupName = cfcQryCfg.CfcGroupName;
            }
            if (cfcQryCfg.CfcGroupDefine != null)
            {
                groupDefine = cfcQryCfg.CfcGroupDefine;
            }
            if (vendorId == 1)
            {
                elementName = "HW";
            }
            else if (vendorId == 2)
            {
                elementName = "TORTAVIA";
            }
            else if (vendorId == 4)
            {
                elementName = "ATL";
            }
            if (systype == 0)
            {
                groupName2 = "OneX";
            }
            else
            {
                groupName2 = "EvDo";
            }

            // Same path shape as in saveCfcXmlInfo, but the settings node varies with settype.
            groupXpathExpression = "Settings//" + settingsXpathExpression + "//" + groupName2 + "//" + elementName + "//group";
            groupIdXpathExpression = "Settings//" + settingsXpathExpression + "//" + groupName2 + "//" + elementName + "//cfc";

            // 数据部分
            XmlNodeList groupList = doc.SelectNodes(groupXpathExpression);
            foreach (XmlNode thisNode in groupList)
            {
                // groupId2 and groupDef are reset for each node; groupName1, cfcId1 and cfcNames
                // are not, but they are used only when groupId2 was set by a node carrying all
                // three attributes.
                groupId2 = "";
                groupDef = "";
                // A group is taken only when group_id, group_name and cfc_id are all present;
                // cfcNames holds the same ids quoted by getCfcInSql.
                if (thisNode.Attributes["group_id"] != null && thisNode.Attributes["group_name"] != null && thisNode.Attributes["cfc_id"] != null)
                {
                    groupId2 = Convert.ToString(thisNode.Attributes["group_id"].Value);
                    groupName1 = Convert.ToString(thisNode.Attributes["group_name"].Value);
                    cfcId1 = Convert.ToString(thisNode.Attributes["cfc_id"].Value);
                    cfcNames = getCfcInSql(cfcId1);
                }
                if (thisNode.Attributes["group_define"] != null)
                {
                    groupDef = Convert.ToString(thisNode.Attributes["group_define"].Value);
                }

                // For vendorId 1, group_id 3 and cfc_id 10,12 this adds group id 1_3 = 10,12, name
                // 1_3 = the group name, filter 1_3 = '10','12', and in the CFC map 1_10 = 3 and
                // 1_12 = 3.
                if (groupId2.Length > 0 && cfcId1.Length > 0)
                {

                    // Existing keys are never overwritten, so the first slice or node that
                    // supplies a key keeps it.
                    if (!groupId.ContainsKey(vendorId.ToString() + "_" + groupId2))
                    {
                        groupId.Add(vendorId.ToString() + "_" + groupId2, cfcId1);
                    }
                    if (!groupName.ContainsKey(vendorId.ToString() + "_" + groupId2))
                    {
                        groupName.Add(vendorId.ToString() + "_" + groupId2, groupName1);
                    }
                    if (!groupFilter.ContainsKey(vendorId.ToString() + "_" + groupId2))
                    {
                        groupFilter.Add(vendorId.ToString() + "_" + groupId2, cfcNames);
                    }
                    if (cfcId1.Length > 0)
                    {
                        // cfcId maps vendor and CFC code back to a group id; a code listed in two
                        // groups stays with the group met first.
                        cfcIdArr = cfcId1.Split(',');

                        for (int i = 0; i < cfcIdArr.Length; i++)
                        {
                            if (!cfcId.ContainsKey(vendorId.ToString() + "_" + cfcIdArr[i]))
                            {
                                cfcId.Add(vendorId.ToString() + "_" + cfcIdArr[i], groupId2);
                            }
                        }
                    }

                }

                // group_define is read apart from the other three attributes and, like them,
                // stored only when its key is not present yet.
                if (groupDef.Length > 0)
                {
                    if (!groupDefine.ContainsKey(vendorId.ToString() + "_" + groupId2))
                    {
                        groupDefine.Add(vendorId.ToString() + "_" + groupId2, groupDef);
                    }
                }
            }

            XmlNodeList cfcSelIdList = doc.SelectNodes(groupIdXpathExpression);
            List<int> cfcArry = new List<int>();
            // The select_cfc values of all matched cfc nodes are joined into one list in document
            // order.
            foreach (XmlNode thisNode in cfcSelIdList)
            {
                if (thisNode.Attributes["select_cfc"] != null)
                {
                    selectCfcIds = Convert.ToString(thisNode.Attributes["select_cfc"].Value);
                    if (selectCfcIds.Length > 0)
                    {
                        cfcIdArr = selectCfcIds.Split(',');

                        for (int i = 0; i < cfcIdArr.Length; i++)
                        {
                            // Each piece must parse as an Int32; Convert.ToInt32 throws on an
                            // empty piece, such as one left by a trailing comma, and the exception
                            // reaches the caller.
                            cfcArry.Add(Convert.ToInt32(cfcIdArr[i]));
                        }
                    }
                }

            }
            // The list is stored only when this vendor has no entry yet, so a selection already
            // present for the vendor is kept.
            if (!cfcSelIdDic.ContainsKey(vendorId.ToString()))
            {
                cfcSelIdDic.Add(vendorId.ToString(), cfcArry);
            }

            // 赋值
            if (settype == 0)
            {
                // The merged dictionaries are assigned back; when cfcQryCfg already held them
                // these are the same objects, filled in place.
                cfcQryCfg.CfcUserGroupFilter = groupFilter;
                cfcQryCfg.CfcUserGroupId = groupId;
                cfcQryCfg.CfcUserCfcId = cfcId;
                cfcQryCfg.CfcUserSelectCfcId = cfcSelIdDic;
            }
            else
            {
                cfcQryCfg.CfcGroupFilter = groupFilter;
                cfcQryCfg.CfcGroupId = groupId;
                cfcQryCfg.CfcCfcId = cfcId;
                cfcQryCfg.CfcDefaultSelectCfcId = cfcSelIdDic;
            }
            cfcQryCfg.CfcGroupName = groupName;
            cfcQryCfg.CfcGroupDefine = groupDefine;
        }

        /// <summary>
        /// 从XML文件获取用户和默认的相关CFC设置信息
        /// </summary>
        /// <param name="path"></param>
        /// <param name="systype"></param>
        /// <param name="cfcQryCfg"></param>
        public static void getCfcXmlAllInfo(string path, int systype, CfcQryCfg cfcQryCfg)
        {
            // Rebuilds the user and default settings of one system type for vendors 1, 2 and 4
            // from the file.
            XmlDocument doc = new XmlDocument();

            // A missing file returns before anything is cleared, so cfcQryCfg keeps whatever it
            // held.
            if (!File.Exists(path))
            {
                return;
            }


            doc.Load(path);

            // Gives the user and default dictionaries empty instances first; CfcGroupName and
            // CfcGroupDefine are not reset here, and since entries are only added when absent,
            // their earlier values stay.
            clearCfcQryCfg(cfcQryCfg);

            // User settings are read before defaults, so group names and definitions from
            // UserSettings win for the same key; each call adds one vendor's entries.
            getCfcXmlInfo(doc, 0, systype, 1, cfcQryCfg);
            getCfcXmlInfo(doc, 0, systype, 2, cfcQryCfg);
            getCfcXmlInfo(doc, 0, systype, 4, cfcQryCfg);

            getCfcXmlInfo(doc, 1, systype, 1, cfcQryCfg);
            getCfcXmlInfo(doc, 1, systype, 2, cfcQryCfg);
            getCfcXmlInfo(doc, 1, systype, 4, cfcQryCfg);
 
        }

        /// <summary>
        /// 初始化所有统计配置信息
        /// </summary>
        /// <param name="cfcQryCfg"></param>
        public static void clearCfcQryCfg(CfcQryCfg cfcQryCfg)
        {
            // Gives all eight user and default dictionaries new empty instances; any other
            // reference still held to an old dictionary keeps its contents.
            cfcQryCfg.CfcUserGroupFilter = new Dictionary<string, string>();
            cfcQryCfg.CfcUserGroupId = new Dictionary<string, string>();
            cfcQryCfg.CfcUserCfcId = new Dictionary<string, string>();
            cfcQryCfg.CfcUserSelectCfcId = new Dictionary<string, List<int>>();

            cfcQryCfg.CfcGroupFilter = new Dictionary<string, string>();
            cfcQryCfg.CfcGroupId = new Dictionary<string, string>();
            cfcQryCfg.CfcCfcId = new Dictionary<string, string>();
            cfcQryCfg.CfcDefaultSelectCfcId = new Dictionary<string, List<int>>();

          
        }

        /// <summary>
        /// 读取XML配置文件信息，并保存在配置信息中
        /// isClear，true是初始化，保存配置文件信息至配置文件对象中。false是将配置文件中信息加入至对象
        /// </summary>
        public static void getCfcXmlAllInfo(string path, int systype, CfcQryCfg cfcQryCfg, bool isClear)
        {
            // Same reading order as the other overload, with a caller-chosen reset instead of
            // clearCfcQryCfg.
            XmlDocument doc = new XmlDocument();

            if (!File.Exists(path))
            {
                return;
            }
            doc.Load(path);

            // isClear resets only the user dictionaries and CfcGroupName; the default dictionaries
            // and CfcGroupDefine keep their entries, and those existing keys are not refreshed
            // from the file because entries are only added when absent.
            if (isClear)
            {
                cfcQryCfg.CfcUserGroupFilter = new Dictionary<string, string>();

                cfcQryCfg.CfcUserGroupId = new Dictionary<string, string>();
                cfcQryCfg.CfcUserCfcId = new Dictionary<string, string>();
                cfcQryCfg.CfcGroupName = new Dictionary<string, string>();
                cfcQryCfg.CfcUserSelectCfcId = new Dictionary<string, List<int>>();
            }

            getCfcXmlInfo(doc, 0, systype, 1, cfcQryCfg);
            getCfcXmlInfo(doc, 0, systype, 2, cfcQryCfg);
            getCfcXmlInfo(doc, 0, systype, 4, cfcQryCfg);

            getCfcXmlInfo(doc, 1, systype, 1, cfcQryCfg);
            getCfcXmlInfo(doc, 1, systype, 2, cfcQryCfg);
            getCfcXmlInfo(doc, 1, systype, 4, cfcQryCfg);
        }

        /// <summary>
        /// Quotes each comma-separated id for a filter list, doubling any single quote inside it;
        /// e.g. 10,12 becomes '10','12'. String.Split always returns at least one piece, so an
        /// empty input yields a pair of quote characters.
        /// </summary>
        private static string getCfcInSql(string cfcIds)
        {
            string returnValue = "";
            string[] cfcIdArr = cfcIds.Split(',');
            if (cfcIdArr.Length > 0)
            {
                returnValue = "";
                for (int i = 0; i < cfcIdArr.Length; i++)
                {
                    returnValue = returnValue + "'" + cfcIdArr[i].Replace("'", "''") + "',";
                }
                // Drops the comma left after the last quoted piece.
                if (returnValue.Substring(returnValue.Length - 1, 1) == ",")
                {
                    returnValue = returnValue.Substring(0, returnValue.Length - 1);
                }
            }
            return returnValue;
        }

        private static void addColumn(MDataTable dt, string columnName, Type columnType, string columnCaption)
        {
            // The column name is what filters and row indexers use; the caption is the display
            // text.
            DataColumn col = new DataColumn(columnName, columnType);
            col.Caption = columnCaption;
            dt.Columns.Add(col);
        }

        /// <summary>
        /// 创建结果表
        /// </summary>        
        /// <returns></returns>
        public static MDataTable CreateRstTableOld(int rstTableType)
        {
            // Builds the same layouts as CreateRstTable types 0 to 5, without the qualifier
            // variants; any other type returns a table with no columns.
            MDataTable rstTable = new MDataTable();
            //添加列                        
            if (rstTableType == 0)
            {
                addColumn(rstTable, "groupId", typeof(string), "分组编号");
                addColumn(rstTable, "groupName", typeof(string), "分组名称");
                addColumn(rstTable, "groupNum", typeof(Int32), "次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "groupPercent", typeof(string), "比率(%)");

                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 1)
            {
                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 2)
            {
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "groupId", typeof(string), "分组编号");
                addColumn(rstTable, "groupName", typeof(string), "分组名称");
                addColumn(rstTable, "groupNum", typeof(Int32), "次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "groupPercent", typeof(string), "比率(%)");

                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 3)
            {
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 4)
            {
                addColumn(rstTable, "time", typeof(DateTime), "时间");
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "groupId", typeof(string), "分组编号");
                addColumn(rstTable, "groupName", typeof(string), "分组名称");
                addColumn(rstTable, "groupNum", typeof(Int32), "次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "groupPercent", typeof(string), "比率(%)");

                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 5)
            {
                addColumn(rstTable, "time", typeof(DateTime), "时间");
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            return rstTable;
        }

        /// <summary>
        /// 创建结果表
        /// </summary>        
        /// <returns></returns>
        public static MDataTable CreateRstTable(int rstTableType)
        {
            // rstTableType picks the layout: 0 group with CFC, 1 CFC only, 2 element with group
            // and CFC, 3 element with CFC, 4 and 5 the same as 2 and 3 with a leading time column.
            // Adding 20 gives the same layout followed by qualifier columns. Any other type
            // returns a table with no columns.
            MDataTable rstTable = new MDataTable();
            //添加列                        
            if (rstTableType == 0)
            {
                addColumn(rstTable, "groupId", typeof(string), "分组编号");
                addColumn(rstTable, "groupName", typeof(string), "分组名称");
                // Count columns are Int32, while the percentage columns hold text produced by the
                // update methods.
                addColumn(rstTable, "groupNum", typeof(Int32), "次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "groupPercent", typeof(string), "比率(%)");

                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 20)
            {
                addColumn(rstTable, "groupId", typeof(string), "分组编号");
                addColumn(rstTable, "groupName", typeof(string), "分组名称");
                addColumn(rstTable, "groupNum", typeof(Int32), "次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "groupPercent", typeof(string), "比率(%)");

                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");

                // Type 20 has no qualifierMean column, unlike types 21 to 25, so writing
                // qualifierMean to a table of this layout throws.
                addColumn(rstTable, "qualifier", typeof(string), "详细CFC");
                // qualifierNum is a string column, unlike cfcNum and groupNum.
                addColumn(rstTable, "qualifierNum", typeof(string), "详细原因次数");
                addColumn(rstTable, "qualifierPercent", typeof(string), "详细原因比率(%)");
 
            }
            else if (rstTableType == 1)
            {
                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 21)
            {
                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
                addColumn(rstTable, "qualifier", typeof(string), "详细CFC");
                addColumn(rstTable, "qualifierMean", typeof(string), "详细原因");
                addColumn(rstTable, "qualifierNum", typeof(string), "详细原因次数");
                addColumn(rstTable, "qualifierPercent", typeof(string), "详细原因比率(%)");
            }
            else if (rstTableType == 2)
            {
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "groupId", typeof(string), "分组编号");
                addColumn(rstTable, "groupName", typeof(string), "分组名称");
                addColumn(rstTable, "groupNum", typeof(Int32), "次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "groupPercent", typeof(string), "比率(%)");

                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 22)
            {
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "groupId", typeof(string), "分组编号");
                addColumn(rstTable, "groupName", typeof(string), "分组名称");
                addColumn(rstTable, "groupNum", typeof(Int32), "次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "groupPercent", typeof(string), "比率(%)");

                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");

                addColumn(rstTable, "qualifier", typeof(string), "详细CFC");
                addColumn(rstTable, "qualifierMean", typeof(string), "详细原因");
                addColumn(rstTable, "qualifierNum", typeof(string), "详细原因次数");
                addColumn(rstTable, "qualifierPercent", typeof(string), "详细原因比率(%)");
            }
            else if (rstTableType == 3)
            {
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 23)
            {
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");

                addColumn(rstTable, "qualifier", typeof(string), "详细CFC");
                addColumn(rstTable, "qualifierMean", typeof(string), "详细原因");
                addColumn(rstTable, "qualifierNum", typeof(string), "详细原因次数");
                addColumn(rstTable, "qualifierPercent", typeof(string), "详细原因比率(%)");
            }
            else if (rstTableType == 4)
            {
                // time is a DateTime column; the save methods convert their time text with
                // Convert.ToDateTime before storing it.
                addColumn(rstTable, "time", typeof(DateTime), "时间");
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "groupId", typeof(string), "分组编号");
                addColumn(rstTable, "groupName", typeof(string), "分组名称");
                addColumn(rstTable, "groupNum", typeof(Int32), "次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "groupPercent", typeof(string), "比率(%)");

                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 24)
            {
                addColumn(rstTable, "time", typeof(DateTime), "时间");
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "groupId", typeof(string), "分组编号");
                addColumn(rstTable, "groupName", typeof(string), "分组名称");
                addColumn(rstTable, "groupNum", typeof(Int32), "次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "groupPercent", typeof(string), "比率(%)");

                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");

                addColumn(rstTable, "qualifier", typeof(string), "详细CFC");
                addColumn(rstTable, "qualifierMean", typeof(string), "详细原因");
                addColumn(rstTable, "qualifierNum", typeof(string), "详细原因次数");
                addColumn(rstTable, "qualifierPercent", typeof(string), "详细原因比率(%)");
            }
            else if (rstTableType == 5)
            {
                addColumn(rstTable, "time", typeof(DateTime), "时间");
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");
            }
            else if (rstTableType == 25)
            {
                addColumn(rstTable, "time", typeof(DateTime), "时间");
                addColumn(rstTable, "neId", typeof(string), "设备编号");
                addColumn(rstTable, "neName", typeof(string), "设备名称");
                addColumn(rstTable, "cfc", typeof(string), "CFC");
                addColumn(rstTable, "cfcMean", typeof(string), "原因");
                addColumn(rstTable, "cfcNum", typeof(Int32), "原因次数");
                addColumn(rstTable, "allNum", typeof(Int32), "总次数");
                addColumn(rstTable, "cfcPercent", typeof(string), "原因比率(%)");

                addColumn(rstTable, "qualifier", typeof(string), "详细CFC");
                addColumn(rstTable, "qualifierMean", typeof(string), "详细原因");
                addColumn(rstTable, "qualifierNum", typeof(string), "详细原因次数");
                addColumn(rstTable, "qualifierPercent", typeof(string), "详细原因比率(%)");
            }
            return rstTable;
        }

        /// <summary>
        /// 由Id标识更新分组数据
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="filter"></param>
        /// <param name="groupNum"></param>
        /// <param name="allNum"></param>
        private static void updateGroupCfc(MDataTable mDataTable, string filter, int groupNum, int allNum)
        {
            // Overwrites groupNum and allNum on every row matching filter, then recomputes both
            // percentages from the row's own values: groupPercent = groupNum / allNum × 100 and
            // cfcPercent = cfcNum / groupNum × 100. E.g. groupNum 3, allNum 8 and cfcNum 1 give
            // 37.5 and 33.33.
            double rate = 0;
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    rows[i]["groupNum"] = groupNum;
                    rows[i]["allNum"] = allNum;
                    //分组百分比,重算
                    if (Convert.ToDouble(rows[i]["allNum"]) > 0)
                    {
                        // Computed only for a positive total; otherwise the rate is 0, so a zero
                        // total never reaches the division.
                        rate = (Convert.ToDouble(rows[i]["groupNum"].ToString()) / Convert.ToDouble(rows[i]["allNum"])) * 100.0;
                    }
                    else
                    {
                        rate = 0;
                    }
                    // The 0.## format keeps at most two decimals and drops trailing zeros, so 25.0
                    // is stored as 25 and 33.333 as 33.33, using the current culture's decimal
                    // separator.
                    rows[i]["groupPercent"] = rate.ToString("0.##");
                    //分组对应CFC百分比
                    if (Convert.ToDouble(rows[i]["groupNum"]) > 0)
                    {
                        rate = (Convert.ToDouble(rows[i]["cfcNum"].ToString()) / Convert.ToDouble(rows[i]["groupNum"])) * 100.0;
                    }
                    else
                    {
                        rate = 0;
                    }
                    rows[i]["cfcPercent"] = rate.ToString("0.##");
                }
            }
        }

        // 分组和CFC ID都存在更新
        private static void updateGroupCfc(MDataTable mDataTable, string filter, string groupFilter, string cfcFilter, int groupNum, int allNum)
        {

            // Refreshes in two passes with different scopes: rows matching filter get the new
            // allNum and a groupPercent from their own groupNum, then rows matching groupFilter
            // get the new groupNum and both percentages. The allNum pass comes first so the group
            // pass divides by the new total. An empty filter selects every row.
            double rate = 0;
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    rows[i]["allNum"] = allNum;
                    //分组百分比,重算
                    if (Convert.ToDouble(rows[i]["allNum"]) > 0)
                    {
                        rate = (Convert.ToDouble(rows[i]["groupNum"].ToString()) / Convert.ToDouble(rows[i]["allNum"])) * 100.0;
                    }
                    else
                    {
                        rate = 0;
                    }
                    rows[i]["groupPercent"] = rate.ToString("0.##");
                }
            }
            // groupNum is written to every CFC row of the group, so they all show the same group
            // count; e.g. CFC rows with 2 and 6 under groupNum 8 and allNum 20 get groupPercent 40
            // and cfcPercent 25 and 75.
            DataRow[] groupRows = mDataTable.Select(groupFilter);
            if (groupRows.Length > 0)
            {
                for (int i = 0; i < groupRows.Length; i++)
                {
                    groupRows[i]["groupNum"] = groupNum;

                    //分组百分比,重算
                    if (Convert.ToDouble(groupRows[i]["allNum"]) > 0)
                    {
                        rate = (Convert.ToDouble(groupRows[i]["groupNum"].ToString()) / Convert.ToDouble(groupRows[i]["allNum"])) * 100.0;
                    }
                    else
                    {
                        rate = 0;
                    }
                    groupRows[i]["groupPercent"] = rate.ToString("0.##");
                    //分组对应CFC百分比
                    if (Convert.ToDouble(groupRows[i]["groupNum"]) > 0)
                    {
                        rate = (Convert.ToDouble(groupRows[i]["cfcNum"].ToString()) / Convert.ToDouble(groupRows[i]["groupNum"])) * 100.0;
                    }
                    else
                    {
                        rate = 0;
                    }
                    groupRows[i]["cfcPercent"] = rate.ToString("0.##");
                }
            }

        }
        /// <summary>
        /// 刷新总数
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="isGroup"></param>
        /// <param name="filter"></param>
        /// <param name="allNum"></param>
        private static void updateAllNum(MDataTable mDataTable, bool isGroup, string filter, int allNum)
        {
            // Sets allNum on every row matching filter, or on all rows for an empty filter, and
            // recomputes one percentage: groupPercent from groupNum when isGroup is true,
            // cfcPercent from cfcNum otherwise. E.g. cfcNum 5 with allNum 20 gives 25.
            double rate = 0;
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)
            {
                if (isGroup)//根据groupid显示
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["allNum"] = allNum;
                        //分组百分比,重算
                        if (Convert.ToDouble(rows[i]["allNum"]) > 0)
                        {
                            rate = (Convert.ToDouble(rows[i]["groupNum"].ToString()) / Convert.ToDouble(rows[i]["allNum"])) * 100.0;
                        }
                        else
                        {
                            rate = 0;
                        }
                        rows[i]["groupPercent"] = rate.ToString("0.##");
                    }
                }
                else
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["allNum"] = allNum;
                        //原因百分比，重算
                        if (Convert.ToDouble(rows[i]["allNum"]) > 0)
                        {
                            rate = (Convert.ToDouble(rows[i]["cfcNum"].ToString()) / Convert.ToDouble(rows[i]["allNum"])) * 100.0;
                        }
                        else
                        {
                            rate = 0;
                        }
                        rows[i]["cfcPercent"] = rate.ToString("0.##");
                    }
                }
            }
        }

        /// <summary>
        /// 按时间，网元和分组统计的结果
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="neId"></param>
        /// <param name="neName"></param>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="groupNum"></param>
        /// <param name="allNum"></param>
        /// <param name="time"></param>
        public static void saveTimeGroupMtRst(MDataTable mDataTable, string neId, string neName, string groupId, string groupName, int groupNum, int allNum, string time, string cfc, int cfcNum, string cfcMean)
        {
            // Upsert keyed on element, group, time and CFC for layouts that carry all four. An
            // existing row has cfcNum replaced, not added to, and only when cfcNum is positive; a
            // new row gets every value except allNum and the percentages, which the refresh fills.
            string groupFilter, cfcFilter, filter;

            //先查找groupId,time是否存在
            groupFilter = "neId ='" + neId + "' and time='" + time + "' ";
            cfcFilter = "neId ='" + neId + "' and groupId='" + groupId + "' and time='" + time + "' ";
            // Each value is placed between single quotes in a DataTable filter; the same time text
            // is stored through Convert.ToDateTime and matched against the DateTime column here,
            // so it must read as a date in both places.
            filter = "neId ='" + neId + "' and groupId='" + groupId + "' and time='" + time + "' and cfc='" + cfc + "' ";

            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)//存在修改cfcNum
            {
                // A zero or negative cfcNum leaves an existing row as it is, so a call for a code
                // with no occurrences keeps the earlier count.
                if (cfcNum > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["cfcNum"] = cfcNum;
                    }
                }
            }
            else//添加数据
            {
                DataRow newRow = mDataTable.NewRow();
                newRow["neId"] = neId;
                newRow["neName"] = neName;
                newRow["groupId"] = groupId;
                newRow["groupName"] = groupName;
                newRow["groupNum"] = groupNum;
                // Convert.ToDateTime throws on text it cannot parse, before the row is added.
                newRow["time"] = Convert.ToDateTime(time);
                newRow["cfc"] = cfc;
                newRow["cfcNum"] = cfcNum;
                newRow["cfcMean"] = cfcMean;
                mDataTable.Rows.Add(newRow);
            }

            // Sets allNum and groupPercent for all rows of the element at this time, then groupNum
            // and both percentages for the rows of this group there.
            updateGroupCfc(mDataTable, groupFilter, cfcFilter, filter, groupNum, allNum);
        }

        /// <summary>
        /// 按时间，网元和分组统计的结果,只添加和修改groupNum
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="neId"></param>
        /// <param name="neName"></param>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="groupNum"></param>
        /// <param name="allNum"></param>
        /// <param name="time"></param>
        public static void saveTimeGroupMtRst(MDataTable mDataTable, string neId, string neName, string groupId, string groupName, int groupNum, int allNum, string time)
        {
            // Group-only upsert keyed on element, group and time; no CFC columns are written.
            // Values replace earlier ones rather than adding to them, and an existing row is left
            // untouched when groupNum is zero or less. The percentage is computed here directly:
            // e.g. groupNum 5 with allNum 20 gives 25.
            double rate = 0;

            string filter = "neId ='" + neId + "' and groupId='" + groupId + "' and time='" + time + "' ";

            //先查找groupId,time是否存在

            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)//存在则不再添加，修改groupNum
            {
                if (groupNum > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["groupNum"] = groupNum;
                        rows[i]["allNum"] = allNum;
                        //分组比例
                        if (Convert.ToDouble(allNum) > 0)
                        {
                            rate = (Convert.ToDouble(groupNum) / Convert.ToDouble(allNum)) * 100.0;
                        }
                        else
                        {
                            rate = 0;
                        }
                        rows[i]["groupPercent"] = rate.ToString("0.##");
                    }
                }
            }
            else//添加数据
            {
                // A new row is added even when groupNum is zero; groupPercent is 0 when allNum is
                // not positive.
                DataRow newRow = mDataTable.NewRow();
                newRow["neId"] = neId;
                newRow["neName"] = neName;
                newRow["groupId"] = groupId;
                newRow["groupName"] = groupName;
                newRow["groupNum"] = groupNum;
                newRow["allNum"] = allNum;
                newRow["time"] = Convert.ToDateTime(time);
                if (Convert.ToDouble(allNum) > 0)
                {
                    rate = (Convert.ToDouble(groupNum) / Convert.ToDouble(allNum)) * 100.0;
                }
                else
                {
                    rate = 0;
                }
                newRow["groupPercent"] = rate.ToString("0.##");
                mDataTable.Rows.Add(newRow);
            }

        }

        /// <summary>
        /// 按时间和网元统计の结果
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="neId"></param>
        /// <param name="neName"></param>
        /// <param name="cfc"></param>
        /// <param name="cfcMean"></param>
        /// <param name="cfcNum"></param>
        /// <param name="allNum"></param>
        /// <param name="time"></param>
        public static void saveTimeMtRst(MDataTable mDataTable, string neId, string neName, string cfc, string cfcMean, int cfcNum, int allNum, string time)
        {
            // CFC upsert keyed on element, CFC and time. An existing row has cfcNum, allNum and
            // cfcPercent replaced when cfcNum is positive; otherwise a full row is added.
            // Afterwards every CFC row of the element at that time gets the new allNum and a
            // recomputed cfcPercent, so all shares refer to the latest total.
            double rate = 0;
            //先查找neId,cfc,time是否存在
            string filter = "neId ='" + neId + "' and cfc='" + cfc + "' and time='" + time + "' ";
            string allNumFilter = "neId ='" + neId + "' and time='" + time + "' ";
            // allNumFilter drops the CFC term, so the refresh after the upsert reaches all codes
            // of this element and time.
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)//存在修改cfcNum
            {
                if (cfcNum > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["cfcNum"] = cfcNum;
                        rows[i]["allNum"] = allNum;
                        if (Convert.ToDouble(allNum) > 0)
                        {
                            rate = (Convert.ToDouble(cfcNum) / Convert.ToDouble(allNum)) * 100.0;
                        }
                        else
                        {
                            rate = 0;
                        }
                        rows[i]["cfcPercent"] = rate.ToString("0.##");
                    }
                }
            }
            else//添加数据
            {
                DataRow newRow = mDataTable.NewRow();
                newRow["neId"] = neId;
                newRow["neName"] = neName;
                newRow["cfc"] = cfc;
                newRow["cfcMean"] = cfcMean;
                newRow["cfcNum"] = cfcNum;
                newRow["allNum"] = allNum;
                newRow["time"] = Convert.ToDateTime(time);
                if (Convert.ToDouble(allNum) > 0)
                {
                    rate = (Convert.ToDouble(cfcNum) / Convert.ToDouble(allNum)) * 100.0;
                }
                else
                {
                    rate = 0;
                }
                newRow["cfcPercent"] = rate.ToString("0.##");
                mDataTable.Rows.Add(newRow);
            }

            //刷新allNum
            updateAllNum(mDataTable, false, allNumFilter, allNum);
        }

        /// <summary>
        /// 按网元和分组统计的结果
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="neId"></param>
        /// <param name="neName"></param>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="groupNum"></param>
        /// <param name="allNum"></param>
        /// <param name="cfc"></param>
        /// <param name="cfcNum"></param>
        /// <param name="cfcMean"></param>
        public static void saveNeGroupMtRst(MDataTable mDataTable, string neId, string neName, string groupId, string groupName, int groupNum, int allNum, string cfc, int cfcNum, string cfcMean)
        {
            // Accumulating variant without a time column: an existing element/group/CFC row has
            // cfcNum added to its count, e.g. 4 plus 1 gives 5, whereas the time-based variant
            // replaces it. groupNum and allNum are not summed; the refresh sets them from the
            // arguments.
            string groupFilter = "neId ='" + neId + "' ";
            string cfcFilter, filter;

            //先查找groupId
            cfcFilter = "neId ='" + neId + "' and groupId='" + groupId + "' ";
            filter = "neId ='" + neId + "' and groupId='" + groupId + "' and cfc='" + cfc + "' ";
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)//存在则加1
            {
                // Zero or negative counts leave the existing row unchanged.
                if (cfcNum > 0)//需要加1
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["cfcNum"] = (Convert.ToInt32(rows[i]["cfcNum"]) + cfcNum);//+1
                    }
                }
            }
            else//新纪录添加数据
            {
                // A new row starts with the passed groupNum and cfcNum; allNum and both
                // percentages come from the refresh below.
                DataRow newRow = mDataTable.NewRow();
                newRow["neId"] = neId;
                newRow["neName"] = neName;
                newRow["groupId"] = groupId;
                newRow["groupName"] = groupName;
                newRow["groupNum"] = groupNum;
                newRow["cfc"] = cfc;
                newRow["cfcNum"] = cfcNum;
                newRow["cfcMean"] = cfcMean;
                mDataTable.Rows.Add(newRow);
            }

            //刷新比例
            updateGroupCfc(mDataTable, groupFilter, cfcFilter, filter, groupNum, allNum);
        }

        /// <summary>
        /// 按网元和分组统计的结果,只增加和修改groupNum
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="neId"></param>
        /// <param name="neName"></param>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="groupNum"></param>
        /// <param name="allNum"></param>
        public static void saveNeGroupMtRst(MDataTable mDataTable, string neId, string neName, string groupId, string groupName, int groupNum, int allNum)
        {
          
            //先查找groupId
           
            string filter = "neId ='" + neId + "' and groupId='" + groupId + "'";
        
            // Group-only accumulator per element: groupNum is added to an existing element/group
            // row or starts a new one. Then every row of the element gets allNum and groupPercent
            // from updateAllNum, e.g. a summed groupNum of 6 with allNum 24 gives 25.
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)//存在则加1
            {
                if (groupNum > 0)//需要加1
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["groupNum"] = (Convert.ToInt32(rows[i]["groupNum"]) + groupNum);//+1
                    }
                }
            }
            else//新纪录添加数据
            {
                DataRow newRow = mDataTable.NewRow();
                newRow["neId"] = neId;
                newRow["neName"] = neName;
                newRow["groupId"] = groupId;
                newRow["groupName"] = groupName;
                newRow["groupNum"] = groupNum;

                mDataTable.Rows.Add(newRow);
            }

            //修改allNum
            filter = "neId ='" + neId + "' ";
            //刷新比例
            updateAllNum(mDataTable, true, filter, allNum);
        }

        /// <summary>
        /// 按网元统计的结果
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="neId"></param>
        /// <param name="neName"></param>
        /// <param name="cfc"></param>
        /// <param name="cfcMean"></param>
        /// <param name="cfcNum"></param>
        /// <param name="allNum"></param>
        public static void saveNeMtRst(MDataTable mDataTable, string neId, string neName, string cfc, string cfcMean, int cfcNum, int allNum)
        {
            //先查找neId,cfc是否存在
            string filter = "neId ='" + neId + "' and cfc='" + cfc + "'";
            
            // Per-element CFC accumulator: cfcNum is added to the element/CFC row or starts a new
            // one, then every row of the element gets allNum and cfcPercent = cfcNum / allNum ×
            // 100.
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)//存在则加1
            {
                if (cfcNum > 0)//需要加1
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["cfcNum"] = (Convert.ToInt32(rows[i]["cfcNum"]) + cfcNum);//+1
                    }
                }
            }
            else//新纪录添加数据
            {
                DataRow newRow = mDataTable.NewRow();
                newRow["neId"] = neId;
                newRow["neName"] = neName;
                newRow["cfc"] = cfc;
                newRow["cfcMean"] = cfcMean;
                newRow["cfcNum"] = cfcNum;

                mDataTable.Rows.Add(newRow);
            }

            //修改allNum
            filter = "neId ='" + neId + "'";
            //刷新比例
            updateAllNum(mDataTable, false, filter, allNum);
        }

        /// <summary>
        ///  按分组统计的结果
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="groupNum"></param>
        /// <param name="allNum"></param>
        public static void saveGroupMtRst(MDataTable mDataTable, string groupId, string groupName, int groupNum, int allNum)
        {
            //先查找groupId是否存在         
            string filter = " groupId='" + groupId + "'";       
            // Whole-table group accumulator with no element column: groupNum is summed per
            // groupId, and the empty filter passed to updateAllNum then applies allNum and
            // groupPercent to every row of the table.
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)//存在则加1
            {
                if (groupNum > 0)//需要加1
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["groupNum"] = (Convert.ToInt32(rows[i]["groupNum"]) + groupNum);//+1
                    }
                }
            }
            else//新纪录添加数据
            {
                DataRow newRow = mDataTable.NewRow();
                newRow["groupId"] = groupId;
                newRow["groupName"] = groupName;
                newRow["groupNum"] = groupNum;

                mDataTable.Rows.Add(newRow);
            }

            //修改allNum
            filter = "";
            //刷新比例
            updateAllNum(mDataTable, true, filter, allNum);
        }
        /// <summary>
        /// 按分组统计的结果
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="groupId"></param>
        /// <param name="groupName"></param>
        /// <param name="groupNum"></param>
        /// <param name="allNum"></param>
        /// <param name="cfc"></param>
        /// <param name="cfcNum"></param>
        /// <param name="cfcMean"></param>
        public static void saveGroupMtRst(MDataTable mDataTable, string groupId, string groupName, int groupNum, int allNum, string cfc, int cfcNum, string cfcMean)
        {
            //先查找groupId是否存在
            string filter, groupFilter, cfcFilter;
            // The empty groupFilter makes the refresh set allNum on every row of the table, while
            // cfcFilter limits the groupNum update to this group's rows.
            groupFilter = "";
            cfcFilter = " groupId='" + groupId + "' ";
            filter = " groupId='" + groupId + "' and cfc='" + cfc + "'";
            // An existing group/CFC row has cfcNum added; a new row takes groupNum, cfc and cfcNum
            // from the arguments.
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)//存在则加1
            {
                if (cfcNum > 0)//需要加1
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["cfcNum"] = (Convert.ToInt32(rows[i]["cfcNum"]) + cfcNum);//+1
                    }
                }
            }
            else//新纪录添加数据
            {
                DataRow newRow = mDataTable.NewRow();
                newRow["groupId"] = groupId;
                newRow["groupName"] = groupName;
                newRow["groupNum"] = groupNum;
                newRow["cfc"] = cfc;
                newRow["cfcNum"] = cfcNum;
                newRow["cfcMean"] = cfcMean;
                mDataTable.Rows.Add(newRow);
            }

            //刷新比例
            updateGroupCfc(mDataTable, groupFilter, cfcFilter, filter, groupNum, allNum);
        }

        /// <summary>
        /// 统计获取的结果保存至额MDataTable中 
        /// </summary>
        /// <param name="mDataTable"></param>
        /// <param name="cfc"></param>
        /// <param name="cfcMean"></param>
        /// <param name="cfcNum"></param>
        /// <param name="allNum"></param>
        public static void saveMtRst(MDataTable mDataTable, string cfc, string cfcMean, int cfcNum, int allNum)
        {
            //先查找cfc是否存在
            string filter = " cfc='" + cfc + "'";
            
            // Single-level CFC accumulator: cfcNum is summed per CFC code, then every row gets the
            // new allNum and its cfcPercent. E.g. a row with cfcNum 3 and a call with cfcNum 2 and
            // allNum 10 leave cfcNum 5 and cfcPercent 50.
            DataRow[] rows = mDataTable.Select(filter);
            if (rows.Length > 0)//存在则加1
            {
                if (cfcNum > 0)//需要加1
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i]["cfcNum"] = (Convert.ToInt32(rows[i]["cfcNum"]) + cfcNum);//+1
                    }
                }
            }
            else//新纪录添加数据
            {
                DataRow newRow = mDataTable.NewRow();
                newRow["cfc"] = cfc;
                newRow["cfcMean"] = cfcMean;
                newRow["cfcNum"] = cfcNum;
                mDataTable.Rows.Add(newRow);
            }

            //修改allnum
            filter = "";
            //刷新比例
            updateAllNum(mDataTable, false, filter, allNum);
        }

        /// <summary>
        /// 根据标识获取OID，只是为了格式化显示ID值
        /// </summary>
        /// <param name="cfcKey"></param>
        /// <returns></returns>
        public static List<string> getCfcInfo(string cfcKey)
        {
            // Splits a vendorId_id key from the settings dictionaries at its first underscore:
            // 4_17 gives the list 4, 17 and 4_17_x gives 4, 17_x. A key without an underscore or
            // starting with one returns an empty list, and 1_ gives 1 and an empty string.
            List<string> cfcList = new List<string>();
            int idx = cfcKey.IndexOf("_");
            if (idx > 0)
            {
                if (cfcKey.Length > idx)
                {
                    string vendorId = cfcKey.Substring(0, idx);
                    string cfcId = cfcKey.Substring(idx + 1, cfcKey.Length - idx - 1);
                    cfcList.Add(vendorId);
                    cfcList.Add(cfcId);
                }
            }
            return cfcList;
        }

        /// <summary>
        /// 获取当前查询的记录条数
        /// </summary>
        /// <param name="dataView"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static int getCurTimeMtNum(DataView dataView, string filter)
        {
            int curTimeMtNum = 0;

            // A null view counts as 0 rows.
            if (dataView != null)
            {
                // The filter is cleared and then set; it stays on the view after the call, so the
                // caller's view keeps showing only the counted rows.
                dataView.RowFilter = "";
                dataView.RowFilter = filter;

                curTimeMtNum = dataView.Count;
            }
            return curTimeMtNum;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="title"></param>
        /// <param name="filter"></param>
        /// <param name="defaultName"></param>
        /// <returns></returns>
        public static string ShowSaveFileDialog(string title, string filter, string defaultName)
        {
            // Returns the chosen path when the user confirms and an empty string otherwise; an
            // exception while creating or showing the dialog also gives an empty string, so
            // callers test for empty instead of catching.
            try
            {
                System.Windows.Forms.SaveFileDialog savaFileDialog = new System.Windows.Forms.SaveFileDialog();

                savaFileDialog.Title = title;
                savaFileDialog.FileName = defaultName;
                savaFileDialog.Filter = filter;

                // ShowDialog blocks until the modal dialog closes, so the path is known before
                // this method returns.
                if (savaFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    return savaFileDialog.FileName;
                else
                    return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
