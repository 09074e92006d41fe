/*
 * Carrier-level version of the AdjMocking check, which looks for neighbour chains where a
 * carrier's PN reappears at the chain's end. The SQL builders join the table named by
 * tempTableName ({0}) with the first table from GetParaTableName ({1}); only rows from {1} are
 * filtered by time stamp and city. Each builder unions several mixes of the two sources. The
 * FillOtherFields methods then complete each row with carrier frequency, sector position, name and
 * number, endpoint distance and a different-frequency flag. One-way rows hold a two-hop chain, oid
 * to oid2, and two-way rows hold a three-hop chain, oid to oid3.
 */
using System;
using System.Linq;
using RNOP.UIDS.CDMA.Model;
using System.Data;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    public class AdjMockingOnCarr : AdjMocking
    {
        /// <summary>
        /// Fixes this instance to carrier-level adjacency; the CityId set here is formatted into
        /// both SQL builders as placeholder {3}.
        /// </summary>
        public AdjMockingOnCarr(int cityId, int vendorId, int serviceType)
        {
            this.ServiceType = serviceType;
            this.VendorID = vendorId;
            this.AdjLevel = AdjLevelType.Carr;
            this.CityId = cityId;
        }
        /// <summary>
        /// Unions three queries, each finding A→B→C where C has the same PN as A but is a different
        /// carrier. The branches take added then core adjacency, core then added, and added then
        /// added. Example: added carrier 11 (pn 100) pointing to 12, plus core row 12→13 with
        /// tgt_pn 100, gives oid 11, oid1 12, oid2 13. The PNs of A and B must be positive, and
        /// UNION drops duplicate triples across the branches.
        /// </summary>
        protected override string BuildOneWayCheckSql(string tempTableName, string timeStampString)
        {
            string sql = @"
            select distinct addedAdj.carroid as oid,
                addedAdj.pn,
                net.oid oid1,
                net.pn pn1,
                net.tgt_oid oid2,
                net.tgt_pn pn2
              from {0} addedAdj
             inner join {1} net on addedAdj.tgtcarroid = net.oid
             where addedAdj.pn = net.tgt_pn
               and addedAdj.pn > 0 and net.pn > 0
               and addedAdj.carroid <> net.tgt_oid
               and net.time_stamp = {2}
               and net.city_id={3}
            
            union

            select distinct net.oid,
                net.pn,
                net.tgt_oid oid1,
                net.tgt_pn pn1,
                addedAdj.tgtcarroid oid2,
                addedAdj.tgtpn pn2
              from {1} net
             inner join {0} addedAdj on net.tgt_oid = addedAdj.carroid
             where net.pn = addedAdj.tgtpn
               and addedAdj.pn > 0 and net.pn > 0
               and net.oid <> addedAdj.tgtcarroid
               and net.time_stamp = {2}
               and net.city_id={3}
            
            union 

            select distinct first.carroid as oid,
                first.pn,
                second.carroid oid1,
                second.pn pn1,
                second.tgtcarrOid oid2,
                second.tgtPn pn2
              from {0} first
             inner join {0} second on first.tgtcarroid = second.carroid
             where first.pn = second.tgtpn
               and first.pn > 0 and second.pn > 0
               and first.carroid <> second.tgtcarroid
            ";
            // Only the first comma-separated name from GetParaTableName is used as {1}. Values are
            // inserted by string.Format, so timeStampString must already be valid SQL text for the
            // comparison, and the query must contain no other braces.
            string coreTable = GetParaTableName().Split(',')[0];
            string temp = string.Format(sql, tempTableName, coreTable, timeStampString, CityId);
            return temp;
        }

        /// <summary>
        /// Fills the descriptive columns of a one-way row from carrier and sector lookups; the row
        /// must already have every column named here, otherwise the DataRow indexer throws.
        /// </summary>
        protected override void OneWay_FillOtherFields(System.Data.DataRow row)
        {
            CCarr cc = CCarr.GetById(row["oid"].ToString());
            CCarr cc1 = CCarr.GetById(row["oid1"].ToString());
            CCarr cc2 = CCarr.GetById(row["oid2"].ToString());
            if (cc != null)
            {
                row["relatedSector"] = cc.RelatedSector;
                row["carrFreq"] = cc.CarrFreq;
            }
            if (cc1 != null)
            {
                row["relatedSector1"] = cc1.RelatedSector;
                row["carrFreq1"] = cc1.CarrFreq;
            }
            if (cc2 != null)
            {
                row["relatedSector2"] = cc2.RelatedSector;
                row["carrFreq2"] = cc2.CarrFreq;
            }

            // Sector ids are read back from the row rather than from the carriers, so when a
            // carrier was not found the column keeps its previous content; a DBNull value gives an
            // empty string and that sector is skipped.
            string sectorId = row["relatedSector"].ToString();
            string sectorId1 = row["relatedSector1"].ToString();
            string sectorId2 = row["relatedSector2"].ToString();
            CSector sector = null, sector1 = null, sector2 = null;
            if (!string.IsNullOrEmpty(sectorId))
            {
                sector = CSector.GetById(sectorId);
                if (sector != null)
                {
                    row["latitude"] = sector.Lat;
                    row["longitude"] = sector.Lon;
                    row["lcName"] = sector.LcName;
                    row["sectorNo"] = sector.SectorNum;
                }
            }
            if (!string.IsNullOrEmpty(sectorId1))
            {
                sector1 = CSector.GetById(sectorId1);
                if (sector1 != null)
                {
                    row["latitude1"] = sector1.Lat;
                    row["longitude1"] = sector1.Lon;
                    row["lcName1"] = sector1.LcName;
                    row["sectorNo1"] = sector1.SectorNum;
                }
            }
            if (!string.IsNullOrEmpty(sectorId2))
            {
                sector2 = CSector.GetById(sectorId2);
                if (sector2 != null)
                {
                    row["latitude2"] = sector2.Lat;
                    row["longitude2"] = sector2.Lon;
                    row["lcName2"] = sector2.LcName;
                    row["sectorNo2"] = sector2.SectorNum;
                }
            }
            // Distance is measured between the chain's ends, oid and oid2, which are the pair
            // sharing a PN. It is written only when both sectors exist and GetSectorDistance
            // returns a non-negative value; for example, 1234.5 becomes "1234.50".
            if (sector2 != null && sector != null)
            {
                float d = GetSectorDistance(sector, sector2);
                if (d >= 0)
                {
                    row["distance"] = d.ToString("0.00");
                }
            }
            // Compares the end carriers' frequencies as text, so when both are missing the empty
            // strings match and the flag is set to "否".
            if (row["carrFreq"].ToString() != row["carrFreq2"].ToString())
            {
                row["isdifferCarr"] = "是";
            }
            else
            {
                row["isdifferCarr"] = "否";
            }
        }

        /// <summary>
        /// Three-hop version: four unioned queries find A→B→C→D where D's PN equals A's, A differs
        /// from C and from D, and B differs from D. The added table supplies only the first hop,
        /// only the second, only the third, or all three. Example: added 11 (pn 100)→12, core
        /// 12→13, core 13→14 with tgt_pn 100 yields oid 11, oid1 12, oid2 13, oid3 14. The three
        /// hop carriers and the first two target PNs must be positive.
        /// </summary>
        protected override string BuildTwoWayCheckSql(string tempTableName, string timeStampString)
        {
            string sql = @"
                select a.carroid as oid ,
                       a.pn,
                       b.oid       oid1,
                       b.pn        pn1,
                       c.oid       oid2,
                       c.pn        pn2,
                       c.tgt_oid       oid3,
                       c.tgt_pn        pn3
                  from {0} a
                 inner join {1} b on a.tgtcarrOid = b.oid
                 inner join {1} c on b.tgt_oid = c.oid 
                 where b.city_id = {3} and c.city_id = {3}
                   and a.pn = c.tgt_pn
                   and a.pn > 0
                   and b.pn > 0
                   and c.pn > 0
                   and a.tgtPn > 0 and b.tgt_pn > 0 
                   and a.carroid <> b.tgt_oid
                   and b.oid <> c.tgt_oid
                   and a.carroid <> c.tgt_oid
                   and b.time_stamp = {2}
                   and c.time_stamp = {2} 
union
                select a.oid ,
                       a.pn,
                       b.carroid   oid1,
                       b.pn        pn1,
                       c.oid       oid2,
                       c.pn        pn2,
                       c.tgt_oid       oid3,
                       c.tgt_pn        pn3
                  from {1} a
                 inner join {0} b on a.tgt_oid = b.carroid
                 inner join {1} c on b.tgtcarrOid = c.oid 
                 where a.city_id = {3} and c.city_id = {3}
                   and a.pn = c.tgt_pn
                   and a.pn > 0
                   and b.pn > 0
                   and c.pn > 0
                   and a.tgt_pn > 0 and b.tgtPn > 0 
                   and a.oid <> b.tgtcarrOid
                   and b.carroid <> c.tgt_oid
                   and a.oid <> c.tgt_oid
                   and a.time_stamp = {2}
                   and c.time_stamp = {2} 

union
                select a.oid ,
                       a.pn,
                       b.oid       oid1,
                       b.pn        pn1,
                       c.carroid   oid2,
                       c.pn        pn2,
                       c.tgtcarrOid       oid3,
                       c.tgtPn        pn3
                  from {1} a
                 inner join {1} b on a.tgt_oid = b.oid
                 inner join {0} c on b.tgt_oid = c.carroid 
                 where a.city_id = {3} and b.city_id = {3}
                   and a.pn = c.tgtpn
                   and a.pn > 0
                   and b.pn > 0
                   and c.pn > 0
                   and a.tgt_pn > 0 and b.tgt_pn > 0 
                   and a.oid <> b.tgt_oid
                   and b.oid <> c.tgtcarrOid
                   and a.oid <> c.tgtcarrOid
                   and a.time_stamp = {2}
                   and b.time_stamp = {2}

union
                select a.carroid        oid,
                       a.pn,
                       b.carroid       oid1,
                       b.pn             pn1,
                       c.carroid       oid2,
                       c.pn             pn2,
                       c.tgtcarrOid     oid3,
                       c.tgtPn        pn3
                  from {0} a
                 inner join {0} b on a.tgtcarrOid = b.carroid
                 inner join {0} c on b.tgtcarrOid = c.carroid
                 where 
                   a.pn = c.tgtPn
                   and a.pn > 0
                   and b.pn > 0
                   and c.pn > 0
                   and a.tgtPn > 0 and b.tgtPn > 0 
                   and a.carroid <> b.tgtcarrOid
                   and b.carroid <> c.tgtcarrOid
                   and a.carroid <> c.tgtcarrOid

            ";
            // Same table choice and string.Format rules as the one-way builder.
            string coreTable = GetParaTableName().Split(',')[0];
            string temp = string.Format(sql, tempTableName, coreTable, timeStampString, CityId);
            return temp;
        }

        /// <summary>
        /// Two-way counterpart of OneWay_FillOtherFields, filling the same groups of columns for
        /// four carriers; it likewise needs the columns with suffix 3 to exist in the row.
        /// </summary>
        protected override void TwoWay_FillOtherFields(System.Data.DataRow row)
        {
            CCarr cc = CCarr.GetById(row["oid"].ToString());
            CCarr cc1 = CCarr.GetById(row["oid1"].ToString());
            CCarr cc2 = CCarr.GetById(row["oid2"].ToString());
            CCarr cc3 = CCarr.GetById(row["oid3"].ToString());
            if (cc != null)
            {
                row["relatedSector"] = cc.RelatedSector;
                row["carrFreq"] = cc.CarrFreq;
            }
            if (cc1 != null)
            {
                row["relatedSector1"] = cc1.RelatedSector;
                row["carrFreq1"] = cc1.CarrFreq;
            }
            if (cc2 != null)
            {
                row["relatedSector2"] = cc2.RelatedSector;
                row["carrFreq2"] = cc2.CarrFreq;
            }
            if (cc3 != null)
            {
                row["relatedSector3"] = cc3.RelatedSector;
                row["carrFreq3"] = cc3.CarrFreq;
            }

            string sectorId = row["relatedSector"].ToString();
            string sectorId1 = row["relatedSector1"].ToString();
            string sectorId2 = row["relatedSector2"].ToString();
            string sectorId3 = row["relatedSector3"].ToString();
            CSector sector = null, sector1 = null, sector2 = null, sector3 = null;
            if (!string.IsNullOrEmpty(sectorId))
            {
                sector = CSector.GetById(sectorId);
                if (sector != null)
                {
                    row["latitude"] = sector.Lat;
                    row["longitude"] = sector.Lon;
                    row["lcName"] = sector.LcName;
                    row["sectorNo"] = sector.SectorNum;
                }
            }
            if (!string.IsNullOrEmpty(sectorId1))
            {
                sector1 = CSector.GetById(sectorId1);
                if (sector1 != null)
                {
                    row["latitude1"] = sector1.Lat;
                    row["longitude1"] = sector1.Lon;
                    row["lcName1"] = sector1.LcName;
                    row["sectorNo1"] = sector1.SectorNum;
                }
            }
            if (!string.IsNullOrEmpty(sectorId2))
            {
                sector2 = CSector.GetById(sectorId2);
                if (sector2 != null)
                {
                    row["latitude2"] = sector2.Lat;
                    row["longitude2"] = sector2.Lon;
                    row["lcName2"] = sector2.LcName;
                    row["sectorNo2"] = sector2.SectorNum;
                }
            }
            if (!string.IsNullOrEmpty(sectorId3))
            {
                sector3 = CSector.GetById(sectorId3);
                if (sector3 != null)
                {
                    row["latitude3"] = sector3.Lat;
                    row["longitude3"] = sector3.Lon;
                    row["lcName3"] = sector3.LcName;
                    row["sectorNo3"] = sector3.SectorNum;
                }
            }
            // Here the measured ends are oid and oid3, the two carriers whose PNs match.
            if (sector3 != null && sector != null)
            {
                float d = GetSectorDistance(sector, sector3);
                if (d >= 0)
                {
                    row["distance"] = d.ToString("0.00");
                }
            }
            // The frequency comparison is likewise between the chain ends, oid and oid3.
            if (row["carrFreq"].ToString() != row["carrFreq3"].ToString())
            {
                row["isdifferCarr"] = "是";
            }
            else
            {
                row["isdifferCarr"] = "否";
            }

        }

    }
}
