/*
 * Supplies the vendor-specific inputs for the LAC planning analysis. Each override reads one
 * configured counter through a base-class overload and falls back to a fixed default when no value
 * comes back. The consistency check lists sectors whose LAC field differs from their
 * registration-zone field.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using System;
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.LACOptimize
{
    /// <summary>
    /// 1.LAC位置区规划合理性
    /// </summary>
    public class LacOptimizeOnTortavia : LacOptimizeBase
    {
        /// <summary>
        /// 根据供应商一致性的MSC定制分析
        /// </summary>
        public LacOptimizeOnTortavia(int vendorId,int cityId)
            : base(vendorId, cityId)
        {
        }

        protected override double GetPagingChennelRate(
            Dictionary<string, string> configFields, 
            DateTime dt)
        {
            // Only a value of exactly 1 selects 4800; any other value, or no value, gives 9600.
            double? pageChRate=GetPagingChennelRate(configFields["pagech_prat"], dt);
            if (pageChRate.HasValue && (pageChRate.Value == 1))
                return 4800;
            return 9600;
        }

        protected override double GetMaxSlotCycleIndex(
            Dictionary<string, string> configFields,
            DateTime dt)
        {
            // The dictionary indexer throws KeyNotFoundException if the configured key is absent,
            // here and in the overrides below; a missing value becomes 0.
            double? val = GetMaxSlotCycleIndex(configFields["max_slot_cycle_index"], dt);
            return val ?? 0;
        }

        protected override double GetTrafficCount(Dictionary<string, string> configFields, DateTime dt)
        {
            var val = GetTrafficCount(configFields["TCH话务量"], dt);
            return val ?? 30;
        }
    
        protected override double GetResendTimes(Dictionary<string, string> configFields, DateTime dt)
        {
            var val = GetResendTimes(configFields["ecamrepmaxnum"], dt);
            return val ?? 3;
        }

        protected override MDataTable CheckConsistentWithRegZone(
            PlatParaAttrDef defLac, 
            PlatParaAttrDef defRegZone, 
            DateTime dataTime)
        {
            JobProgressListener.ReportWorkProgress("正在检查一致性...");
            // Selects sectors of this city at exactly the given time_stamp whose {0} column
            // differs from the {1} column, reading both from defLac's table.
            string sql = "select oid, lc_name, related_bts, related_bsc, {0} as LacId,{1} RegZone from {2} where time_stamp ={3} and city_id={4} and {0} <> {1}";
            sql = string.Format(sql, defLac.FieldName, defRegZone.FieldName, defLac.TableName,
                AdoNetHelper.Instance.GetDateExpression(dataTime), _cityId);
            MDataTable dt = new MDataTable();
            AdoNetHelper.Instance.Fill(sql, dt);

            // Captions are set by position and match the select list order: oid, lc_name,
            // related_bts, related_bsc, LacId, RegZone.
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
