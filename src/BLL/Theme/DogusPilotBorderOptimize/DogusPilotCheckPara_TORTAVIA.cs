/*
 * Checks pilot-border parameter consistency for one vendor as a chain of SQL queries; each query
 * adds offending oids with a reason to the shared _dtErrorResult table. Step 1 runs against the
 * temporary oid table named by _tmpTableName. Only if it finds nothing is that table replaced by
 * the sectors chosen in CreateQuerySql, whose own power values are cached in pwrSectors. Steps 2
 * to 4 then run in order against the new table. Each step returns whether the error table is still
 * empty, so the first step that records anything stops the chain, and step 4 relies on pwrSectors
 * having been filled during the rebuild.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.DAL;
using RNOP.Framework;
namespace RNOP.UIDS.CDMA.BLL.Theme.DogusPilotBorderOptimize
{
    public class DogusPilotCheckParaTORTAVIA : DogusPilotCheckPara
    {
        private const string STEP1_ERROR_REASON = "参数 isbeacon 或者 incriticalcell 配置错误";
        private const string STEP2_ERROR_REASON = "参数 t_comp_hard_voice 或者 t_comp_hard_data 配置错误";
        private const string STEP3_ERROR_REASON = "参数 nghbr_config 配置错误";
        private const string STEP4_ERROR_REASON = "基本载频的输出功率不应该比伪导频的输出功率小";
        /// <summary>
        /// Maps a sector oid to its own cell_pwr value from CreateQuerySql; it is filled by
        /// GetDogusPilotBorderCarrsOnVendor and read by CheckStep4, and stays null until step 1 has
        /// passed.
        /// </summary>
        private Dictionary<string, float> pwrSectors;

        public DogusPilotCheckParaTORTAVIA(int vendorId, ObjFilter filter, AlysTime time, DateTime timeStamp)
            :base(vendorId,filter,time,timeStamp)
        {
            
        }

        protected override bool CheckParaConsistency()
        {
            bool isOk = CheckStep1();
            if (isOk)//进入第2步
            {
                // Narrows the scope: the old temporary table is dropped and a new one holding only
                // the selected sectors is saved, and every later step joins on the new
                // _tmpTableName.
                BorderSectors = GetDogusPilotBorderCarrsOnVendor();
                AdoNetHelper.Instance.DeleteMiddleTempTable(_tmpTableName);
                this.JobProgressListener.ReportWorkProgress("修改网元范围并重置Sector临时表");
                this._tmpTableName = AdoNetHelper.Instance.SaveMiddleTempTable(this.BorderSectors.ToArray(), "oid");
            }
            else
            {
                return false;
            }
            // Because each step starts only when the error table is empty, the rows this method
            // adds all come from the one step that stopped the chain.
            isOk = CheckStep2();
            if (!isOk)
            {
                return isOk;
            }
            isOk = CheckStep3();
            if (!isOk)
            {
                return isOk;
            }
            isOk = CheckStep4();
            return isOk;
        }

        private bool CheckStep1()
        {
            this.JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            string sql = CreateSqlAtStep1();
            this.JobProgressListener.ReportWorkProgress("开始查询数据");
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            using (IDataReader reader = db.ExecuteReader(sql))
            {
                // The counter only drives a progress message every 100 rows; a pause or abort
                // request breaks the loop early, and the result then reflects just the rows read
                // so far.
                double i = 0;
                while (reader.Read())
                {
                    i++;
                    if (this.JobProgressListener.CheckPauseAndAbort()) break;
                    _dtErrorResult.Rows.Add(reader[0], STEP1_ERROR_REASON);
                    if (i % 100 == 0)
                        this.JobProgressListener.ReportWorkProgress("正在获取错误数据，己经完成" + i);
                }
            }
            // The test covers the whole shared table, not only rows added here, so rows already
            // present also make this step fail.
            return _dtErrorResult.Rows.Count == 0;
        }

        private string CreateSqlAtStep1()
        {
            string carrParaTable = this.GetCarrParaTableName();

            StringBuilder strSql = new StringBuilder(200);
            strSql.Append("select related_sector ");
            strSql.Append(" from ");
            strSql.Append(carrParaTable);
            strSql.Append(" a," + _tmpTableName + " b ");

            strSql.Append(" where ");
            strSql.Append(" a.related_sector=b.oid ");

            // Only the first city id in the filter restricts the query; with no city ids, every
            // city is included.
            if (this._objFilter.CityID != null && this._objFilter.CityID.Length > 0)
            {
                strSql.Append(" and a.city_id=");
                strSql.Append(this._objFilter.CityID[0]);
            }
            strSql.Append(" and a.time_stamp=");
            strSql.Append(AdoNetHelper.Instance.GetDateExpression(this._timeStamp));

            // ConfigFields supplies a PlatParaAttrDef id for each logical parameter name, and that
            // definition's FieldName is the column spliced into the SQL text.
            var platIsBeacon = PlatParaAttrDef.GetById(ConfigFields["isbeacon"]).FieldName;
            var platInCriticalCell = PlatParaAttrDef.GetById(ConfigFields["incriticalcell"]).FieldName;
            // Reports a sector when exactly one of the two flags equals 1, e.g. values 1 and 0 are
            // reported while 1 and 1, or 0 and 0, are not.
            strSql.AppendFormat(" and ({0} =1 or {1} =1) and  {0}<>{1}", platIsBeacon, platInCriticalCell);
            return strSql.ToString();
        }

        private bool CheckStep2()
        {
            this.JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            string sql = CreateSqlAtStep2();
            this.JobProgressListener.ReportWorkProgress("开始查询数据");
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            using (IDataReader reader = db.ExecuteReader(sql))
            {
                double i = 0;
                while (reader.Read())
                {
                    i++;
                    if (this.JobProgressListener.CheckPauseAndAbort()) break;
                    this._dtErrorResult.Rows.Add(reader[0], DogusPilotCheckParaTORTAVIA.STEP2_ERROR_REASON);
                    if (i % 100 == 0)
                        this.JobProgressListener.ReportWorkProgress("正在获取错误数据，己经完成" + i);
                }
            }
            return this._dtErrorResult.Rows.Count == 0;
        }

        private string CreateSqlAtStep2()
        {
            string sectorParaTable = GetSectorParaTableName();

            StringBuilder strSql = new StringBuilder(200);
            strSql.Append("select a.oid ");
            strSql.Append(" from ");
            strSql.Append(sectorParaTable);
            strSql.Append(" a," + this._tmpTableName + " b ");

            strSql.Append(" where ");
            strSql.Append(" a.oid=b.oid ");

            if (this._objFilter.CityID != null && this._objFilter.CityID.Length > 0)
            {
                strSql.Append(" and a.city_id=");
                strSql.Append(this._objFilter.CityID[0]);
            }
            strSql.Append(" and a.time_stamp=");
            strSql.Append(AdoNetHelper.Instance.GetDateExpression(this._timeStamp));

            var platTCompData = PlatParaAttrDef.GetById(ConfigFields["t_comp_hard_data"]).FieldName;
            var platTCompVoice = PlatParaAttrDef.GetById(ConfigFields["t_comp_hard_voice"]).FieldName;
            // A sector is reported when either hard compensation field differs from 4, so only
            // sectors with both fields set to 4 pass.
            strSql.AppendFormat(" and ({0} <>4 or {1} <>4)", platTCompData, platTCompVoice);
            return strSql.ToString();
        }

        private bool CheckStep3()
        {
            this.JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            string sql = CreateSqlAtStep3();
            this.JobProgressListener.ReportWorkProgress("开始查询数据");
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            using (IDataReader reader = db.ExecuteReader(sql))
            {
                double i = 0;
                while (reader.Read())
                {
                    i++;
                    if (this.JobProgressListener.CheckPauseAndAbort()) break;
                    this._dtErrorResult.Rows.Add(reader[0], DogusPilotCheckParaTORTAVIA.STEP3_ERROR_REASON);
                    if (i % 100 == 0)
                        this.JobProgressListener.ReportWorkProgress("正在获取错误数据，己经完成" + i);
                }
            }
            return this._dtErrorResult.Rows.Count == 0;
        }

        private string CreateSqlAtStep3()
        {
            string adjCarrParaTable = this.GetAdjCarrParaTableName();

            StringBuilder strSql = new StringBuilder(200);
            strSql.Append("select  tgt_related_sector ");
            strSql.Append(" from ");
            strSql.Append(adjCarrParaTable);
            strSql.Append(" a," + _tmpTableName + " b ");

            strSql.Append(" where ");
            // Matches on the target side of the adjacency, so it reports neighbour entries that
            // point at a selected sector with nghbr_config other than 2; the reported oid is that
            // target sector.
            strSql.Append(" a.tgt_related_sector = b.oid ");

            if (this._objFilter.CityID != null && this._objFilter.CityID.Length > 0)
            {
                strSql.Append(" and a.city_id=");
                strSql.Append(this._objFilter.CityID[0]);
            }

            strSql.Append(" and a.time_stamp=");
            strSql.Append(AdoNetHelper.Instance.GetDateExpression(this._timeStamp));

            var platPreidlNbr = PlatParaAttrDef.GetById(ConfigFields["nghbr_config"]).FieldName;
            strSql.AppendFormat(" and {0} <>2 ", platPreidlNbr);
            return strSql.ToString();
        }

        private bool CheckStep4()
        {
            this.JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            string sql = CreateSqlAtStep4();
            this.JobProgressListener.ReportWorkProgress("开始查询数据");
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            using (IDataReader reader = db.ExecuteReader(sql))
            {
                double i = 0;
                while (reader.Read())
                {
                    i++;
                    if (this.JobProgressListener.CheckPauseAndAbort()) break;
                    var sectorOid = reader[0].ToString();
                    // Sectors without a cached power (empty in CreateQuerySql) and rows with an
                    // empty minimum are skipped, so this step cannot report them.
                    if (pwrSectors.ContainsKey(sectorOid))
                    {
                        if (reader[1].ToString() != string.Empty)
                        {
                            // Reports the sector when its own power is not below the weakest
                            // qualifying neighbour carrier, e.g. own 30 against a minimum of 28 or
                            // 30 is reported, while against 32 it passes.
                            if (pwrSectors[sectorOid] >= float.Parse(reader[1].ToString()))
                                this._dtErrorResult.Rows.Add(reader[0], DogusPilotCheckParaTORTAVIA.STEP4_ERROR_REASON);
                        }
                    }

                    if (i % 100 == 0)
                        this.JobProgressListener.ReportWorkProgress("正在检查伪导频的输出功率，己经完成" + i);
                }
            }
            return this._dtErrorResult.Rows.Count == 0;
        }

        private string CreateSqlAtStep4()
        {
            string adjCarrParaTable = this.GetAdjCarrParaTableName();

            StringBuilder strSql = new StringBuilder(200);
            var platCellPwr = PlatParaAttrDef.GetById(ConfigFields["cell_pwr"]).FieldName;
            // Returns one row per source sector holding the minimum cell_pwr over the carriers its
            // adjacency rows point to.
            strSql.Append("select a.related_sector,min(" + platCellPwr + ") as cell_pwr");
            strSql.Append(" from ");
            strSql.Append(adjCarrParaTable);
            strSql.Append(" a," + _tmpTableName + " b, ");
            strSql.Append(GetCarrParaTableName());
            strSql.Append(" c where ");
            strSql.Append(" a.related_sector = b.oid ");
            strSql.Append(" and a.tgt_oid = c.oid");
            strSql.Append(" and c.time_stamp=");
            // The neighbour carriers and the adjacency rows are both pinned to the same time
            // stamp.
            strSql.Append(AdoNetHelper.Instance.GetDateExpression(this._timeStamp));

            var platIsBeacon = PlatParaAttrDef.GetById(ConfigFields["isbeacon"]).FieldName;
            var platInCriticalCell = PlatParaAttrDef.GetById(ConfigFields["incriticalcell"]).FieldName;
            // Only neighbour carriers with neither isbeacon nor incriticalcell equal to 1 take
            // part in the minimum.
            strSql.Append(" and c." + platIsBeacon + " <>1 and c." + platInCriticalCell + "<>1 ");

            if (_objFilter.CityID != null && _objFilter.CityID.Length > 0)
            {
                strSql.Append(" and a.city_id=");
                strSql.Append(this._objFilter.CityID[0]);
            }
            strSql.Append(" and a.time_stamp=");
            strSql.Append(AdoNetHelper.Instance.GetDateExpression(this._timeStamp));
            var tmp = "group by a.related_sector";

            strSql.Append(tmp);
            return strSql.ToString();
        }

        /// <summary>
        /// Selects each row's sector and cell_pwr for the temp-table sectors at the analysis end
        /// date. Every field listed in the vendor's DogusPilotBorder analysis configuration must
        /// equal 1; with no configured fields, every row of the joined sectors qualifies.
        /// </summary>
        private string CreateQuerySql()
        {
            string carrParaTable = this.GetCarrParaTableName();

            StringBuilder strSql = new StringBuilder(200);
            strSql.Append("select a.related_sector,a.");
            var platCellPwr = PlatParaAttrDef.GetById(ConfigFields["cell_pwr"]).FieldName;
            strSql.Append(platCellPwr);
            strSql.Append(" from ");
            strSql.Append(carrParaTable);
            strSql.Append(" a," + _tmpTableName + " b ");
            strSql.Append(" where ");
            strSql.Append(" a.related_sector=b.oid ");
            if (this._objFilter.CityID != null && this._objFilter.CityID.Length > 0)
            {
                strSql.Append(" and a.city_id=");
                strSql.Append(this._objFilter.CityID[0]);
            }

            strSql.Append(" and a.time_stamp=");
            strSql.Append(AdoNetHelper.Instance.GetDateExpression(this._analysisTime.EndDate));

            var alysCfgDataAll = CdlCfgAlysData.GetCdlCfgAlysDataList("DogusPilotBorder", this.VendorId, null, null, null, null);
            foreach (var alysCfgData in alysCfgDataAll)
            {
                var platCfgData = PlatParaAttrDef.GetById(alysCfgData.Alias);
                strSql.Append(" and ");
                strSql.Append(platCfgData.FieldName);
                strSql.Append(" =1 ");
            }

            return strSql.ToString();
        }

        #region 待查扇区计算

        /// <summary>
        /// 取指定厂商设置了导频优化为是的扇区
        /// </summary>
        /// <returns></returns>
        private List<string> GetDogusPilotBorderCarrsOnVendor()
        {
            this.JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            string sql = CreateQuerySql();
            // Replacing the dictionary discards any earlier cache; the filter's cell count sizes
            // both collections only as an initial capacity.
            this.pwrSectors = new Dictionary<string, float>(this._objFilter.CellOid.Length);
            double i = 0;
            List<string> results = new List<string>(this._objFilter.CellOid.Length);
            this.JobProgressListener.ReportWorkProgress("开始查询数据");
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            using (IDataReader reader = db.ExecuteReader(sql))
            {
                while (reader.Read())
                {
                    i++;
                    if (this.JobProgressListener.CheckPauseAndAbort()) break;
                    // Every row adds its sector to the result, so a sector matched by several rows
                    // appears once per row there. Only non-empty power values go into pwrSectors,
                    // where a repeated sector makes Dictionary.Add throw.
                    results.Add(reader[0].ToString());
                    if(reader[1].ToString()!="")
                    pwrSectors.Add(reader[0].ToString(),float.Parse(reader[1].ToString()));
                    if (i % 100 == 0)
                        this.JobProgressListener.ReportWorkProgress("正在查询邻区数据，己经完成" + i);
                }
            }
            return results;
        }

        #endregion
    }
}
