/*
 * Supplies the location-area optimisation base class with its per-vendor inputs: paging channel
 * rate, maximum slot cycle index, traffic and resend count. Each value comes from a configured
 * field read through a base-class overload, with a fixed fallback when the lookup yields no value.
 * It also runs a SQL check that lists sectors whose location-area id differs from the linked
 * registration zone.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.DAL.Theme;

namespace RNOP.UIDS.CDMA.BLL.Theme.LACOptimize
{
    /// <summary>
    /// 在线优化.华为
    /// </summary>
    public class LacOptimizeOnHW : LacOptimizeBase
    {
        public LacOptimizeOnHW(int vendorId, int cityId)
            : base(vendorId, cityId)
        {
        }

        /// <summary>
        /// 寻呼信道速率，由寻呼信道模式计算而得
        /// </summary>
        /// <param name="configFields"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        protected override double GetPagingChennelRate(Dictionary<string, string> configFields, DateTime dt)
        {
            // The string overload yields a nullable number for the configured paging channel mode.
            // Only exactly 1.0 selects 4800; null or any other value selects 9600. A missing
            // dictionary key throws KeyNotFoundException.
            double? schMode = this.GetPagingChennelRate(configFields["CELL_SCTSCHM_PRAT"], dt);
            //CELL_SCTSCHM_PRAT='PRAT_1X74KBPS_RATE_1_4	PRAT_9600BPS_IS95	PRAT_9600BPS_RATE_1_8',								
            return schMode.HasValue && schMode == 1.0 ? 4800 : 9600;
        }

        /// <summary>
        /// 返回最大时隙循环指数，该值越大容量越小
        /// </summary>
        protected override double GetMaxSlotCycleIndex(Dictionary<string, string> configFields, DateTime dt)
        {
            double? value = GetMaxSlotCycleIndex(configFields["CDMA1XCH_SPM_MAXTSPRDIDX"], dt);
            // If the configured value is missing, 0.0 is used.
            return value.HasValue ? value.Value : 0.0;
        }

        protected override double GetTrafficCount(Dictionary<string, string> configFields, DateTime dt)
        {
            double? value = GetTrafficCount(configFields["TCH话务量"], dt);
            // If no traffic value is found, 30.0 is used as the fallback traffic.
            return value.HasValue ? value.Value : 30.0;
        }

        protected override double GetResendTimes(Dictionary<string, string> configFields, DateTime dt)
        {
            // The resend count is fixed and ignores both the configuration and the time.
            return 3.0;
        }

        protected override MDataTable CheckConsistentWithRegZone(PlatParaAttrDef defLac, PlatParaAttrDef defRegZone, DateTime dataTime)
        {
            //取不出登记位置区
            string sql = @"select a.oid, a.lc_name, a.related_bts, a.related_bsc, a.{0} as LacId,b.{1} RegZone from {2} a,{3} b 
            where a.{0} <> b.{1} and b.related_sector = a.oid and
            a.time_stamp ={4} and a.city_id={5} and b.time_stamp ={4} and b.city_id = {5}";

            // {4} and {5} each appear twice, so both tables are filtered to the same timestamp and
            // city. Rows are paired by b.related_sector = a.oid and kept only where the two ids
            // differ.
            sql = string.Format(sql, defLac.FieldName, defRegZone.FieldName, defLac.TableName, defRegZone.TableName,
                          AdoNetHelper.Instance.GetDateExpression(dataTime), _cityId);
            JobProgressListener.ReportWorkProgress("正在检查一致性...");
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);
            // The captions follow the select-list order: oid, lc_name, related_bts, related_bsc,
            // LacId, RegZone.
            dt.Columns[0].Caption = "扇区OID";
            dt.Columns[1].Caption = "扇区中文名";
            dt.Columns[2].Caption = "所属基站";
            dt.Columns[3].Caption = "所属BSC";
            dt.Columns[4].Caption = "位置区编号";
            dt.Columns[5].Caption = "登记位置区";
            return dt;
        }
    }
}
