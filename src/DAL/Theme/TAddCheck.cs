/*
 * Fetches the rows of the given table whose column for the parameter definition found by fieldId
 * is above threshold at one timestamp. It returns those rows' sector columns plus that column,
 * formatted and captioned for "ne_sector_c".
 */
using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    internal class TAddCheck
    {
        public MDataTable CheckTadd(string tableName, string fieldId, double threshold, DateTime timestamp)
        {
            PlatParaAttrDef pad = PlatParaAttrDef.GetById(fieldId);

            // {0} selects the field aliased by its ParaId and {4} compares the bare field:
            // FieldName "f", ParaId "p", threshold 5 gives "..., f p from X t where f>5".
            string sql = string.Format("select time_stamp,oid,lc_name,related_bsc,related_bts,district_id,vendor_id,version_id, {0} from {2} t where {4}>{1} and time_stamp={3}",
                pad.FieldName + " " + pad.ParaId,
                threshold, tableName, AdoNetHelper.Instance.GetDateExpression(timestamp),
                pad.FieldName);

            MDataTable dt = new MDataTable("TAdd设置超门限");
            AdoNetHelper.Instance.Fill(sql, dt);
            dt = TablesManager.TableFormat(dt);
            dt.SetupCaptions("ne_sector_c");
            return dt;
        }
    }
}
