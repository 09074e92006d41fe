/*
 * Serves parameter-query requests. It exposes fixed lists of object levels, operators and query
 * types, and builds level, group and field lists for a vendor and version. It runs parameter
 * queries through ParaDataQuery, ParaInfo and the PlatPara model classes. The group-based
 * overloads branch on groupMode, where 1 is the common grouping and 2 the personalised one, and
 * resolve each parameter through ParaTables.GetPara. Most query results get their 对象名称 column
 * filled from DataTrans.GetName, are passed through TablesManager.TableFormat and are captioned as
 * DTParaQuery. The instance caches two values lazily: the job progress listener and the field
 * hashtable.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.ParaMgr;
using RNOP.UIDS.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using ELVOLIX.UIDS.CDMA.Model.BaseData;
using System.Data;
using RNOP.UIDS.DAL.Share.BaseData;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.BLL.Objects;
using RNOP.UIDS.CDMA.DAL.BaseData;
using System.Collections;

namespace RNOP.UIDS.CDMA.BLL.ParaMgr
{
    /// <summary>
    /// Marked as the service implementation of IParaQuery; Create also builds instances directly,
    /// and each instance holds its own lazily filled listener and field cache.
    /// </summary>
    [ServiceImplementation]
    public class ParaQuery : IParaQuery
    {
        #region 参数查询条件
        /// <summary>
        /// 支持的对象层级
        /// </summary>
        public BaseObject[] supportLevel = new BaseObject[]{
            new BaseObject("CELL","CELL"),
            new BaseObject("BTS","BTS"),
        };

        /// <summary>
        /// 参数查询支持的操作符
        /// </summary>
        public BaseObject[] supportOperator = new BaseObject[]{
            new BaseObject("=","="),
            new BaseObject(">",">"),
            new BaseObject(">=",">="),
            new BaseObject("<","<"),
            new BaseObject("<=","<="),
            new BaseObject("<>","<>"),
            new BaseObject("like","Like"),
            new BaseObject("[]","[ ]"),
            new BaseObject("(]","( ]"),
            new BaseObject("[ )","[ )"),
            new BaseObject("( )","( )"),
        };

        /// <summary>
        /// Each query type pairs a label with a code: CI with "1", LAC with "2", and an empty label
        /// with "0".
        /// </summary>
        public BaseObject[] supportQueryType = new BaseObject[]{
            new BaseObject("CI","1"),
            new BaseObject("LAC","2"),
            new BaseObject("","0")
        };
        #endregion

        #region IParaQuery 成员
        /// <summary>
        /// Backing field for JobProgressListener; it stays null until the first read or an explicit
        /// set.
        /// </summary>
        private IJobProgressListener _jobListener;
        /// <summary>
        /// JobListener
        /// </summary>
        public virtual IJobProgressListener JobProgressListener
        {
            get
            {
                // The locator is asked only while the field is null, so a non-null value assigned
                // earlier wins, and assigning null makes the next read resolve again.
                if(_jobListener==null)
                    _jobListener=ServiceLocator.GetInstance<IJobProgressListener>();

                return _jobListener;
            }
            set
            {
                _jobListener=value;
            }
        }

        /// <summary>
        /// Intersects the level keys for a vendor and version with the global level hashtable. A
        /// key is kept only if ParaInfo knows it, and it becomes a BaseObject built from the
        /// hashtable value and the key. Order follows the key list, and a linear scan over the
        /// stored ObjectKeys drops repeats. Example: keys CELL, BTS, CELL, X, with X absent from
        /// the hashtable, give two entries, CELL then BTS.
        /// </summary>
        public List<BaseObject> GetParaLevels(string vendor,string version)
        {
            MHashtable hashtab=ParaInfo.GetParaLevels();
            List<string> keylist=VendorTableInfo.GetParaLevels(vendor,version);

            List<BaseObject> levels=new List<BaseObject>();
            for(int i=0;i<keylist.Count;i++)
            {
                // An exception for one key is swallowed, so that key is skipped and the remaining
                // keys are still processed.
                try
                {
                    if(!hashtab.ContainsKey(keylist[i]))
                        continue;

                    bool hadExist=false;
                    for(int p=0;p<levels.Count;p++)
                    {
                        if(levels[p].ObjectKey.ToString()==keylist[i])
                        {
                            hadExist=true;
                            break;
                        }
                    }

                    if(!hadExist)
                        levels.Add(new BaseObject(hashtab[keylist[i]].ToString(),keylist[i]));
                }
                catch
                {
                }
            }

            return levels;
        }

        /// <summary>
        /// Passes the vendor, version and level straight to ParaInfo and returns its list
        /// unchanged.
        /// </summary>
        public List<BaseObject> GetParaGroups(string vendor, string version,string typeLevel)
        {
            return ParaInfo.GetParaGroups(vendor, version,typeLevel);
        }

        /// <summary>
        /// Builds a three-column table of groupID, groupName and parentID. groupMode 2 reads
        /// personalised groups from PlatParaGroup. Any other value, including 1, reads
        /// PlatParaVGroup rows. The columns are added without types, and the table is named
        /// DTParaGroup before SetupCaptions is called without an argument.
        /// </summary>
        public MDataTable GetParaGroups(int vendorID, int versionID, string levelID, int groupMode)
        {
            MDataTable table = new MDataTable();
            table.Columns.Add("groupID");
            table.Columns.Add("groupName");
            table.Columns.Add("parentID");

            if (groupMode == 2)
            {
                //个性化分组
                IList<PlatParaGroup> groups = PlatParaGroup.GetPlatParaGroupList(null, vendorID, versionID, levelID);

                foreach (PlatParaGroup item in groups)
                {
                    DataRow row = table.NewRow();
                    row["groupID"] = item.GroupId;
                    row["groupName"] = item.GroupName;
                    row["parentID"] = item.ParentId;

                    table.Rows.Add(row);
                }
            }
            else
            {
                IList<PlatParaVGroup> groups = PlatParaVGroup.GetPlatParaVGroupList(null, vendorID, versionID, levelID);

                foreach (PlatParaVGroup item in groups)
                {
                    DataRow row = table.NewRow();
                    row["groupID"] = item.VGroupId;
                    row["groupName"] = item.VGroupName;
                    row["parentID"] = item.ParentId;

                    table.Rows.Add(row);
                }
            }

            table.TableName = "DTParaGroup";
            table.SetupCaptions();
            return table;
        }

        /// <summary>
        /// Maps each parameter key of a group, taken from ParaInfo.GetParaFields(groupID), to the
        /// object stored under that key in the hashtable from ParaInfo.GetParaFields(1). Entries
        /// keep the order of the key list.
        /// </summary>
        public List<BaseObject> GetParaFields(string groupID)
        {
            List<BaseObject> fields = new List<BaseObject>();
            List<string> keylist = ParaInfo.GetParaFields(groupID);

            MHashtable hashtab = ParaInfo.GetParaFields(1);

            for (int i = 0; i < keylist.Count; i++)
            {
                // Checked on every iteration, so a null hashtable makes every key skip and the
                // method returns an empty list.
                if (hashtab == null)
                    continue;

                // The cast requires every value stored under these keys to be a BaseObject.
                BaseObject para = (BaseObject)hashtab[keylist[i]];
                fields.Add(para);
            }

            return fields;
        }

        /// <summary>
        /// 根据分组条件
        /// </summary>
        /// <param name="vendorID"></param>
        /// <param name="versionID"></param>
        /// <param name="levelID"></param>
        /// <param name="groupID"></param>
        /// <param name="groupMode">1-公共;2-个性化</param>
        /// <returns></returns>
        public List<BaseObject> GetParaFields(int vendorID, int versionID, string levelID, int groupID, int groupMode)
        {
            List<BaseObject> list = new List<BaseObject>();

            // An exception ends the walk and is only written to the console, so the caller gets
            // the entries collected so far, possibly none.
            try
            {
                // groupMode 1 selects attribute definitions by group plus vendor, version and
                // level. Any other value selects by groupID alone and passes null for the rest. In
                // both branches each ParaId is resolved through ParaTables.GetPara, definitions
                // without a matching row are skipped, and the row's lc_name and para_id build the
                // entry.
                if (groupMode == 1)
                {
                    //公共分组
                    IList<PlatParaAttrDef> defs = PlatParaAttrDef.GetPlatParaAttrDefList(groupID, vendorID, versionID, levelID);

                    foreach (PlatParaAttrDef def in defs)
                    {
                        PlatParaAttrDef item = def;
                        DataRow row = ParaTables.GetPara(item.ParaId);

                        if (row == null)
                            continue;

                        BaseObject baseObj = new BaseObject(row["lc_name"].ToString(), row["para_id"].ToString());
                        list.Add(baseObj);
                    }
                }
                else
                {
                    //个性化分组
                    IList<PlatParaAttrDef> defs = PlatParaAttrDef.GetPlatParaAttrDefList(groupID, null, null, null);

                    foreach (PlatParaAttrDef def in defs)
                    {
                        PlatParaAttrDef item = def;
                        DataRow row = ParaTables.GetPara(item.ParaId);

                        if (row == null)
                            continue;

                        BaseObject baseObj = new BaseObject(row["lc_name"].ToString(), row["para_id"].ToString());
                        list.Add(baseObj);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return list;
        }

        /// <summary>
        /// 根据分组条件，可返回中英文名称
        /// </summary>
        /// <param name="vendorID"></param>
        /// <param name="versionID"></param>
        /// <param name="levelID"></param>
        /// <param name="groupID"></param>
        /// <param name="groupMode">1-公共;2-个性化</param>
        /// <returns></returns>
        public List<BaseObjectWithEnName> GetParaFieldsWithEnName(int vendorID, int versionID, string levelID, int groupID, int groupMode)
        {
            List<BaseObjectWithEnName> list = new List<BaseObjectWithEnName>();

            try
            {
                // Uses the same selection and failure handling as the grouped GetParaFields, and
                // additionally copies the row's en_name into EnName.
                if (groupMode == 1)
                {
                    //公共分组
                    IList<PlatParaAttrDef> defs = PlatParaAttrDef.GetPlatParaAttrDefList(groupID, vendorID, versionID, levelID);

                    foreach (PlatParaAttrDef def in defs)
                    {
                        PlatParaAttrDef item = def;
                        DataRow row = ParaTables.GetPara(item.ParaId);

                        if (row == null)
                            continue;

                        BaseObjectWithEnName baseObj = new BaseObjectWithEnName(row["lc_name"].ToString(), row["para_id"].ToString());
                        baseObj.EnName = row["en_name"].ToString();
                        list.Add(baseObj);
                    }
                }
                else
                {
                    //个性化分组
                    IList<PlatParaAttrDef> defs = PlatParaAttrDef.GetPlatParaAttrDefList(groupID, null, null, null);

                    foreach (PlatParaAttrDef def in defs)
                    {
                        PlatParaAttrDef item = def;
                        DataRow row = ParaTables.GetPara(item.ParaId);

                        if (row == null)
                            continue;

                        BaseObjectWithEnName baseObj = new BaseObjectWithEnName(row["lc_name"].ToString(), row["para_id"].ToString());
                        baseObj.EnName = row["en_name"].ToString();
                        list.Add(baseObj);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return list;
        }

        /// <summary>
        /// Lazily filled cache of ParaInfo.GetParaFields(). The field is public, so outside code
        /// can replace it, and once it is non-null it is returned without reading again.
        /// </summary>
        public MHashtable hashFields=null;
        internal MHashtable GetParaFields()
        {
            if(hashFields==null)
            {
                hashFields=ParaInfo.GetParaFields();
            }

            return hashFields;
        }

        /// <summary>
        /// Passes city, group, parameter and time to ParaInfo without any object filter.
        /// </summary>
        public MDataTable GetStatDistributeTable(int cityID, string groupID, string paraID, string paraTime)
        {
            return ParaInfo.GetStatDistributeTable(cityID, groupID, paraID, paraTime);
        }
        public MDataTable GetStatDistributeTable(int cityID, int districtID, string groupID, string paraID, string paraTime)
        {
            // Wraps the single district into a one-element DistrictID array on a fresh ObjFilter,
            // so the filter-taking ParaInfo overload serves this case.
            ObjFilter condition=new ObjFilter();
            condition.DistrictID = new uint[]{(uint)districtID};
            return ParaInfo.GetStatDistributeTable(cityID, groupID, paraID, paraTime,condition);
        }
        /// <summary>
        /// Same as the district form but with a caller-built filter; ParaInfo takes the filter as
        /// its last argument.
        /// </summary>
        public MDataTable GetStatDistributeTable(int cityID,ObjFilter objFilter, string groupID, string paraID, string paraTime)
        {
            return ParaInfo.GetStatDistributeTable(cityID, groupID, paraID, paraTime,objFilter);
        }
        #endregion

        #region new interface ,IParaQuery 成员

        /// <summary>
        /// 新建一个参数查询工具类,框架生成
        /// </summary>
        /// <returns></returns>
        public static IParaQuery Create()
        {
            // Each call returns a separate instance with empty caches.
            return new ParaQuery();
        }

        /// <summary>
        /// Runs the equipment-filter query and sets 对象名称 on every row by resolving the row's oid at
        /// the filter's EquipType level. It then formats the table and captions it as DTParaQuery.
        /// The loop does not check for the columns, so the returned table must contain both 对象名称
        /// and oid. The S: and E: lines write timestamps to the console around the work.
        /// </summary>
        public MDataTable GetParaQueryResult(EquipFilter equipQueryCondition)
        {
            Console.WriteLine("S:"+DateTime.Now+"\n");
            MDataTable dt = ParaDataQuery.GetParaInfo(equipQueryCondition);

            foreach (DataRow row in dt.Rows)
            {
                row["对象名称"] = GetLcName(equipQueryCondition.EquipType.ObjectKey.ToString(), row["oid"].ToString());
            }

            MDataTable resultTable = TablesManager.TableFormat(dt);
            resultTable.SetupCaptions("DTParaQuery");
            Console.WriteLine("E:"+DateTime.Now+"\n");
            return resultTable;
        }

        /// <summary>
        /// groupMode 2 writes the vendor and version IDs into the caller's filter object and reuses
        /// the single-filter overload. Other modes query by vendor, version, level and mode, and
        /// fill 对象名称 only when the result has that column.
        /// </summary>
        public MDataTable GetParaQueryResult(int vendorID, int versionID, string levelID, int groupMode, EquipFilter equipQueryCondition)
        {
           if (groupMode == 2)
           {
               equipQueryCondition.Vendor = new BaseObject(vendorID.ToString(), vendorID);
               equipQueryCondition.Version = new BaseObject(versionID.ToString(), versionID);

               return GetParaQueryResult(equipQueryCondition);
           }

           MDataTable dt = ParaDataQuery.GetParaInfo( vendorID,  versionID,  levelID,  groupMode,  equipQueryCondition);

           if (dt.Columns.Contains("对象名称"))
           {
                foreach (DataRow row in dt.Rows)
                {
                    row["对象名称"] = GetLcName(equipQueryCondition.EquipType.ObjectKey.ToString(), row["oid"].ToString());
                }
           }

           MDataTable resultTable = TablesManager.TableFormat(dt);
           resultTable.SetupCaptions("DTParaQuery");
           Console.WriteLine("E:" + DateTime.Now + "\n");
           return resultTable;
        }

        /// <summary>
        /// Same post-processing as the equipment-filter form, using the ParaFilter's EquipType and
        /// each row's oid; 对象名称 is filled only when present.
        /// </summary>
        public MDataTable GetParaQueryResult(ParaFilter paraQueryCondition)
        {
            MDataTable dt = ParaDataQuery.GetParaInfo(paraQueryCondition);

            if (dt.Columns.Contains("对象名称"))
            {
                foreach (DataRow row in dt.Rows)
                {
                    row["对象名称"] = GetLcName(paraQueryCondition.EquipType.ObjectKey.ToString(), row["oid"].ToString());
                }
            }

            MDataTable resultTable = TablesManager.TableFormat(dt);
            resultTable.SetupCaptions("DTParaQuery");
            Console.WriteLine("E:" + DateTime.Now + "\n");
            return resultTable;
        }

        /// <summary>
        /// groupMode 2 forwards the filter unchanged to the single-argument overload, so vendorID,
        /// versionID and levelID are not passed on in that branch. Other modes use the grouped
        /// ParaDataQuery lookup.
        /// </summary>
        public MDataTable GetParaQueryResult(int vendorID, int versionID, string levelID, int groupMode, ParaFilter paraQueryCondition)
        {
            if (groupMode == 2)
            {
                return GetParaQueryResult(paraQueryCondition);
            }

            MDataTable dt = ParaDataQuery.GetParaInfo(vendorID, versionID, levelID, groupMode, paraQueryCondition);

            if (dt.Columns.Contains("对象名称"))
            {
                foreach (DataRow row in dt.Rows)
                {
                    row["对象名称"] = GetLcName(paraQueryCondition.EquipType.ObjectKey.ToString(), row["oid"].ToString());
                }
            }

            MDataTable resultTable = TablesManager.TableFormat(dt);
            resultTable.SetupCaptions("DTParaQuery");
            Console.WriteLine("E:" + DateTime.Now + "\n");
            return resultTable;

        }

        /// <summary>
        /// Resolves an object's display name from its level and oid through DataTrans. All
        /// GetParaQueryResult overloads that fill 对象名称 use it.
        /// </summary>
        private static string GetLcName(string levelID, string oid)
        {
            return DataTrans.GetName(levelID, oid);

        }

        public PlatParaAttrDef GetParaAttrdef(string paraId)
        {
            return PlatParaAttrDef.GetById(paraId);
        }

        /// <summary>
        /// Looks up the formula definition of one parameter for a specific vendor and version.
        /// </summary>
        public PlatParaFormulaDef GetParaFormulaDef(string paraId, int vendor, int version)
        {
            return PlatParaFormulaDef.GetOne(paraId, vendor, version);
        }

        /// <summary>
        /// Passes the object, parameter and analysis time straight to ParaDataQuery; the table is
        /// not formatted or captioned here.
        /// </summary>
        public MDataTable GetParaQueryResult(string oid,string paraId, AlysTime alysTime)
        {
            return ParaDataQuery.GetParaQueryResult(oid, paraId, alysTime);
        }

        /// <summary>
        /// Returns the field's array itself, so a caller writing into it changes the operators this
        /// instance reports afterwards.
        /// </summary>
        public BaseObject[] GetSupportOperator()
        {
            return supportOperator;
        }

        public MDataTable GetParaQueryResult()
        {
            return ParaDataQuery.GetParaOptiInfo();
        }

        /// <summary>
        /// Multi-object, multi-parameter form of the oid query; the table comes back without
        /// formatting or captions.
        /// </summary>
        public MDataTable GetParaQueryResult(string[] oids, string[] paraIds, AlysTime alysTime)
        {
            MDataTable dt=ParaDataQuery.GetParaQueryResult(oids, paraIds, alysTime);
            return dt;
        }

        #endregion

        /// <summary>
        /// Reading JobProgressListener here triggers its lazy resolution if nothing was set. The
        /// result is captioned DTParaQuery but not run through TableFormat.
        /// </summary>
        public MDataTable GetParaQueryResultTable(ObjFilter objFilter,string levelId, DateTime beginDate, DateTime endDate, string[] paraIds)
        {
            MDataTable table=ParaDataQuery.GetParaQueryResult(objFilter,levelId,beginDate,endDate,paraIds,JobProgressListener);
            table.SetupCaptions("DTParaQuery");
            return table;
        }

        /// <summary>
        /// Adds a province's vendors to the caller's dictionary, keyed by trimmed lc_name with
        /// vendor_id as the value. Names already present keep their existing value, so the first
        /// vendor_id seen for a name wins. A null result leaves the dictionary untouched.
        /// </summary>
        public void GetParaVendor(int provinceId, ref Dictionary<string, int> hashVendor)
        {
            MDataTable records=ParaDataQuery.GetParaVendor(provinceId.ToString());

            if(records==null)
                return;

            foreach(System.Data.DataRow Row in records.Rows)
            {
                if (!hashVendor.ContainsKey(Row["lc_name"].ToString().Trim()))
                {
                    hashVendor.Add(Row["lc_name"].ToString().Trim(), Convert.ToInt32(Row["vendor_id"]));
                }
            }
        }

        public MDataTable GetCityByVendor(string vendorId)
        {
           
            // Convert.ToInt32 throws FormatException for text that is not an integer and returns 0
            // for a null string.
            MDataTable table=ParaDataQuery.GetCityByVendor(Convert.ToInt32(vendorId));
            

            return table;
        }

        /// <summary>
        /// Appends the city IDs to the caller's builder as a comma-separated list, then removes the
        /// trailing comma only when rows were found. Example: cities 10 and 12 append "10,12," and
        /// are trimmed to "10,12". Text already in the builder is kept, and the IDs follow it
        /// directly with no separator.
        /// </summary>
        public void GetCityByVendor(int vendorId, ref StringBuilder cityIdList)
        {

            MDataTable table = ParaDataQuery.GetCityByVendor(vendorId);

            int count = table.Rows.Count;

            foreach (DataRow row in table.Rows)
            {
                cityIdList.Append(row["city_id"].ToString()+',');
            }

            if (count > 0)
                cityIdList.Remove(cityIdList.Length - 1, 1);

        }

        /// <summary>
        /// Takes the city IDs as one string, such as the list built above, and hands it to the data
        /// layer unchanged.
        /// </summary>
        public MDataTable GetCityBscByCityList(string cityIdList)
        {
            MDataTable table = ParaDataQuery.GetCityBscByCityList(cityIdList);


            return table;
        }

        /// <summary>
        /// The overload below passes a version ID in addition to vendor and service type.
        /// </summary>
        public MDataTable Get1XAndEvdoPara(string vendorId,string serviceType)
        {
            MDataTable table = ParaDataQuery.Get1XAndEvdoPara(vendorId, serviceType);

            return table;
        }


        public MDataTable Get1XAndEvdoPara(string vendorId,string versionId,string serviceType)
        {
            MDataTable table = ParaDataQuery.Get1XAndEvdoPara(vendorId,versionId, serviceType);

            return table;
        }

        /// <summary>
        /// The overload below passes a version ID in addition to vendor and service type.
        /// </summary>
        public MDataTable GetParaParentName(string vendorId,string serviceType)
        {
            MDataTable table = ParaDataQuery.GetParaParentName(vendorId, serviceType);

            return table;
        }

        public MDataTable GetParaParentName(string vendorId, string versionId, string serviceType)
        {
            MDataTable table = ParaDataQuery.GetParaParentName(vendorId,versionId, serviceType);

            return table;
        }

        /// <summary>
        /// Returns only a schema: sixteen string-typed columns and no rows, for callers to fill in.
        /// </summary>
        public MDataTable GetParaShowTable()
        {
            MDataTable dt = new MDataTable()
            {
                Columns = 		
		            {
			            {"paraId",typeof(string)},
                        {"cityName",typeof(string)},
			            {"paraName",typeof(string)},
		                {"bscRange",typeof(string)},
		                {"zss",typeof(string)},
		                {"cchu",typeof(string)},
		                {"mcchu",typeof(string)},
		                {"healthMin",typeof(string)},
		                {"healthMax",typeof(string)},
		                {"valueScope",typeof(string)},
		                {"adviceValue",typeof(string)},
		                {"defaultValue",typeof(string)},
		                {"stepValue",typeof(string)},
		                {"fort",typeof(string)},
                        {"fieldName",typeof(string)},
                        {"fj",typeof(string)},
		            }
            };

            return dt;
        }

        /// <summary>
        /// The SQL text goes unchanged to ParaDataQuery, so the caller supplies the whole
        /// statement.
        /// </summary>
        public MDataTable GetParaVerificResult(string sql)
        {
            MDataTable dt = ParaDataQuery.GetParaVerificResult(sql);
           
            return dt;
        }

    }
}
