/*
 * Checks neighbour (adjacency) relations for sectors or carriers and returns them as an MDataTable
 * with distance, NID/SID and importance columns. A static factory picks the sector-level or
 * carrier-level subclass, and each subclass supplies the vendor-specific SQL through the two
 * abstract methods. QueryAdjRelation runs that SQL over a filtered set of network elements and
 * swaps rows that carry the forward-missing flag. It then fills NID/SID and distance for each row,
 * and marks rows found in Mod_Para_Imp_Adj as important. A cross-vendor path either reuses
 * QueryAdjRelation for one sector or builds a union over every vendor's adjacency table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Diagnostics;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;


namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// Base for the sector-level and carrier-level checks; AdjLevel, VendorID, ServiceType and
    /// JobProgressListener come from NeiOptimizeBaseHelper and steer the SQL and column layout.
    /// </summary>
    public abstract class NeiRelationCheck : NeiOptimizeBaseHelper
    {
        
        /// <summary>
        /// Must return SQL whose column names all exist in the table from
        /// CreateAdjRelationResultTable, because QueryAdjRelation copies reader columns into it by
        /// name.
        /// </summary>
        protected abstract string BuildTheCheckOfAdjRelationSql(NeJoinOrIn neJoinOrIn,int? cityId, string timeStampString,int? carrFreq, NeiOptimizeCarrType carrType);

        /// <summary>
        /// Result must not already contain a "distance" column, since
        /// QueryAdjRelationWithCrossVendor adds one and DataColumnCollection.Add rejects duplicate
        /// names.
        /// </summary>
        protected abstract MDataTable CheckAdjRelationWithCrossVendor(string cellOid,int? carrFreq, string timeStampString);



        /// <summary>
        /// 根据分析级创建相应的邻区关系检查实例
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="serviceType"></param>
        /// <param name="p_adjLevel"></param>
        /// <returns></returns>
        public static NeiRelationCheck CreateInstance(int vendorId, int serviceType, AdjLevelType p_adjLevel)
        {
            NeiRelationCheck _result = null;
            // Sector and Carr map to their subclasses; any other level is replaced by the vendor's
            // default level and resolved again through the same switch.
            switch (p_adjLevel)
            {
                case AdjLevelType.Sector:
                    _result = new NeiRelationCheckOnSector(vendorId, serviceType);
                    break;
                case AdjLevelType.Carr:
                    _result = new NeiRelationCheckOnCarr(vendorId, serviceType);
                    break;
                default:return CreateInstance(vendorId, serviceType, GetDefaultAdjLevel(vendorId));
            }
            return _result;           
        }

        /// <summary>
        /// 创立一个邻区关系检查实例
        /// </summary>
        /// <param name="vendorId">厂商Id</param>
        /// <param name="p_adjLevel">根据分析级别不同，创立扇区/载频的邻区检查</param>
        /// <returns></returns>
        public static NeiRelationCheck CreateInstance(int vendorId,AdjLevelType p_adjLevel)
        {
            // Service type defaults to 0 in this overload.
            return CreateInstance(vendorId, 0, p_adjLevel);            
        }

        public static NeiRelationCheck CreateInstance(int vendorId)
        {
            // Both the service type and the analysis level fall back to defaults: 0 and the
            // vendor's default level.
            return CreateInstance(vendorId, 0, GetDefaultAdjLevel(vendorId));
        }

        public static NeiRelationCheck CreateInstance(int vendorId, int serviceType)
        {
            return CreateInstance(vendorId, serviceType, GetDefaultAdjLevel(vendorId));
        }

        
        
        


        /// <summary>
        /// Chooses the carrier layout when this instance works at carrier level, so a row shape
        /// always matches AdjLevel.
        /// </summary>
        protected MDataTable CreateAdjRelationResultTable()
        {
            return CreateAdjRelationResultTable(AdjLevel == AdjLevelType.Carr);
        }

        /// <summary>
        /// Carrier layout adds oid, carrFreq, tgtOid and tgtCarrFreq to the sector columns; every
        /// other column, and the source-then-target order, is shared by both layouts.
        /// </summary>
        private MDataTable CreateAdjRelationResultTable(bool isCarr)
        {
            MDataTable _table = new MDataTable();
            _table.TableName = "NeiCheckResult";
            if(isCarr)
            {
                _table.Columns.Add("oid", typeof(string));
            }
            _table.Columns.Add("lcName", typeof(string));
            _table.Columns.Add("sid", typeof(string));
            _table.Columns.Add("nid", typeof(string));
            _table.Columns.Add("relatedSector", typeof(string));
            _table.Columns.Add("relatedBts", typeof(string));
            _table.Columns.Add("relatedBsc", typeof(string));
            _table.Columns.Add("sectorNo", typeof(string));
            _table.Columns.Add("adjNo", typeof(string));
            _table.Columns.Add("vendorId", typeof(string));
            if (isCarr)
            {
                _table.Columns.Add("carrFreq", typeof(int));
            }
            _table.Columns.Add("pn", typeof(int));
            _table.Columns.Add("flag", typeof(string));
            if (isCarr)
            {
                _table.Columns.Add("tgtOid", typeof(string));


            }
            _table.Columns.Add("tgtLcName", typeof(string));
            _table.Columns.Add("tgtsid", typeof(string));
            _table.Columns.Add("tgtnid", typeof(string));
            _table.Columns.Add("tgtRelatedSector", typeof(string));
            _table.Columns.Add("tgtRelatedBts", typeof(string));
            _table.Columns.Add("tgtRelatedBsc", typeof(string));
            _table.Columns.Add("tgtSectorNo", typeof(string));
            _table.Columns.Add("tgtVendorId", typeof(string));
            if (isCarr)
            {
                _table.Columns.Add("tgtCarrFreq", typeof(int));
            }
            _table.Columns.Add("tgtPn", typeof(int));
            _table.Columns.Add("distance", typeof(string));
            _table.Columns.Add("is_extnbr", typeof(string));
            _table.Columns.Add("is_imp_adj", typeof(string));
            // Captions are set after all columns exist, so any column added later (as in the
            // cross-vendor path) needs SetupCaptions called again.
            _table.SetupCaptions();
            return _table;
        }
        /// <summary>
        /// Checks every carrier frequency (carrFreq null) for the given carrier type.
        /// </summary>
        public MDataTable QueryAdjRelation(ObjFilter objFilter, NeiOptimizeCarrType carrType, DateTime timeStamp)
        {
            return QueryAdjRelation(objFilter, timeStamp, carrType,null);
        }

        /// <summary>
        /// Restricts to one frequency when carrFreq has a value, with carrier type All.
        /// </summary>
        public MDataTable QueryAdjRelation(ObjFilter objFilter, DateTime timeStamp, int? carrFreq)
        {
            return QueryAdjRelation(objFilter, timeStamp, NeiOptimizeCarrType.All, carrFreq);
        }
        /// <summary>
        /// Full pipeline: run the subclass SQL, copy rows, normalise direction, fill NID/SID and
        /// distance, then mark important neighbours; on pause/abort or exception the rows gathered
        /// so far are returned.
        /// </summary>
        public MDataTable QueryAdjRelation(ObjFilter objFilter,DateTime timeStamp, NeiOptimizeCarrType carrType,int? carrFreq)
        {
            MDataTable _result = CreateAdjRelationResultTable();
            
            // Prepare resolves the filter into either a temp-table join or an IN expression plus a
            // city id; Cleanup in the finally block must follow once it has been prepared.
            NeJoinOrIn _neJoinOrIn = new NeJoinOrIn(objFilter);
            _neJoinOrIn.JobProgressListener = this.JobProgressListener;
            _neJoinOrIn.Prepare();
            int? _cityId =_neJoinOrIn.CityId;
            // The timestamp is turned into a database date expression that is pasted into the SQL
            // text, not passed as a parameter.
            string timeStampString = AdoNetHelper.Instance.GetDateExpression(timeStamp);
            try 
            {
                string _sql = BuildTheCheckOfAdjRelationSql(_neJoinOrIn,_cityId, timeStampString, carrFreq,carrType);
                JobProgressListener.ReportWorkProgress("正在查询邻区关系数据...");
                
                System.Data.Common.DbDataReader _reader = AdoNetHelper.Instance.GetDataReader(_sql);
                int _allrows = 0
                ;
                // Column names are read from the reader once, so each row is copied only by the
                // columns the query actually returned.
                List<string> _cols = GetColumnsFromDbDataReader(_reader);
                JobProgressListener.ReportWorkProgress("正在读取结果数据...");
                while (_reader.Read())
                {
                    _allrows ++ ;
                    // The count is raised before the pause/abort check, so a row read at the
                    // moment of abort is counted but not added.
                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        break;
                    }
                    DataRow _row = _result.NewRow();
                    
                    foreach (string _col in _cols)
                    {
                        // Throws if the query returns a column name missing from the result table,
                        // which ends the loop through the catch block.
                        _row[_col] = _reader[_col];
                    }


                    // Rows carrying this flag are stored from the other side, so every
                    // source/target column pair is swapped before further processing.
                    if (_row["flag"].ToString() == "正向缺失")
                    {
                        //通过邻区交换机制产生反向关系。
                        ExchangeAll(_row);
                    }
                    // Every row starts as not important; the Mod_Para_Imp_Adj pass below can only
                    // turn this to the "yes" value.
                    _row["is_imp_adj"] = "否";
                    
                    _result.Rows.Add(_row);
                    // Row is added before NID/SID and distance are filled, so those values are
                    // written into a row already in the table.
                    FillNIDSIDValue(_row, "relatedBts", "tgtRelatedBts"); 
                    
                    //计算站距
                    float tgtDistance = GetSectorDistance(_row["relatedSector"].ToString(),
                    _row["tgtRelatedSector"].ToString());

                    // A negative distance leaves the column empty; otherwise it is rounded to two
                    // decimals, for example 1.234 becomes "1.23".
                    if (tgtDistance >=0)
                    {
                        _row["distance"] = tgtDistance.ToString("0.00");
                    }
                            
                    if (_allrows % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress("已经读取邻区关系结果数据 " + _allrows);
                    }
                }
                
                _reader.Close();
                // Abort during reading skips the importance pass entirely, leaving all rows at the
                // default value.
                if (JobProgressListener.CheckPauseAndAbort())
                {
                    return _result;
                }
                if (_result.Rows.Count > 0)
                {
                    // Carrier level matches on carrier oids, sector level on sector ids; the
                    // Mod_Para_Imp_Adj oid/tgt_oid values are placed into whichever pair applies.
                    string selectPatten = null;
                    if (AdjLevel == AdjLevelType.Carr)
                    {
                        selectPatten = "oid='{0}' and tgtOid = '{1}'";
                    }
                    else
                    {
                        selectPatten = "relatedSector='{0}' and tgtRelatedSector = '{1}'";
                    }

                    JobProgressListener.ReportWorkProgress("开始计算是否重要邻区 ");
                    // Uses the same element filter, city and frequency as the main query, so only
                    // relations inside that scope can be marked.
                    DataTable _impResults = QueryImpRelations(_neJoinOrIn, _cityId,carrFreq);
                    //在内存中进行对比
                    if (_impResults != null)
                    {
                        _allrows = 0;
                        foreach (DataRow newDr in _impResults.Rows)
                        {
                            DataRow _row = newDr;
                            if (JobProgressListener.CheckPauseAndAbort())
                            {
                                break;
                            }
                            // Values are inserted into the filter expression as text; when Select1
                            // returns a row it is marked important, and unmatched important
                            // relations are ignored.
                            DataRow checkedRow = _result.Select1(
                                String.Format(selectPatten,
                                Convert.ToString(_row["oid"]), Convert.ToString(_row["tgt_oid"]
                                )));
                            if (checkedRow != null)
                            {
                                checkedRow["is_imp_adj"] = "是";
                            }
                            // Post-increment tests the old count, so progress is reported on the
                            // 1st, 101st, 201st rows, showing 1, 101, 201.
                            if (_allrows++ % 100 == 0)
                            {
                                
                                JobProgressListener.ReportWorkProgress("已经读取重要邻区结果数据 " + _allrows);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogHandle.Debug(ex);
            }
            finally
            {
                // Runs on success, abort and exception alike, releasing whatever Prepare set up.
                _neJoinOrIn.Cleanup();
            }
            return _result;
        }

        /// <summary>
        /// Loads oid/tgt_oid pairs from Mod_Para_Imp_Adj limited by the element filter, city and
        /// frequency; any database error is logged and yields an empty table.
        /// </summary>
        private DataTable QueryImpRelations(NeJoinOrIn neJoinOrIn,int? cityId, int? carrFreq)
        {
            // The filter is matched against related_sector at carrier level and against oid at
            // sector level.
            string fieldName = "related_sector";
            if (AdjLevel == AdjLevelType.Sector)
            {
                fieldName = "oid";
            }
            string extTable = string.Empty;
            string addCon =string.Empty;
            // Join mode restricts by joining the prepared table on oid; IN mode adds an IN
            // condition; with neither, no element restriction is applied.
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                extTable = string.Format("inner join {0} a on a.oid = b.{1}",
                    neJoinOrIn.SqlPart,
                    fieldName);
            }
            else if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                addCon = string.Format(" and b.{1} in ({0})", neJoinOrIn.SqlPart, fieldName);
            }
            // Each optional condition starts with "and", so "where 1=1" lets any combination of
            // them, including none, stay valid SQL.
            string con = cityId.HasValue ? " and b.city_id = " + cityId.Value : string.Empty;
            string concarr = string.Empty;
            if (carrFreq != null)
            {
                concarr = string.Format("and b.carr_freq = {0}", carrFreq.Value);

            }
            string _sql=string.Format(@"
                            select b.oid, b.tgt_oid from Mod_Para_Imp_Adj b 
                            {1} 
                                where 1=1 {0} {2} {3}", con, extTable,concarr,addCon);
            try
            {
                return AdoNetHelper.Instance.QueryDataTable(_sql);

                
                
            }
            catch (Exception ex) { LogHandle.Error(ex); return new DataTable(); }
        }

        

        /// <summary>
        /// Swaps two cells of a row, only when col1 exists in the row's table; col2 is assumed
        /// present whenever col1 is.
        /// </summary>
        protected void ExchangeColValue(string col1,string col2, DataRow row)
        {
            if (row.Table.Columns.Contains(col1))
            {
                object val = row[col2];
                row[col2] = row[col1];
                row[col1] = val;
            }
        }
        /// <summary>
        /// Turns a row around so source and target change places; pairs whose source column is
        /// absent, such as carrier columns in the sector layout, are skipped.
        /// </summary>
        protected void ExchangeAll(DataRow row)
        {
            ExchangeColValue("oid", "tgtOid", row);
            ExchangeColValue("relatedSector", "tgtRelatedSector", row);
            ExchangeColValue("lcName", "tgtLcName", row);
            ExchangeColValue("relatedBsc", "tgtRelatedBsc", row);
            ExchangeColValue("relatedBts", "tgtRelatedBts", row);
            ExchangeColValue("sectorNo", "tgtSectorNo", row);
            ExchangeColValue("pn", "tgtPn", row);
            ExchangeColValue("carrFreq", "tgtcarrFreq", row);
            ExchangeColValue("SID", "tgtSID", row);
            ExchangeColValue("NID", "tgtNID", row);
        }
        /// <summary>
        /// Defaults to the cross-vendor query path.
        /// </summary>
        public MDataTable QueryAdjRelationWithCrossVendor(string sectorOid,int? carrFreq, DateTime timeStamp)
        {
            return this.QueryAdjRelationWithCrossVendor(
                sectorOid,carrFreq,timeStamp,true);

        }

        //用于交叉频点关系查询支持指定小区是否为服务小区。
        public MDataTable QueryAdjRelationWithCrossVendor(string sectorOid, int? carrFreq, DateTime timeStamp, bool needCrossVendor)
        {
            //如果不需要测试在交叉频点关系，则取本扇区在该频点的所有邻区，否则
            //直接到邻区参数表中查询。
            if (!needCrossVendor)
            {
                // Without cross-vendor lookup the sector must exist, since its city id is needed
                // for the filter; a missing sector prints a message and returns null.
                CSector sector = CSector.GetById(sectorOid);
                if (sector == null)
                {
                    Console.WriteLine(sectorOid + "不存在");
                    return null;
                }
                ObjFilter filter = new ObjFilter();
                filter.CellOid = new string[] {sectorOid};
                // The filter holds just this sector and its city, and the call passes through
                // QueryAdjRelation with carrier type All.
                filter.CityID = new uint[] { Convert.ToUInt32(sector.CityId)};
                return this.QueryAdjRelation(filter, timeStamp, carrFreq);
            }
            else
            {
                string timeStampString = AdoNetHelper.Instance.GetDateExpression(timeStamp);
                MDataTable table = CheckAdjRelationWithCrossVendor(sectorOid, carrFreq, timeStampString);
                // The subclass result has no distance column, so it is added here and captions are
                // set up again afterwards.
                table.Columns.Add("distance", typeof(string));
                table.TableName = "NeiCheckResult";

                table.SetupCaptions();
                JobProgressListener.ReportWorkProgress("正在计算站距... ...");
                foreach (DataRow row in table.Rows)
                {
                    if (JobProgressListener.CheckPauseAndAbort())
                    {
                        break;
                    }

                    // Rows whose source or target sector cannot be found keep an empty distance
                    // and get no NID/SID values.
                    CSector tgtSector = CSector.GetById(row["tgtRelatedSector"].ToString());
                    CSector srcSector = CSector.GetById(row["relatedSector"].ToString());

                    if (tgtSector == null || srcSector == null)
                    {
                        continue;
                    }
                    //计算站距
                    float tgtDistance =  GetSectorDistance(row["relatedSector"].ToString(),
                    row["tgtRelatedSector"].ToString());

                    if (tgtDistance >= 0)
                    {
                        row["distance"] = tgtDistance.ToString("0.00");
                    }


                    FillNIDSIDValue(row, "relatedBts", "tgtRelatedBts"); 

                }
                JobProgressListener.ReportWorkProgress("分析完成！");
                return table;

            }

        }

        protected MDataTable QueryAdjRelationsWithTargetOidAndCrossVendor(string cellOid,
            int? carrFreq,
            string timeStampString)
        {
            // Carrier-style query, used for vendor 1 and at carrier level: selects relations whose
            // target sector equals the given cell; {0} table, {1} timestamp expression, {2} cell
            // id, {3} this instance's vendor id.
            string adjQryFormat = @"select a.oid,
                       '' SID,'' NID,
                       a.related_sector relatedSector,
                       a.related_sector_lcname lcName,
                       a.related_bsc relatedBsc,
                       a.related_bts relatedBts,
                       a.sector_id sectorNo,
                       a.carr_freq carrFreq,
                       a.pn,
                       a.adj_no adjNo,
                       {3} vendorId,
                       a.tgt_oid tgtOid,
                       '' tgtSID,'' tgtNID,
                       a.tgt_related_sector tgtRelatedSector,
                       a.tgt_related_sector_lcname tgtLcName,
                       a.tgt_related_bsc tgtRelatedBsc,
                       a.tgt_related_bts tgtRelatedBts,
                       a.tgt_sector_id tgtSectorNo,
                       a.tgt_pn tgtPn,
                       a.tgt_vendor_id tgtVendorId,
                       case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       a.tgt_carr_freq tgtCarrFreq,
                       'Y' flag
                  from {0} a where time_stamp={1} and a.tgt_related_sector = '{2}'";
            // The frequency filter applies only at carrier level and only when a frequency is
            // given.
            if (AdjLevel == AdjLevelType.Carr && carrFreq != null)
            {
                adjQryFormat += "and a.carr_freq = " + carrFreq.Value;
            }
            // Sector-level query for vendors other than 1: matches tgt_oid against the cell and
            // sets the carrier columns to null so both shapes union together.
            string adjSectorFindRlatedFormat = @"select null oid,'' SID,'' NID,
                       a.oid relatedSector,
                       a.lc_name lcName,
                       a.related_bsc relatedBsc,
                       a.related_bts relatedBts,
                       a.sector_id sectorNo,
                       null carrFreq,
                       a.pn,
                       a.adj_no adjNo,
                       {3} vendorId,
                       null tgtOid,'' tgtSID,'' tgtNID,
                       a.tgt_oid tgtRelatedSector,
                       a.tgt_lc_name tgtLcName,
                       a.tgt_related_bsc tgtRelatedBsc,
                       a.tgt_related_bts tgtRelatedBts,
                       a.tgt_sector_id tgtSectorNo,
                       a.tgt_pn tgtPn,
                       a.tgt_vendor_id tgtVendorId,
                       case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       null tgtCarrFreq,
                       'Y' flag
                  from {0} a where time_stamp= {1} and a.tgt_oid = '{2}'";
            // Quotes in the cell id are doubled and a null id becomes empty, because the value is
            // pasted inside single quotes.
            string safeCellOid = (cellOid ?? string.Empty).Replace("'", "''");
            StringBuilder sb = new StringBuilder(300);
            IList<Vendor> vendorList = CityVendor.GetVendorList();
            foreach (Vendor vendor in vendorList)
            {
                // " union " is placed before every vendor's query except the first, so the result
                // is one statement.
                if (sb.Length > 1)
                {
                    sb.Append(" union ");
                }
                string tableName = string.Empty;
                // Vendor 1's table name is looked up without an adjacency-level id; other vendors
                // pass the level id.
                if (vendor.VendorId == 1)
                {
                    tableName = PlatVendorTable.GetAdjParaTableName(vendor.VendorId, ServiceType);
                }
                else
                {
                    tableName = PlatVendorTable.GetAdjParaTableName(vendor.VendorId, ServiceType, GetAdjLevelId(AdjLevel));
                }
                // The table name may hold several comma-separated names; the first is always
                // queried.
                string t = tableName.Split(',')[0];
                if (AdjLevel == AdjLevelType.Carr || vendor.VendorId == 1)
                {
                    // Vendor 1 also queries the second name from the same list with the same
                    // format, so its name must contain a comma.
                    sb.AppendFormat(adjQryFormat, t, timeStampString, safeCellOid, VendorID);
                    if (vendor.VendorId == 1)
                    {
                        sb.Append(" union ");
                        t = tableName.Split(',')[1];
                        sb.AppendFormat(adjQryFormat,
                            t, timeStampString, safeCellOid, VendorID);

                    }
                }
                else
                {
                    // The vendorId column is filled with this instance's VendorID, not the vendor
                    // of the table being read.
                    sb.AppendFormat(adjSectorFindRlatedFormat,
                        t, //表名
                        timeStampString,//时间戳
                        safeCellOid,//引用小区
                        VendorID
                        );
                }
            }
            string sql = sb.ToString();
            MDataTable dt = new MDataTable();
            // Column names in the returned table come from the SQL aliases; no captions or
            // distance column are set here.
            AdoNetHelper.Instance.Fill(sql, dt);

            return dt;
        }
    }
}
