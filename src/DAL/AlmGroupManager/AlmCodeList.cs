/*
 * Returns a vendor's alarm codes as a code/describe table by choosing a fixed SQL query for each
 * vendor id and running it through AdoNetHelper.
 */
using System;
using System.Data;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.AlmGroupManager
{
    public class AlmCodeList
    {
        public DataTable GetAlarmCodes(int vendorId)
        {
            try
            {
                string sql = GetAlmCodeTableName(vendorId);
                return AdoNetHelper.Instance.QueryDataTable(sql);
            }
            catch (Exception ex)
            {
                // Rethrows with only the message, so callers see a plain Exception without the
                // original type or stack trace.
                throw new Exception(ex.Message);
            }
        }

        private string GetAlmCodeTableName(int vendorID)
        {
            //阿朗的厂家id统一用4为形式给出，I版本的sql会在拆分的时候指定版本号。
            switch (vendorID)
            {
                case 1:
                    return "select  alarm_id as code ,substr(alarm_desc,6,instr(alarm_desc,'伴随告警')-6) as describe from alm_hw_code";
                case 2:
                    return "select code,describe from alm_tortavia_code";
                case 4:
                    return "select mapid as code ,specificcause as describe from alm_atl_exp_item where version = 33";
                    
            }
            // Vendor ids other than 1, 2 and 4 get an empty query string.
            return "";
        }
    }
}
