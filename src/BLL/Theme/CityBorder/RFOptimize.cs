/*
 * Builds a table of RF advice rows from neighbour-pair rows. For each input row it looks up the
 * source sector and measures the distance from that sector's site to the target site. It adds one
 * row when the distance falls outside 3.8 to 6, and another when the sector's total antenna tilt
 * falls outside 4 to 7, so each input row yields zero, one or two output rows.
 */
using System;
using System.Data;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.DAL.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.CityBorder
{
    public class RFOptimize
    {
        public static RNOP.UIDS.CustomObjects.MDataTable DoRFOptimize(RNOP.UIDS.CustomObjects.MDataTable dt)
        {
            // Column order matters: the Caption lines below address columns by index, and the
            // object arrays added to Rows must follow the same order.
            RNOP.UIDS.CustomObjects.MDataTable rfOptimizeResult = new RNOP.UIDS.CustomObjects.MDataTable("RF优化建议");
            rfOptimizeResult.Columns.Add("SectorOid", typeof(string));
            rfOptimizeResult.Columns.Add("LcName", typeof(string));
            rfOptimizeResult.Columns.Add("AntElectangle", typeof(float));
            rfOptimizeResult.Columns.Add("AntMachangle", typeof(float));
            rfOptimizeResult.Columns.Add("tgtSectorOid", typeof(string));
            rfOptimizeResult.Columns.Add("tgtLcName", typeof(string));
            rfOptimizeResult.Columns.Add("distance", typeof(string));
            rfOptimizeResult.Columns.Add("Advice", typeof(string));

            rfOptimizeResult.Columns[0].Caption = "源扇区Oid";
            rfOptimizeResult.Columns[1].Caption = "源扇区名称";
            rfOptimizeResult.Columns[2].Caption = "内置电子倾角";
            rfOptimizeResult.Columns[3].Caption = "机械物理倾角";
            rfOptimizeResult.Columns[4].Caption = "邻扇区Oid";
            rfOptimizeResult.Columns[5].Caption = "邻区名称";
            rfOptimizeResult.Columns[6].Caption = "站距";
            rfOptimizeResult.Columns[7].Caption = "RF优化建议";

            foreach(DataRow dr in dt.Rows)
            {
                string sectorOid = dr["related_sector"].ToString();
                string tgtSecOid = dr["tgt_related_sector"].ToString();
                string tgtBtsOid = dr["tgt_related_bts"].ToString();
                // Rows missing any of the three oids are skipped without advice, as are rows whose
                // source sector is not found.
                if (sectorOid == string.Empty || tgtSecOid == string.Empty || tgtBtsOid == string.Empty)
                    continue;
                CSector srcSector = Model.CSector.GetById(sectorOid);
                if (srcSector == null)
                    continue;
                // A null distance only suppresses the spacing advice; the tilt check below still
                // runs and carries the null distance into its row.
                float? distance = GetDistance(srcSector.RelatedBts, tgtBtsOid);

                if (distance.HasValue && (distance.Value < 3.8f || distance.Value > 6f))
                {
                    rfOptimizeResult.Rows.Add(new object[] { sectorOid, srcSector.LcName, srcSector.AntElectangle, srcSector.AntMachangle, tgtSecOid,
                    dr["tgt_lc_name"],distance,"RF优化建议：边界基站站距最好达到4公里左右"});
                }

                // Tilt is the sum of the electrical and mechanical angles, e.g. 2 + 3 = 5 passes
                // while 2 + 1 = 3 gets advice.
                float antTilt = srcSector.AntElectangle + srcSector.AntMachangle;
                if (antTilt < 4 || antTilt > 7)
                {
                    rfOptimizeResult.Rows.Add(new object[] { sectorOid, srcSector.LcName, srcSector.AntElectangle, srcSector.AntMachangle, tgtSecOid,
                    dr["tgt_lc_name"],distance,"RF优化建议：边界基站天线倾角不宜太小，一般为4-7度左右"});
                }
            }
            return rfOptimizeResult;
        }

        /// <summary>
        /// Divides the absolute raw distance by 1000 and rounds to two places, e.g. 4237 becomes
        /// 4.24; any exception from the lookup becomes null so one bad pair does not stop the whole
        /// table.
        /// </summary>
        private static float? GetDistance(string bts1, string bts2)
        {
            try
            {
                return (float)Math.Round(Math.Abs(BtsData.GetBtsDistance(bts1, bts2)) / 1000, 2);
            }
            catch
            {
                return null;
            }
        }
    }
}
