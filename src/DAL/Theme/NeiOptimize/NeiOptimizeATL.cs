/*
 * Builds SQL text for neighbour-cell checks and queries on vendor 4 data, overriding the template
 * methods of NeiOptimizeBase. Each method only builds a string and runs nothing: it fills a
 * verbatim template with string.Format, with the table name from GetParaTableName, an optional
 * restriction to chosen elements, a time_stamp condition repeated for every aliased table, and
 * optional city, district, BSC and carrier filters. The restriction is either a join to a
 * temporary table or an IN list. The checks cover PN clashes one and two hops away, equal PNs, PN
 * mismatches against ne_sector_c, self-neighbours, PN increment, and BSC, city and vendor borders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 基于阿朗的邻区优化DAL
    /// </summary>
    public class NeiOptimizeATL : NeiOptimizeBase
    {
        /// <summary>
        /// VendorID must be set before AdjLevel because GetDefaultAdjLevel is given VendorID;
        /// swapping the two lines would pass the previous value.
        /// </summary>
        public NeiOptimizeATL()
        {
            // The literal 4 also appears as the constant vendor_id column in both neighbour-list
            // queries and in the tgt_vendor_id filter of BuildSql_AdjBordersOnVendor, so a change
            // here has to be carried there as well.
            VendorID = 4;
            AdjLevel = NeiOptimizeBaseHelper.GetDefaultAdjLevel(VendorID);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so vendor and adjacency level are set before
        /// ServiceType.
        /// </summary>
        public NeiOptimizeATL(int serviceType)
            :this()
        {
            ServiceType = serviceType;
        }

        #region 添加了时间戳条件的方法
        /// <summary>
        /// Finds one-hop PN clashes by self-joining the parameter table: sector a lists neighbour
        /// b, and one of b's own neighbours has a's PN without being a. For example, a has PN 120,
        /// lists b, and b lists x with PN 120 and x different from a; that gives one row describing
        /// a, b and x.
        /// </summary>
        protected override string BuildOneWayCheckSql(NeJoinOrIn neJoinOrIn, Nullable<int> cityId, string timeStampString, Nullable<int> carrFreq)
        {
            string joinPart = string.Empty;
            // SqlPart is read as a table name for a join and as the inside of an IN list
            // otherwise. Any other build type leaves both parts empty, so no element restriction
            // applies.
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                joinPart = string.Format("inner join {0} c on c.oid = a.oid", neJoinOrIn.SqlPart);
            }

            string inExp = string.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                inExp = string.Format("and a.oid in ({0})", neJoinOrIn.SqlPart);
            }

            string carrFreqInfo = string.Empty;
            // The placeholders are filled as follows: {0} is the parameter table, used for both
            // aliases; {1} is the temp-table join; {2} is the time stamp required on a and b
            // alike, so both hops come from one snapshot; {3} is the city; {5} is the IN list.
            // Rows whose PN on either side is not positive never match.
            string sql = @"
            select {4} a.oid relatedSector,
                   a.Lc_name lcName,
                   a.pn,
                   a.sector_id sectorNo,
                   
                   b.oid relatedSector1,
                   b.Lc_name lcName1,
                   b.pn pn1,
                   b.sector_id sectorNo1,
                   
                   b.tgt_oid relatedSector2,
                   b.tgt_Lc_name lcName2,
                   b.tgt_pn pn2,
                   b.tgt_sector_id sectorNo2
              from {0} a
             inner join {0} b on a.tgt_oid = b.oid
             {1}
             where a.pn = b.tgt_pn and a.pn > 0 and b.pn > 0
               and a.oid <> b.tgt_oid
               and a.time_stamp = {2}
               and b.time_stamp = {2}
               {3} {5}";
            string cityConstraint = string.Empty;
            // The city restricts only the starting sector a, so the neighbours b and x may lie in
            // another city.
            if (cityId.HasValue)
            {
                cityConstraint = string.Format(" and a.city_id = {0}", cityId.Value);
            }

            string strSql = string.Format(sql, GetParaTableName(), joinPart, timeStampString, cityConstraint, carrFreqInfo, inExp);
            return strSql;
        }

        /// <summary>
        /// Same idea one hop further: a lists b, b lists c, and a neighbour of c has a's PN. The
        /// three inequality tests keep that last sector distinct from a and keep the chain from
        /// folding back onto a or b. The temp table is aliased d because c is taken by the third
        /// copy of the parameter table.
        /// </summary>
        protected override string BuildTwoWayCheckSql(NeJoinOrIn neJoinOrIn, Nullable<int> cityId, string timeStampString, Nullable<int> carrFreq)
        {
            string joinPart = string.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                joinPart = string.Format("inner join {0} d on d.oid = a.oid", neJoinOrIn.SqlPart);
            }

            string inExp = string.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                inExp = string.Format(" and a.oid in ({0})", neJoinOrIn.SqlPart);
            }

            string carrFreqInfo = string.Empty;
            string sql = @"
                select {4} a.oid relatedSector,
                       a.Lc_name lcName,
                       a.pn,
                       a.sector_id sectorNo,
                       
                       b.oid       relatedSector1,
                       b.Lc_name   lcName1,
                       b.pn        pn1,
                       b.sector_id sectorNo1,
                       
                       c.oid       relatedSector2,
                       c.Lc_name   lcName2,
                       c.pn        pn2,
                       c.sector_id sectorNo2,
                       
                       c.tgt_oid       relatedSector3,
                       c.tgt_Lc_name   lcName3,
                       c.tgt_pn        pn3,
                       c.tgt_sector_id sectorNo3
                  from {0} a
                 inner join {0} b on a.tgt_oid = b.oid
                 inner join {0} c on b.tgt_oid = c.oid
                 {1}
                 where a.pn = c.tgt_pn
                   and a.pn > 0
                   and b.pn > 0
                   and c.pn > 0
                   and a.tgt_pn > 0 and b.tgt_pn > 0 
                   and a.oid <> b.tgt_oid
                   and b.oid <> c.tgt_oid
                   and a.oid <> c.tgt_oid
                   and a.time_stamp = {2}
                   and b.time_stamp = {2}
                   and c.time_stamp = {2}
                   {3} {5}";

            // As in the one-way check, the city applies to the starting sector a only.
            string cityConstraint = string.Empty;
            if (cityId.HasValue)
            {
                cityConstraint = string.Format(" and a.city_id = {0}", cityId.Value);

            }

            string strSql = string.Format(sql, GetParaTableName(), joinPart, timeStampString, cityConstraint, carrFreqInfo, inExp);
            return strSql;
        }

        /// <summary>
        /// Reports neighbour rows where a sector and its listed neighbour have the same positive
        /// PN. Rows listing the sector as its own neighbour are excluded here and returned by
        /// BuildCheckSameOidSql instead. The temp table is joined only when isEntireCity is false.
        /// </summary>
        protected override string BuildCheckSamePNSql(string tempTableName, Nullable<int> cityId, string timeStampString, Nullable<int> carrFreq, bool isEntireCity)
        {
            string joinPart = string.Empty;
            if (!isEntireCity)
            {
                joinPart = string.Format("inner join {0} b on b.oid = a.oid", tempTableName);
            }

            // An is_extnbr of 0 maps to '否' and any other value to '是'. {4} receives the adjacency
            // priority column name from NeiOptimizeBaseHelper.
            string sql = @"
            select city_id,
                   a.oid relatedSector,
                   Lc_name,
                   related_msc related_omc,
                   related_bsc,
                   related_bts,
                   pn,

                   tgt_oid tgtRelatedSector,
                   tgt_Lc_name,
                   tgt_related_msc tgt_related_omc,
                   tgt_related_bsc,
                   tgt_related_bts,
                   case is_extnbr when 0 then '否' else '是' end is_extnbr,
                   {4} adj_prior,
                   tgt_pn
              from {0} a
             {1}
             where pn = tgt_pn and pn > 0 and a.oid <> tgt_oid
               and time_stamp = {2}
               {3}";
            string cityStr = string.Empty;
            if (cityId.HasValue)
                cityStr = string.Format(" and a.city_id = {0}", cityId.Value);

            string strSql = string.Format(sql, GetParaTableName(), joinPart, timeStampString, cityStr, NeiOptimizeBaseHelper.GetAdjCellPriorColName());
            return strSql;
        }

        /// <summary>
        /// Compares the PN stored in a neighbour row (a.tgt_pn) with the PN that ne_sector_c holds
        /// for the target sector at the same time stamp. For example, tgt_pn 48 against a current
        /// PN of 52 gives a row with tgtPN1 48 and tgtPN2 52.
        /// </summary>
        protected override string BuildCheckPNErrorSql(string tempTableName, Nullable<int> cityId, string timeStampString, Nullable<int> carrFreq, bool isEntireCity)
        {
            string joinPart = string.Empty;
            if (!isEntireCity)
            {
                joinPart = string.Format("inner join {0} d on d.oid = a.oid", tempTableName);
            }

            // When ne_sector_c has no row for the target, c.pn is NULL and the <> test is not
            // true, so such rows drop out despite the outer join. distinct then collapses repeated
            // rows.
            string sql = @"
                select distinct 
                       a.city_id cityID,
                       a.oid RelatedSector,
                       a.lc_name lcName,
                       a.related_bts relatedBts,
                       a.related_bsc relatedBsc,
                       a.pn pn1,

                       a.tgt_city_Id tgtCityID,
                       a.tgt_oid tgtRelatedSector,
                       a.tgt_lc_name tgtLcName,
                       a.tgt_related_bts tgtRelatedBts,
                       a.tgt_related_bsc tgtRelatedBsc,
                       a.tgt_pn tgtPN1,
                       case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       a.{4}  adj_prior,
                       c.pn tgtPN2
                  from {0} a
                  {1}
                  left outer join ne_sector_c c on a.tgt_oid = c.oid and c.time_stamp = {2}
                 where  a.tgt_pn <> c.pn
                   and a.time_stamp = {2} 
                   {3}";
            string cityStr = string.Empty;
            if (cityId.HasValue)
                cityStr = string.Format(" and a.city_id = {0}", cityId.Value);

            string strSql = string.Format(sql, GetParaTableName(), joinPart, timeStampString, cityStr, NeiOptimizeBaseHelper.GetAdjCellPriorColName());
            return strSql;
        }

        /// <summary>
        /// Lists neighbour rows filtered on the source side. A null or empty levelId, or "L00611",
        /// selects the template keyed on sector OIDs. "L00607" selects the template in which a.oid
        /// is a carrier and related_sector its sector. Any other level throws before any SQL is
        /// formatted. {0} is GetParaTableName(levelId), {1}-{3} are joins, {4} is the time stamp,
        /// {5}-{9} are filter conditions and {10}-{12} are IN lists.
        /// </summary>
        protected override string BuildQueryAdjCellsSql(ObjFilter filter, NeJoinOrIn btsJoinOrIn, NeJoinOrIn sectorJoinOrIn, NeJoinOrIn carrJoinOrIn, string timeStampString, bool? isExternalAdj, string levelId, NeiOptimizeCarrType carrType)
        {
            string cityCondition = string.Empty;
            // Each filter array adds its IN clause only when it is non-null and non-empty. An
            // empty array therefore means no restriction, not zero rows.
            if (filter.CityID != null && filter.CityID.Length > 0)
            {
                cityCondition = string.Format(" and a.city_id in ({0})", NeiOptimizeBaseHelper.JoinArray<uint>(filter.CityID));
            }

            string distCondition = string.Empty;
            if (filter.DistrictID != null && filter.DistrictID.Length > 0)
            {
                distCondition = string.Format(" and a.district_id in ({0})", NeiOptimizeBaseHelper.JoinArray<uint>(filter.DistrictID));
            }

            string bscCondition = string.Empty;
            if (filter.BscOid != null && filter.BscOid.Length > 0)
            {
                // Single quotes inside each BSC OID are doubled before the values are wrapped in
                // quotes, and null entries stay null. For example, B1 and O'X become " and
                // a.related_bsc in ('B1','O''X')".
                string[] safeBscOids = filter.BscOid.Select(b => b == null ? null : b.Replace("'", "''")).ToArray();
                bscCondition = string.Format(" and a.related_bsc in ('{0}')", NeiOptimizeBaseHelper.JoinArray<string>(safeBscOids, "','"));
            }

            string extCondition = string.Empty;
            // A null isExternalAdj adds no filter; true compares with 1 and false with 0.
            if (isExternalAdj.HasValue)
                extCondition = string.Format(" and a.is_extnbr = {0}", (isExternalAdj.Value ? 1 : 0));

            string tmpBtsJoin = string.Empty;
            string tmpSectorJoin = string.Empty;
            string tmpCarrOidJoin = string.Empty;
            string tmpBtsInExp = string.Empty;
            string tmpSectorInExp = string.Empty;
            string tmpCarrOidInExp = string.Empty;

            // The base station filter uses alias b joined on related_bts, or an IN list on the
            // same column. It is chosen the same way at both levels.
            if (btsJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                tmpBtsJoin = string.Format(" inner join {0} b on b.oid = a.related_bts", btsJoinOrIn.SqlPart);
            }
            else if (btsJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                tmpBtsInExp = string.Format(" and a.related_bts in ({0})", btsJoinOrIn.SqlPart);
            }

            string extraConditions = string.Empty;//额外查询条件
            string strSql = null;//查询sql
            if (string.IsNullOrEmpty(levelId) || levelId == "L00611")
            {
                #region 基站级邻区
                // This template stops at {11}, so the carrier IN list passed as the thirteenth
                // argument is ignored by string.Format; it stays empty in this branch anyway, as
                // does extraConditions.
                strSql = @"                        
                        select a.oid related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               sector_id,
                               lc_name,
                               pn,
                               adj_no,
                               4 vendor_id,
                               tgt_oid tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_vendor_id,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_pn,
                               tgt_lc_name
                          from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9}  {10} {11}";

                // At this level a row's oid is the sector itself, so the sector filter compares
                // a.oid.
                if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                {
                    tmpSectorJoin = string.Format(" inner join {0} s on s.oid = a.oid", sectorJoinOrIn.SqlPart);
                }
                else if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                {
                    tmpSectorInExp = string.Format(" and a.oid in ({0})", sectorJoinOrIn.SqlPart);
                }
                #endregion
            }
            else if (levelId == "L00607")
            {
                #region 载频级邻区
                // Carrier-level rows alias related_sector_lcName to lc_name and emit vendor_id, so
                // both templates share those output column names.
                strSql = @"                        
                        select a.oid,
                               related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               sector_id,
                               carr_id,
                               carr_freq,
                               related_sector_lcName lc_name,
                               4 vendor_id,
                               pn,
                               
                               adj_no,
                               tgt_oid,
                               tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_vendor_id,
                               tgt_pn,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_related_sector_lcName tgt_lc_name,
                               tgt_carr_id,
                               tgt_carr_freq
                         from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9}  {10} {11} {12}";
                // Here the sector filter moves to a.related_sector, because a.oid now holds the
                // carrier.
                if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                {
                    tmpSectorJoin = string.Format(" inner join {0} s on s.oid = a.related_sector", sectorJoinOrIn.SqlPart);
                }
                else if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                {
                    tmpSectorInExp = string.Format(" and a.related_sector in ({0})", sectorJoinOrIn.SqlPart);
                }

                // The carrier frequency filter exists only at this level. It fills slot {8}, which
                // the template surrounds with spaces.
                if (filter.CarrFreq.HasValue)
                {
                    extraConditions = string.Format("and a.carr_freq = {0}", filter.CarrFreq.Value);
                }

                // The carrier filter compares a.oid, which at this level is the carrier's own OID.
                if (carrJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                {
                    tmpCarrOidJoin = string.Format(" inner join {0} r on r.oid = a.oid", carrJoinOrIn.SqlPart);
                }
                else if (carrJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                {
                    tmpCarrOidInExp = string.Format(" and a.oid in ({0})", carrJoinOrIn.SqlPart);
                }
                #endregion
            }
            else
            {
                throw new Exception("阿郎不支持当前的邻区级别" + levelId);
            }

            // The argument order must follow the placeholder numbers in both templates; inserting
            // a new argument shifts every later slot.
            string result = string.Format(strSql,
                                   GetParaTableName(levelId),
                                          tmpBtsJoin,
                                          tmpSectorJoin,
                                          tmpCarrOidJoin,
                                          timeStampString,
                                          cityCondition,
                                          distCondition,
                                          bscCondition,
                                          extraConditions,
                                          extCondition,
                                          tmpBtsInExp,
                                          tmpSectorInExp,
                                          tmpCarrOidInExp);
            return result;
        }

        /// <summary>
        /// Mirrors BuildQueryAdjCellsSql, but every filter applies to the target side of the row
        /// (tgt_city_id, tgt_district_id, tgt_related_bsc, tgt_related_bts and so on), while
        /// is_extnbr is still read from the row itself. Element restrictions are always joins to
        /// the given table names and never IN lists. Each join is added whenever the matching
        /// filter array is non-empty. Both templates end at {9}.
        /// </summary>
        protected override string BuildQueryAdjCellsSqlByTargetNe(ObjFilter filter, string tmpBtsTableName, string tmpSectorTableName, string tmpCarrOidTableName, string timeStampString,
                                                                         bool? isExternalAdj, string levelId)
        {
            string cityCondition = string.Empty;
            if (filter.CityID != null && filter.CityID.Length > 0)
            {
                cityCondition = string.Format(" and a.tgt_city_id in ({0})", NeiOptimizeBaseHelper.JoinArray<uint>(filter.CityID));
            }

            string distCondition = string.Empty;
            if (filter.DistrictID != null && filter.DistrictID.Length > 0)
            {
                distCondition = string.Format(" and a.tgt_district_id in ({0})", NeiOptimizeBaseHelper.JoinArray<uint>(filter.DistrictID));
            }

            string bscCondition = string.Empty;
            if (filter.BscOid != null && filter.BscOid.Length > 0)
            {
                // Single quotes are doubled as on the source side, here against tgt_related_bsc.
                string[] safeBscOids = filter.BscOid.Select(b => b == null ? null : b.Replace("'", "''")).ToArray();
                bscCondition = string.Format(" and a.tgt_related_bsc in ('{0}')", NeiOptimizeBaseHelper.JoinArray<string>(safeBscOids, "','"));
            }

            string extCondition = string.Empty;
            if (isExternalAdj.HasValue)
                extCondition = string.Format(" and a.is_extnbr = {0}", (isExternalAdj.Value ? 1 : 0));

            string tmpBtsJoin = string.Empty;
            string tmpSectorJoin = string.Empty;
            string tmpCarrOidJoin = string.Empty;
            // The join is added when filter.BtsOid has entries, regardless of what tmpBtsTableName
            // holds.
            if (filter.BtsOid != null && filter.BtsOid.Length > 0)
            {
                tmpBtsJoin = string.Format(" inner join {0} b on b.oid = a.tgt_related_bts", tmpBtsTableName);
            }



            string extraConditions = string.Empty;//额外查询条件
            string strSql = null;//查询sql
            if (string.IsNullOrEmpty(levelId) || levelId == "L00611")
            {
                #region 基站级邻区
                strSql = @"                        
                        select a.oid related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               sector_id,
                               lc_name,
                               pn,
                               adj_no,
                               4 vendor_id,
                               tgt_oid tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_vendor_id,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_pn,
                               tgt_lc_name
                          from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9}";

                // At the sector level the target sector is tgt_oid itself.
                if (filter.SectorOid != null && filter.SectorOid.Length > 0)
                {
                    tmpSectorJoin = string.Format(" inner join {0} s on s.oid = a.tgt_oid", tmpSectorTableName);
                }
                #endregion
            }
            else if (levelId == "L00607")
            {
                #region 载频级邻区
                strSql = @"                        
                        select a.oid,
                               related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               sector_id,
                               carr_id,
                               carr_freq,
                               related_sector_lcName lc_name,
                               4 vendor_id,
                               pn,
                               
                               adj_no,
                               tgt_oid,
                               tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_vendor_id,
                               tgt_pn,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_related_sector_lcName tgt_lc_name,
                               tgt_carr_id,
                               tgt_carr_freq
                         from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9}";
                // At the carrier level tgt_oid is the target carrier, so sectors are matched
                // through tgt_related_sector and carriers through tgt_oid below.
                if (filter.SectorOid != null && filter.SectorOid.Length > 0)
                {
                    tmpSectorJoin = string.Format(" inner join {0} s on s.oid = a.tgt_related_sector", tmpSectorTableName);
                }

                if (filter.CarrFreq.HasValue)
                {
                    extraConditions = string.Format("and a.tgt_carr_freq = {0}", filter.CarrFreq.Value);
                }

                if (filter.CarrOid != null && filter.CarrOid.Length > 0)
                {
                    tmpCarrOidJoin = string.Format(" inner join {0} r on r.oid = a.tgt_oid", tmpCarrOidTableName);
                }
                #endregion
            }
            else
            {
                throw new Exception("阿郎不支持当前的邻区级别" + levelId);
            }

            // The ten arguments fill {0}-{9} in order.
            string result = string.Format(strSql,
                                   GetParaTableName(levelId),
                                          tmpBtsJoin,
                                          tmpSectorJoin,
                                          tmpCarrOidJoin,
                                          timeStampString,
                                          cityCondition,
                                          distCondition,
                                          bscCondition,
                                          extraConditions,
                                          extCondition);
            return result;
        }

        /// <summary>
        /// Returns neighbour pairs whose two sectors belong to different BSCs, with the source
        /// sector in cityId. The city is always applied because cityId is not nullable. The temp
        /// table is joined only when isEntireCity is false.
        /// </summary>
        public override string BuildQueryBscBorderSql(string tempTableName, string timeStampString, bool isEntireCity, int cityId)
        {
            string join = string.Empty;
            if (!isEntireCity)
            {
                join = string.Format("inner join {0} b on a.oid = b.oid", tempTableName);
            }

            string sql = @"
                select a.oid related_sector,
                       lc_name,
                       related_bts,
                       related_bsc,
                       related_msc,
                       pn,
                       a.tgt_oid tgt_related_sector,
                       tgt_lc_name,
                       tgt_related_bts,
                       tgt_related_msc,
                       tgt_pn
                  from {0} a {1}
                  where a.time_stamp = {2} 
                        and a.city_id = {3}
                        and related_bsc <> tgt_related_bsc";
            
            string strSql = string.Format(sql, GetParaTableName(), join, timeStampString, cityId);
            return strSql;
        }

        /// <summary>
        /// Returns neighbour pairs whose source sector is in cityId and whose target lies in any
        /// other city.
        /// </summary>
        public override string BuildQueryCityBorderSql(string tempTableName, string timeStampString, bool isEntireCity, int cityId)
        {
            string join = string.Empty;
            if (!isEntireCity)
            {
                join = string.Format("inner join {0} b on a.oid = b.oid", tempTableName);
            }

            string sql = @"
                select city_id,
                       a.oid related_sector,
                       lc_name,
                       related_bts,
                       related_bsc,
                       related_msc,
                       pn,
                       tgt_city_id,
                       tgt_oid tgt_related_sector,
                       tgt_lc_name,
                       tgt_related_bts,
                       tgt_related_msc,
                       tgt_pn
                  from {0} a {1}
                  where time_stamp = {2} 
                    and city_id = {3} 
                    and city_id <> tgt_city_id";
            string strSql = string.Format(sql, GetParaTableName(), join, timeStampString, cityId);
            return strSql;
        }
        #endregion
        #region PN增量相关实现
        /// <summary>
        /// Looks up the PN increment parameter through GetPN_INCParaId and PlatParaAttrDef. It
        /// throws if the definition is missing or its LevelId is not "L00604", so the parameter
        /// table can be joined on sector OIDs.
        /// </summary>
        protected override string BuildCheckPn_IncSql(string tempTableName, string timeStampString, int cityId, bool isEntireCity)
        {
            string pn_inc_ParaId = GetPN_INCParaId();

            PlatParaAttrDef paraDef = PlatParaAttrDef.GetById(pn_inc_ParaId);
            if (paraDef == null)
            {
                throw new Exception(string.Format("阿朗扇区级PN偏置增量参数{0}不存在！", pn_inc_ParaId));
            }

            if (paraDef.LevelId != "L00604")
            {
                throw new Exception(string.Format("阿朗PN偏置增量参数{0}不是扇区级参数，不能进行运算！", pn_inc_ParaId));
            }

            string joinPart = string.Empty;
            if (!isEntireCity)
            {
                joinPart = string.Format("inner join {0} b on b.oid = a.oid", tempTableName);
            }

            // Each neighbour row is joined to the parameter's own table on the target sector,
            // where the increment field is non-null and has the same time stamp. {5} is that
            // table, {6} its field, {7} the expression built below, and a row is returned when
            // that expression is greater than 0.
            string sql = @"
            select a.city_id,
                   a.oid relatedSector,
                   a.Lc_name,
                   a.related_msc related_omc,
                   a.related_bsc,
                   a.related_bts,
                   a.pn,

                   a.tgt_oid tgtRelatedSector,
                   a.tgt_Lc_name,
                   a.tgt_related_msc tgt_related_omc,
                   a.tgt_related_bsc,
                   a.tgt_related_bts,
                   case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                   a.{4} adj_prior,
                   a.tgt_pn,
                   c.{6} PN_INC
              from {0} a
              {1}
              inner join {5} c on a.tgt_oid = c.oid and c.{6} is not null
             where a.pn > 0 and a.tgt_pn > 0
               and a.time_stamp = {2} and c.time_stamp = {2} and {7} > 0
               {3}";

            // AdoNetHelper builds the expression from a.tgt_pn and the target's increment field,
            // so its SQL dialect matches the connection.
            string modFunction = AdoNetHelper.Instance.GetModFuncExpression("a.tgt_pn", "c." + paraDef.FieldName);

            string cityStr = string.Format(" and a.city_id = {0}", cityId);

            string strSql = string.Format(sql, GetParaTableName(), joinPart, timeStampString, cityStr,
                NeiOptimizeBaseHelper.GetAdjCellPriorColName(),
                 paraDef.TableName,
                 paraDef.FieldName, modFunction);
            return strSql;
        }

        /// <summary>
        /// Runs the same parameter lookup and validation, then returns each sector's non-null
        /// increment value straight from the parameter table. The format arguments here run field,
        /// city, time stamp in slots {2}, {3} and {4}, an order that differs from the other
        /// methods.
        /// </summary>
        protected override string BuildQueryPn_IncSql(string tempTableName, string timeStampString, int cityId, bool isEntireCity)
        {
            string pn_inc_ParaId = GetPN_INCParaId();

            PlatParaAttrDef paraDef = PlatParaAttrDef.GetById(pn_inc_ParaId);
            if (paraDef == null)
            {
                throw new Exception(string.Format("阿朗扇区级PN偏置增量参数{0}不存在！", pn_inc_ParaId));
            }

            if (paraDef.LevelId != "L00604")
            {
                throw new Exception(string.Format("阿朗PN偏置增量参数{0}不是扇区级参数，不能进行运算！", pn_inc_ParaId));
            }

            string joinPart = string.Empty;
            if (!isEntireCity)
            {
                joinPart = string.Format("inner join {0} b on b.oid = a.oid", tempTableName);
            }

            string sql = @"
            select a.oid,
                   a.{2} PN_INC
              from {0} a
              {1} 
             where a.time_stamp = {4} and a.city_id = {3} and a.{2} is not null";


            string strSql = string.Format(sql, paraDef.TableName, joinPart, paraDef.FieldName, cityId, timeStampString);
            return strSql;
        }
        #endregion

        /// <summary>
        /// Returns neighbour rows in which a sector lists itself as its own neighbour (a.oid =
        /// a.tgt_oid), limited to positive PNs and to cityId.
        /// </summary>
        protected override string BuildCheckSameOidSql(string tmpTableName, int cityId, string timeStampString, bool isEntireCity)
        {
            string joinPart = string.Empty;
            if (!isEntireCity)
            {
                joinPart = string.Format("inner join {0} b on b.oid = a.oid", tmpTableName);
            }

            string sql = @"
            select city_id,
                   a.oid relatedSector,
                   Lc_name,
                   related_msc related_omc,
                   related_bsc,
                   related_bts,
                   pn,

                   a.tgt_oid tgtRelatedSector,
                   tgt_Lc_name,
                   tgt_related_msc tgt_related_omc,
                   tgt_related_bsc,
                   tgt_related_bts,
                   case is_extnbr when 0 then '否' else '是' end is_extnbr,
                   {4} adj_prior,
                   tgt_pn
              from {0} a
             {1}
             where a.oid = a.tgt_oid and pn > 0 
               and time_stamp = {2}
               {3}";
            string cityStr = string.Format(" and a.city_id = {0}", cityId);

            string strSql = string.Format(sql, GetParaTableName(), joinPart, timeStampString, cityStr, NeiOptimizeBaseHelper.GetAdjCellPriorColName());
            return strSql;
        }

        /// <summary>
        /// Builds the increment lookup for one sector, after the same existence and level checks as
        /// the other two increment methods. A change to those checks has to be made in all three.
        /// </summary>
        protected override string GetQuery_PN_INC_Sql(string oid, string timeStampString)
        {
            string pn_inc_ParaId = GetPN_INCParaId();

            PlatParaAttrDef paraDef = PlatParaAttrDef.GetById(pn_inc_ParaId);
            if (paraDef == null)
            {
                throw new Exception(string.Format("阿朗扇区级PN偏置增量参数{0}不存在！", pn_inc_ParaId));
            }

            if (paraDef.LevelId != "L00604")
            {
                throw new Exception(string.Format("阿朗PN偏置增量参数{0}不是扇区级参数，不能进行运算！", pn_inc_ParaId));
            }

            string strSql = "select {0} PN_INC from {1} where oid='{2}' and {0} is not null and time_stamp = {3}";

            // Single quotes are doubled because the OID is placed inside a quoted literal.
            string safeOid = oid == null ? null : oid.Replace("'", "''");
            strSql = string.Format(strSql, paraDef.FieldName, paraDef.TableName, safeOid, timeStampString);
            return strSql;
        }
        #region 使用容缺列策略,来达到更大范围的查询
        /// <summary>
        /// Returns each source sector, once thanks to distinct, that has at least one neighbour row
        /// whose tgt_vendor_id is not 4. Rows with a NULL tgt_vendor_id fail the &lt;&gt; test and
        /// are left out. In this template {3} is the join, {1} the time stamp and {2} the city.
        /// </summary>
        protected override string BuildSql_AdjBordersOnVendor(string tempTableName, Nullable<int> cityId, string timeStampString, Nullable<int> carrFreq, bool isEntireCity)
        {
            string joinPart = string.Empty;
            if (!isEntireCity)
            {
                joinPart = string.Format("inner join {0} c on a.oid = c.oid", tempTableName);
            }
            
            string cityStr = string.Empty;
            if (cityId.HasValue)
                cityStr = string.Format("and a.city_id = {0}", cityId.Value);

            string sql = @"
                select distinct a.oid,
                       a.lc_name lcName,
                       a.oid relatedSector,
                       a.related_bsc relatedBsc,
                       a.related_bts relatedBts,
                       a.sector_id sectorNo,
                       a.pn,
                       a.adj_no adjNo
                  from {0} a
                  {3}
                 where a.time_stamp = {1}
                    {2} and 4 <> tgt_vendor_id
                ";

            string strSql = string.Format(sql, GetParaTableName(), timeStampString,
                cityStr,
                joinPart);
            return strSql;
        }
        #endregion

        /// <summary>
        /// Sums the configured counter columns of perfTableName per source and target pair for one
        /// city and time range. It fills fieldCaptions with a caption for every output alias.
        /// </summary>
        protected override string CreateSwitchTimesOnSectorSql(int cityId, string tmpTable, AlysTime time, string perfTableName, RNOP.UIDS.BLL.Share.Utils.ModCommCfgData fieldConfigData, Dictionary<string, string> fieldCaptions, Nullable<int> carrFreq)
        {
            string fromTable = perfTableName + " a";
            StringBuilder strWhere = new StringBuilder(300);

            // An empty tmpTable leaves a plain "where 1=1" so the following " and" clauses always
            // have something to attach to. Otherwise the temp table is listed in from and matched
            // on oid.
            if (tmpTable.Length > 0)
            {
                fromTable = fromTable + "," + tmpTable + " b ";
                strWhere.Append(" where a.oid = b.oid");
            }
            else
            {
                strWhere.Append(" where 1=1");
            }

            strWhere.AppendFormat(" and a.city_id={0} ", cityId);

            // When hours are selected, the hour column a.s_hour takes part in the time condition;
            // otherwise only start_time is used.
            if ((time.Hours != null) && (time.Hours.Length > 0))
            {
                strWhere.AppendFormat(" and {0}", time.GetTimeWhere("a.s_hour", "a.start_time", "a.start_time"));
            }
            else//没有选择指定时段
            {
                strWhere.AppendFormat(" and {0}", time.GetTimeWhereWithoutHour("a.start_time", "a.start_time"));
            }

            StringBuilder strSql = new StringBuilder(500);
            // lc_name and tgt_lc_name are the OIDs themselves, so grouping by a.oid and a.tgt_oid
            // covers them.
            string fields = " a.oid, a.oid as lc_name,a.related_bsc,a.tgt_oid,a.tgt_oid as tgt_lc_name,a.tgt_related_bsc ";
            strSql.AppendFormat("select {0} ", fields);

            // ItemValue is a comma-separated list of column|alias|caption items. For example,
            // "c1|x|Cap X,c2|y|Cap Y" adds ",sum(nvl(a.c1,0)) as x ,sum(nvl(a.c2,0)) as y" and
            // maps x and y to their captions. An item with fewer than three parts throws
            // IndexOutOfRangeException. An alias already in fieldCaptions makes Dictionary.Add
            // throw ArgumentException.
            string[] items = fieldConfigData.ItemValue.Split(',');
            foreach (string it in items)
            {
                string[] kv = it.Split('|');
                // nvl turns NULL counters into 0, so a missing value does not blank out the sum.
                strSql.AppendFormat(",sum(nvl(a.{0},0)) as {1} ", kv[0], kv[1]);
                fieldCaptions.Add(kv[1], kv[2]);
            }

            strSql.AppendFormat(" from {0} ", fromTable);
            strSql.Append(strWhere);
            // The group by lists every non-aggregated selected column, and rows come back sorted
            // by source and then target OID.
            strSql.Append(" group by a.oid,a.related_bsc,a.tgt_oid,a.tgt_related_bsc \r\n                        order by a.oid, a.tgt_oid");
            return strSql.ToString();
        }
    }
}
