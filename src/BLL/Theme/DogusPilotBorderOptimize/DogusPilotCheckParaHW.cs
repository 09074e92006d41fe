/*
 * Scans the carrier-level hard-handoff parameters of the sectors in the temporary table and
 * records each out-of-range value as an error row. CheckParaConsistency drives the scan by calling
 * GetDogusPilotBorderCarrsOnVendor, which first calls CreateQuerySql. CreateQuerySql builds the
 * query and also fills field1 to field3 with the column names that the reader loop reads, so the
 * SQL must be built before any column is read. Every sector read is kept in BorderSectors, and the
 * check passes only when _dtErrorResult ends with no rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using RNOP.UIDS.DAL;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.DAL.Share;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.Theme.DogusPilotBorderOptimize
{
    /// <summary>
    /// 伪导频参数检查硬切换
    /// 预搜索中要求：
    /// CDMA1XCH_HHOBPLT_TADDHHOBPLT CDMA1X.CH.HHOBPLT.TADDHHOBPLT候选频最大搜索窗大小  波长,不能配置太大
    /// CDMA1XCH_HHOBPLT_THHOBPLTABSTHRS CDMA1X.CH.HHOBPLT.THHOBPLTABSTHRS 硬切换服务导频绝对门限，太大  coc
    /// CDMA1XCH_HHOBPLT_THHOBPLTRELTHRS CDMA1X.CH.HHOBPLT.THHOBPLTRELTHRS 硬切换服务导频相对门限  coc 0-16*2db
    /// </summary>
    public class DogusPilotCheckParaHW : DogusPilotCheckPara
    {
        public DogusPilotCheckParaHW(int vendorId,RNOP.UIDS.CDMA.Model.Conditions.ObjFilter filter,RNOP.UIDS.CustomObjects .AlysTime time,DateTime timeStamp) : base(vendorId,filter , time,timeStamp) 
        {
        }
        Dictionary<string, float> pwrSectors;
        #region 检查参数问题
        /// <summary>
        /// Returns true only when no error row exists after the scan; every sector the query
        /// returned goes into BorderSectors, whether or not it failed a check.
        /// </summary>
        protected override bool CheckParaConsistency()
        {
            BorderSectors = GetDogusPilotBorderCarrsOnVendor();
            if(_dtErrorResult.Rows.Count==0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Column names of the three checked parameters; CreateQuerySql sets them and the reader
        /// loop reads by them, so they stay empty until the query has been built.
        /// </summary>
        string field1 = string.Empty;
        string field2 = string.Empty;
        string field3 = string.Empty;
        /// <summary>
        /// 生成sql语句
        /// </summary>
        /// <returns></returns>
        private string CreateQuerySql()
        {
            string tableName = GetCarrParaTableName();
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder(200);
            sbSql.Append("select a.related_sector");
            // Each configuration key maps through ConfigFields to a parameter definition id, whose
            // FieldName is the real column in the carrier table.
            field1 = RNOP.UIDS.CDMA.Model.BaseData.PlatParaAttrDef.GetById(ConfigFields["CDMA1XCH_HHOBPLT_TADDHHOBPLT"]).FieldName;
            field2 = RNOP.UIDS.CDMA.Model.BaseData.PlatParaAttrDef.GetById(ConfigFields["CDMA1XCH_HHOBPLT_THHOBPLTABSTHRS"]).FieldName;
            field3 = RNOP.UIDS.CDMA.Model.BaseData.PlatParaAttrDef.GetById(ConfigFields["CDMA1XCH_HHOBPLT_THHOBPLTRELTHRS"]).FieldName;
            sbSql.AppendFormat(",a.{0}", field1);
            sbSql.AppendFormat(",a.{0}", field2);
            sbSql.AppendFormat(",a.{0}", field3);
            sbSql.Append(" from ");
            sbSql.Append(tableName);
            // Joins the carrier parameter table to the temporary table of sector oids, so only
            // sectors listed there come back.
            sbSql.Append(" a," + _tmpTableName + " b ");
            sbSql.Append(" where ");
            sbSql.Append(" a.related_sector=b.oid ");
            // Only the first city id narrows the query; with no city id the rows of every city are
            // kept.
            if (_objFilter.CityID != null && _objFilter.CityID.Length > 0)
            {
                sbSql.Append(" and a.city_id=");
                sbSql.Append(_objFilter.CityID[0]);
            }
            // Rows must match the end date of the analysis period exactly, written in the
            // database's own date syntax.
            sbSql.Append(" and a.time_stamp=");
            sbSql.Append(AdoNetHelper.Instance.GetDateExpression(_analysisTime.EndDate));

            //增加"伪导频切换功能"是排他的条件
            IList<RNOP.UIDS.CDMA.Model.BaseData.CdlCfgAlysData> cdlCfgAlysDatas =
                 RNOP.UIDS.CDMA.Model.BaseData.CdlCfgAlysData.GetCdlCfgAlysDataList("DogusPilotBorder", this.VendorId
                , null, null, null, null);
            // Each feature switch configured for DogusPilotBorder under this vendor adds an AND
            // condition that its column equals 'ON', so a sector is returned only when all of them
            // are on; with none configured, no extra condition is added.
            foreach (RNOP.UIDS.CDMA.Model.BaseData.CdlCfgAlysData cdlRecord in cdlCfgAlysDatas)
            {
                RNOP.UIDS.CDMA.Model.BaseData.PlatParaAttrDef platParaAttrDef = RNOP.UIDS.CDMA.Model.BaseData.PlatParaAttrDef.GetById(cdlRecord.Alias);
                sbSql.Append(" and ");
                sbSql.Append(platParaAttrDef.FieldName);
                sbSql.Append(" ='ON' ");
            }
            return sbSql.ToString();
        }

        /// <summary>
        /// 检查参数
        /// </summary>
        /// <returns></returns>
        private List<string> GetDogusPilotBorderCarrsOnVendor()
        {
            JobProgressListener.ReportWorkProgress("正在准备查询条件...");
            string sql = CreateQuerySql();
            JobProgressListener.ReportWorkProgress("开始查询数据");
            // The list is sized from _objFilter.CellOid, so that array must not be null here.
            List<string> carrIds = new List<string>(_objFilter.CellOid.Length);

            IDatabase database = RNOP.Framework.ServiceLocator.GetInstance<IDatabase>();
            using (IDataReader sdr = database.ExecuteReader(sql))
            {
                double record = 0;
                while (sdr.Read())
                {
                    record += 1;


                    // A pause or abort request ends the scan and returns the ids read so far; the
                    // current row is dropped unchecked.
                    if(JobProgressListener.CheckPauseAndAbort())
                    {
                        break;
                    }
                    #region 门限合理性检查
                    // Column 0 is related_sector; it is stored before the checks, so failing
                    // sectors are in the result too.
                    carrIds.Add(sdr[0].ToString());
                    // A value that does not parse as a float, such as an empty database value,
                    // gives null and its check is skipped.
                    float? value = GetValue(sdr[field1]);
                    if (value.HasValue)
                    {
                        // The allowed range is -28 to -10 inclusive; for example -30 or -8 adds an
                        // error row holding the sector id and the message.
                        if (value.Value<-28 || value> -10)
                        {
                            //硬切换服务载频门限 放到配置库中，以便维护导频网的人能配置 ;hhoThresholdServCarr 压缩为 hhoThresholdServ
                            _dtErrorResult.Rows.Add(new object[] { sdr[0].ToString(), "参数配置错误：伪导频硬切换服务载频门限" });
                        }
                    }
                    value = GetValue(sdr[field2]);
                    if (value.HasValue)
                    {
                        if (value.Value < -28 || value.Value > -10)
                        {
                            //{ "hhoThresholdPilotCarr", "CDMA1X.CH.HHOBPLT.THHOBPLTABSTHRS" }, //硬切换服务导频绝对门限 paramHard threshold of pilot strength absolute for handoff minimum value=-28db,maximum value=-10db:HHOBPLT.THHOBPLTABSTHRS
                            _dtErrorResult.Rows.Add(new object[] { sdr[0].ToString(), "参数配置错误：伪导频硬切换绝对门限" });
                        }
                    }
                    value = GetValue(sdr[field3]);
                    if (value.HasValue)
                    {
                        // The relative threshold must lie between 2 and 16 inclusive; a value of 0
                        // or 18 adds an error row.
                        if (value.Value < 2 || value.Value > 16)
                        {
                            //{ "hhoThresholdPilotRel", "CDMA1X.CH.HHOBPLT.THHOBPLTRELTHRS" }, //硬切换服务导频相对门限 paramHard threshold of pilot strength relative for handoff//被切换的0-16*2db
                            _dtErrorResult.Rows.Add(new object[] { sdr[0].ToString(), "参数配置错误：伪导频硬切换相对门限" });
                        }
                    }
                    #endregion
                    // Progress is reported once every 100 rows read, e.g. at rows 100, 200 and
                    // 300.
                    if (record % 100 == 0)
                    {
                        JobProgressListener.ReportWorkProgress("正在检查伪导频参数，己经完成" + record.ToString());
                    }
                }
            }
            return carrIds;
        }
        #endregion


        /// <summary>
        /// Parses the value's text with float.TryParse under the current culture and returns null
        /// when the text is not a number.
        /// </summary>
        public float? GetValue(object obj)
        {
            float s;
            if (float.TryParse(obj.ToString(), out s))
            {
                return s;
            }
            return null;
        }
    }
}
