/*
 * Sector-level adjacency checking. It builds SQL that finds PN conflicts along neighbour chains,
 * mixing a temporary table of added adjacencies with the network neighbour table, and then adds
 * location and name details for each sector in a result row. The one-way check looks for a root
 * sector whose neighbour has another neighbour with the root's PN. The two-way check adds one more
 * hop before the matching PN. The overrides receive the temporary table name and a timestamp
 * expression, take the network table from the first entry of GetParaTableName, and use the
 * inherited GetSectorDistance for the root-to-conflict distance.
 */
using System;
using System.Linq;
using System.Data;
using RNOP.UIDS.DAL.Share;
using System.Data.SqlClient;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Model;
using RNOP.UIDS.CustomObjects;
namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    internal class AdjMockingOnSector : AdjMocking
    {
        public AdjMockingOnSector(int cityId, int vendorId,int serviceType)
        {
            ServiceType = serviceType;
            VendorID = vendorId;
            AdjLevel = AdjLevelType.Sector;
            CityId = cityId;
        }

        protected override string BuildOneWayCheckSql(string tempTableName, string timeStampString)
        {
            // Placeholders: {0} is the added-adjacency table (columns tgtoid, tgtpn), {1} the
            // network table (tgt_oid, tgt_pn), {2} the timestamp and {3} the city id. The three
            // branches cover the added link first, the network link first, and both links from the
            // added table. relatedSector2 is always the sector that shares the root's PN and must
            // differ from the root. A PN of 0 or less counts as unset and is excluded. City and
            // timestamp filters apply only to rows of the network table. UNION drops rows that
            // come up in more than one branch.
            string strSql = @"
            select distinct addedAdj.oid as relatedSector,
                addedAdj.pn,
                net.oid relatedSector1,
                net.pn pn1,
                net.tgt_oid relatedSector2,
                net.tgt_pn pn2
              from {0} addedAdj
             inner join {1} net on addedAdj.tgtoid = net.oid
             where addedAdj.pn = net.tgt_pn
               and addedAdj.pn > 0 and net.pn > 0
               and addedAdj.oid <> net.tgt_oid
               and net.time_stamp = {2}
               and net.city_id={3}
            
            union

            select distinct net.oid relatedSector,
                net.pn,
                net.tgt_oid relatedSector1,
                net.tgt_pn pn1,
                addedAdj.tgtoid relatedSector2,
                addedAdj.tgtpn pn2
              from {1} net
             inner join {0} addedAdj on net.tgt_oid = addedAdj.oid
             where net.pn = addedAdj.tgtpn
               and addedAdj.pn > 0 and net.pn > 0
               and net.oid <> addedAdj.tgtoid
               and net.time_stamp = {2}
               and net.city_id={3} 
            
            union 

            select distinct first.oid relatedSector,
                first.pn,
                second.oid relatedSector1,
                second.pn pn1,
                second.tgtOid relatedSector2,
                second.tgtPn pn2
              from {0} first
             inner join {0} second on first.tgtoid = second.oid
             where first.pn = second.tgtpn
               and first.pn > 0 and second.pn > 0
               and first.oid <> second.tgtoid
            
";

            // GetParaTableName returns a comma-separated list whose first entry is used as the
            // network neighbour table.
            string net=GetParaTableName().Split(',')[0];
            string sql = string.Format(strSql, tempTableName, net, timeStampString,CityId);

            return sql;
        }

        /// <summary>
        /// Looks up each of the three sector ids. When an id is empty or no sector is found, its
        /// columns are left untouched. The row must already contain the latitude, longitude, lcName
        /// and sectorNo columns, without a suffix and with suffixes 1 and 2, plus distance;
        /// otherwise the indexer throws.
        /// </summary>
        protected override void OneWay_FillOtherFields(DataRow row)
        {

            string relatedSector = row["relatedSector"].ToString();
            string relatedSector1 = row["relatedSector1"].ToString();
            string relatedSector2 = row["relatedSector2"].ToString();

            CSector rootSector = null;
            CSector relatedSectorModel1 = null;
            CSector relatedSectorModel2 = null;

            if (!string.IsNullOrEmpty(relatedSector))
            {
                rootSector = CSector.GetById(relatedSector);
                if (rootSector != null)
                {
                    row["latitude"] = rootSector.Lat;
                    row["longitude"] = rootSector.Lon;
                    row["lcName"] = rootSector.LcName;
                    row["sectorNo"] = rootSector.SectorNum;
                }
            }

            if (!string.IsNullOrEmpty(relatedSector1))
            {
                relatedSectorModel1 = CSector.GetById(relatedSector1);
                if (relatedSectorModel1 != null)
                {
                    row["latitude1"] = relatedSectorModel1.Lat;
                    row["longitude1"] = relatedSectorModel1.Lon;
                    row["lcName1"] = relatedSectorModel1.LcName;
                    row["sectorNo1"] = relatedSectorModel1.SectorNum;
                }
            }



            if (!string.IsNullOrEmpty(relatedSector2))
            {
                relatedSectorModel2 = CSector.GetById(relatedSector2);
                if (relatedSectorModel2 != null)
                {
                    row["latitude2"] = relatedSectorModel2.Lat;
                    row["longitude2"] = relatedSectorModel2.Lon;
                    row["lcName2"] = relatedSectorModel2.LcName;
                    row["sectorNo2"] = relatedSectorModel2.SectorNum;
                }
            }


            // The distance runs from the root to the sector that shares its PN. It is written only
            // when both sectors were found and the result is not negative, with two decimals, so
            // 1.2 becomes "1.20".
            if (relatedSectorModel2 != null && rootSector != null)
            {
                float distance = GetSectorDistance(rootSector, relatedSectorModel2);
                if (distance >= 0)
                {
                    row["distance"] = distance.ToString("0.00");
                }
            }
        }



        /// <summary>
        /// Each branch follows a chain a → b → c → c's neighbour, whose PN equals a's PN, with all
        /// three sectors different from one another and every PN and neighbour PN above zero. The
        /// four branches place the added-adjacency table ({0}) at the first hop, the second hop,
        /// the third hop, or all three. The network rows in each branch must match city {3} and
        /// timestamp {2}. The all-added branch has no city or timestamp filter, because the
        /// temporary table is joined without them.
        /// </summary>
        protected override string BuildTwoWayCheckSql(string tempTableName, string timeStampString)
        {
            string commonSql = @"
                select a.oid relatedSector,
                       a.pn,
                       b.oid       relatedSector1,
                       b.pn        pn1,
                       c.oid       relatedSector2,
                       c.pn        pn2,
                       c.tgt_oid       relatedSector3,
                       c.tgt_pn        pn3
                  from {0} a
                 inner join {1} b on a.tgtOid = b.oid
                 inner join {1} c on b.tgt_oid = c.oid
             
                 where b.city_id = {3} and c.city_id = {3}
                   and a.pn = c.tgt_pn
                   and a.pn > 0
                   and b.pn > 0
                   and c.pn > 0
                   and a.tgtPn > 0 and b.tgt_pn > 0 
                   and a.oid <> b.tgt_oid
                   and b.oid <> c.tgt_oid
                   and a.oid <> c.tgt_oid
                   and b.time_stamp = {2}
                   and c.time_stamp = {2} 
union
                select a.oid relatedSector,
                       a.pn,
                       b.oid       relatedSector1,
                       b.pn        pn1,
                       c.oid       relatedSector2,
                       c.pn        pn2,
                       c.tgt_oid       relatedSector3,
                       c.tgt_pn        pn3
                  from {1} a
                 inner join {0} b on a.tgt_oid = b.oid
                 inner join {1} c on b.tgtOid = c.oid
                 where a.city_id = {3} and c.city_id = {3}
                   and a.pn = c.tgt_pn
                   and a.pn > 0
                   and b.pn > 0
                   and c.pn > 0
                   and a.tgt_pn > 0 and b.tgtPn > 0 
                   and a.oid <> b.tgtOid
                   and b.oid <> c.tgt_oid
                   and a.oid <> c.tgt_oid
                   and a.time_stamp = {2}
                   and c.time_stamp = {2} 

union
                select a.oid relatedSector,
                       a.pn,
                       b.oid       relatedSector1,
                       b.pn        pn1,
                       c.oid       relatedSector2,
                       c.pn        pn2,
                       c.tgtOid       relatedSector3,
                       c.tgtPn        pn3
                  from {1} a
                 inner join {1} b on a.tgt_oid = b.oid
                 inner join {0} c on b.tgt_oid = c.oid
                 where a.city_id = {3} and b.city_id = {3}
                   and a.pn = c.tgtpn
                   and a.pn > 0
                   and b.pn > 0
                   and c.pn > 0
                   and a.tgt_pn > 0 and b.tgt_pn > 0 
                   and a.oid <> b.tgt_oid
                   and b.oid <> c.tgtOid
                   and a.oid <> c.tgtOid
                   and a.time_stamp = {2}
                   and b.time_stamp = {2}

union
                select a.oid relatedSector,
                       a.pn,
                       b.oid       relatedSector1,
                       b.pn        pn1,
                       c.oid       relatedSector2,
                       c.pn        pn2,
                       c.tgtOid       relatedSector3,
                       c.tgtPn        pn3
                  from {0} a
                 inner join {0} b on a.tgtOid = b.oid
                 inner join {0} c on b.tgtOid = c.oid
                 where 
                   a.pn = c.tgtPn
                   and a.pn > 0
                   and b.pn > 0
                   and c.pn > 0
                   and a.tgtPn > 0 and b.tgtPn > 0 
                   and a.oid <> b.tgtOid
                   and b.oid <> c.tgtOid
                   and a.oid <> c.tgtOid

";
            // As in the one-way check, the first entry of the parameter table list is the network
            // neighbour table.
            string net=GetParaTableName().Split(',')[0];
            string sql = string.Format(commonSql, tempTableName, net, timeStampString,CityId);
            return sql;
        }

        /// <summary>
        /// Same enrichment as the one-way check, extended to a fourth sector, relatedSector3, which
        /// needs latitude3, longitude3, lcName3 and sectorNo3 columns in the row.
        /// </summary>
        protected override void TwoWay_FillOtherFields(DataRow row)
        {


            string relatedSector = row["relatedSector"].ToString();
            string relatedSector1 = row["relatedSector1"].ToString();
            string relatedSector2 = row["relatedSector2"].ToString();
            string relatedSector3 = row["relatedSector3"].ToString();

            CSector rootSector = null;
            CSector relatedSectorModel1 = null;
            CSector relatedSectorModel2 = null;
            CSector relatedSectorModel3 = null;

            if (!string.IsNullOrEmpty(relatedSector))
            {
                rootSector = CSector.GetById(relatedSector);
                if (rootSector != null)
                {
                    row["latitude"] = rootSector.Lat;
                    row["longitude"] = rootSector.Lon;
                    row["lcName"] = rootSector.LcName;
                    row["sectorNo"] = rootSector.SectorNum;
                }
            }

            if (!string.IsNullOrEmpty(relatedSector1))
            {
                relatedSectorModel1 = CSector.GetById(relatedSector1);
                if (relatedSectorModel1 != null)
                {
                    row["latitude1"] = relatedSectorModel1.Lat;
                    row["longitude1"] = relatedSectorModel1.Lon;
                    row["lcName1"] = relatedSectorModel1.LcName;
                    row["sectorNo1"] = relatedSectorModel1.SectorNum;
                }
            }



            if (!string.IsNullOrEmpty(relatedSector2))
            {
                relatedSectorModel2 = CSector.GetById(relatedSector2);
                if (relatedSectorModel2 != null)
                {
                    row["latitude2"] = relatedSectorModel2.Lat;
                    row["longitude2"] = relatedSectorModel2.Lon;
                    row["lcName2"] = relatedSectorModel2.LcName;
                    row["sectorNo2"] = relatedSectorModel2.SectorNum;
                }
            }


            if (!string.IsNullOrEmpty(relatedSector3))
            {
                relatedSectorModel3 = CSector.GetById(relatedSector3);
                if (relatedSectorModel3 != null)
                {
                    row["latitude3"] = relatedSectorModel3.Lat;
                    row["longitude3"] = relatedSectorModel3.Lon;
                    row["lcName3"] = relatedSectorModel3.LcName;
                    row["sectorNo3"] = relatedSectorModel3.SectorNum;

                }
            }



            // The distance is measured from the root to relatedSector3, the end of the chain that
            // reuses the root's PN. It is skipped when either sector is missing or the distance is
            // negative.
            if (relatedSectorModel3 != null && rootSector != null)
            {
                float distance = GetSectorDistance(rootSector, relatedSectorModel3);
                if (distance >= 0)
                {
                    row["distance"] = distance.ToString("0.00");
                }

            }
        }


        
    }
}
