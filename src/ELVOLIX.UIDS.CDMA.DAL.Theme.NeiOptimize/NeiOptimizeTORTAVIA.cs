/*
 * Builds Oracle-style SQL text for a neighbour-optimisation theme bound to vendor id 2, and adds
 * two public entry points for neighbour-distance and handover-count queries. It does this by
 * overriding the SQL-building hooks of NeiOptimizeBase. Most builders follow one pattern: pick a
 * parameter table through GetParaTableName, restrict rows by joining a temporary oid table or by
 * an IN list, append optional city and carrier-frequency clauses, and fill a string.Format
 * template. The PN-increment builders first resolve a parameter definition through PlatParaAttrDef
 * and refuse one that is missing or not at level L00604. The handover queries check
 * JobProgressListener for pause or abort between steps. They build SQL from a comma-and-pipe field
 * configuration and fill a caption dictionary that goes to the executing base method along with
 * the SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RNOP;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace ELVOLIX.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 中兴的邻区优化主题
    /// </summary>
    public class NeiOptimizeTORTAVIA : NeiOptimizeBase
    {
        /// <summary>
        /// Fixes the vendor id at 2 and derives the default adjacency level from it; ServiceType is
        /// not touched here.
        /// </summary>
        public NeiOptimizeTORTAVIA()
        {
            VendorID = 2;
            // Must stay after the VendorID assignment, since GetDefaultAdjLevel is looked up by
            // VendorID; swapping the two lines would fetch the level for the previous VendorID
            // value.
            AdjLevel = NeiOptimizeBaseHelper.GetDefaultAdjLevel(this.VendorID);
        }

        /// <summary>
        /// 构造函数：显式指定业务域。业务域的枚举值参考NeiOptimizeConstObject.ServiceType
        /// </summary>
        /// <param name="serviceType">业务域</param>
        public NeiOptimizeTORTAVIA(int serviceType)
            : this()
        {
            // Chaining to this() first means the vendor id and default adjacency level are already
            // set when the service domain is stored.
            ServiceType = serviceType;
        }

        #region 重叠覆盖过多(中兴)

        /// <summary>
        /// 组装单向外部邻区查询的sql
        /// </summary>
        /// <param name="neJoinOrIn">待查询的扇区网元</param>
        /// <param name="cityId">缩小查询范围的地市oid</param>
        /// <param name="timeStampString">时间戳条件</param>
        /// <param name="carrFreq">载频号，为null时不限制载频</param>
        /// <returns>返回源载扇、一级邻区及其后向邻区的oid、扇区、名称、PN、扇区序号和载频</returns>
        protected override string BuildOneWayCheckSql(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString, int? carrFreq)
        {
            // Stays empty unless the sector set arrives as a temporary table; alias c is free here
            // because this query only self-joins the parameter table as a and b.
            string joinTables = string.Empty;

            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                joinTables = string.Format("inner join {0} c on c.oid = a.related_sector", neJoinOrIn.SqlPart);
            }

            // In IN-list mode the oid list goes straight into the WHERE clause instead of a join.
            // For EntireCity neither joinTables nor inPart is set, so only the city, time-stamp
            // and frequency clauses restrict rows.
            string inPart = String.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                inPart = string.Format(" and a.related_sector in ({0})", neJoinOrIn.SqlPart);
            }

            //如果扇区oid过多或者是需要查询全部地市，那么使用省优化的查询语句。之所以将sql间隔开，完全是为了易读
            string hints = string.Empty;
            // Boundary example: 101 oids in a temp table get the full-scan hints, while exactly
            // 100 oids get none unless the build type is EntireCity.
            if (neJoinOrIn.CellOidCount > 100 || neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.EntireCity)
            {
                hints = "/*+full(a) full(b)*/";
            }

            // Self-joins the parameter table. Row a is a carrier's neighbour entry and row b is
            // the entry of that neighbour, so b.tgt_* is the neighbour's neighbour. A row is
            // returned when that second-hop target has the source PN but is not the source carrier
            // itself. Example: carrier A with PN 120 lists B, and B lists C with tgt_pn 120 where
            // C is not A; this gives one row A, B, C. Non-positive PNs are excluded, and both rows
            // must share the time stamp.
            string get1WayExtneighborSql =
            @"
            select {5} distinct a.oid,
                a.related_sector relatedSector,
                a.related_sector_Lcname lcName,
                a.pn,
                a.sector_id sectorNo,
                a.carr_freq carrFreq,
                b.oid oid1,
                b.related_sector relatedSector1,
                b.related_sector_Lcname lcName1,
                b.pn pn1,
                b.sector_id sectorNo1,
                b.carr_freq carrFreq1,
                b.tgt_oid oid2,
                b.tgt_related_sector relatedSector2,
                b.tgt_related_sector_Lcname lcName2,
                b.tgt_pn pn2,
                b.tgt_sector_id sectorNo2,
                b.tgt_carr_freq carrFreq2
              from {0} a
             inner join {0} b on a.tgt_oid = b.oid
             {1}
             where a.pn = b.tgt_pn
               and a.pn > 0 and b.pn > 0
               and a.oid <> b.tgt_oid
               and a.time_stamp = {2}
               and b.time_stamp = {2}
               {3} {4} {6}";

            // Both the city clause and the carrier-frequency clause filter on the source row a,
            // never on the neighbours; a null argument leaves the clause empty and imposes no
            // limit.
            string cityIf = string.Empty;
            string carrFreqIf = string.Empty;

            if (cityId != null)
            {
                cityIf = string.Format(" and a.city_id = {0}", cityId.Value);
            }
            if (carrFreq != null)
            {
                carrFreqIf = string.Format(" and a.carr_freq = {0}", carrFreq.Value);
            }

            // Here {5} is the hint placed right after select and {6} is the IN clause appended
            // last, so this argument list must stay in step with the template numbering;
            // GetParaTableName is called without a level.
            string sql = string.Format(get1WayExtneighborSql, this.GetParaTableName(), joinTables, timeStampString, cityIf, carrFreqIf, hints, inPart);

            return sql;
        }

        /// <summary>
        /// 组装双向外部邻区查询的sql
        /// </summary>
        /// <param name="neJoinOrIn">待查询的扇区网元</param>
        /// <param name="cityId">缩小查询范围的地市oid</param>
        /// <param name="timeStampString">时间戳条件</param>
        /// <param name="carrFreq">载频号，为null时不限制载频</param>
        /// <returns>返回源载扇、一级邻区、二级邻区及其后向邻区的oid、扇区、名称、PN、扇区序号和载频</returns>
        protected override string BuildTwoWayCheckSql(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString, int? carrFreq)
        {
            string joinTables = string.Empty;

            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                // Uses alias d for the temporary table because a, b and c are already taken by the
                // three self-joined copies of the parameter table.
                joinTables = string.Format("inner join {0} d on d.oid = a.related_sector", neJoinOrIn.SqlPart);
            }

            string inPart = String.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                inPart = string.Format(" and a.related_sector in ({0})", neJoinOrIn.SqlPart);
            }

            //如果扇区oid过多或者是需要查询全部地市，那么使用省优化的查询语句。之所以将sql间隔开，完全是为了易读
            string hints = string.Empty;
            if (neJoinOrIn.CellOidCount > 100 || neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.EntireCity)
            {
                // The hint also names c, the third copy of the parameter table, so all three
                // copies are scanned in full under the same condition of more than 100 oids or an
                // entire city.
                hints = "/*+full(a) full(b) full(c)*/";
            }

            // Extends the chain by one hop: a to b to c, then c's target. A row is returned when
            // the third-hop target carries the source PN. a.oid <> b.tgt_oid keeps c apart from a,
            // and the other two conditions keep the third-hop target apart from b and from a.
            // Example: A with PN 300 lists B, B lists C, and C lists D with tgt_pn 300, where D is
            // neither A nor B; this gives row A, B, C, D. The targets of a and b must also have
            // positive PNs.
            string get2WayExtneighborSql =
            @"
                select {5} distinct a.oid,
                a.related_sector relatedSector,
                a.related_sector_Lcname lcName,
                a.pn,
                a.sector_id sectorNo,
                a.carr_freq carrFreq,

                b.oid oid1,
                b.related_sector relatedSector1,
                b.related_sector_Lcname lcName1,
                b.pn pn1,
                b.sector_id sectorNo1,
                b.carr_freq carrFreq1,

                b.tgt_oid oid2,
                b.tgt_related_sector relatedSector2,
                b.tgt_related_sector_Lcname lcName2,
                b.tgt_pn pn2,
                b.tgt_sector_id sectorNo2,
                b.tgt_carr_freq carrFreq2,

                c.tgt_oid oid3,
                c.tgt_related_sector relatedSector3,
                c.tgt_related_sector_Lcname lcName3,
                c.tgt_pn pn3,
                c.tgt_sector_id sectorNo3,
                c.tgt_carr_freq carrFreq3

              from {0} a
             inner join {0} b on a.tgt_oid = b.oid
             inner join {0} c on b.tgt_oid = c.oid
             {1}
             where a.pn = c.tgt_pn
               and a.pn > 0 and b.pn > 0 and c.pn > 0 
               and a.tgt_pn > 0 and b.tgt_pn > 0 
               and a.oid <> b.tgt_oid
               and b.oid <> c.tgt_oid
               and a.oid <> c.tgt_oid
               and a.time_stamp = {2}
               and b.time_stamp = {2}
               and c.time_stamp = {2}
               {3} {4} {6}";
            string cityIf = string.Empty;
            string carrFreqIf = string.Empty;

            if (cityId != null)
            {
                cityIf = string.Format(" and a.city_id = {0}", cityId.Value);
            }
            if (carrFreq != null)
            {
                carrFreqIf = string.Format(" and a.carr_freq = {0}", carrFreq.Value);
            }

            // Same argument order as the one-way builder, so the placeholder numbering of both
            // templates must match this list.
            string sql = string.Format(get2WayExtneighborSql, this.GetParaTableName(), joinTables, timeStampString, cityIf, carrFreqIf, hints, inPart);

            return sql;
        }

        protected override string BuildOneWayCheckSqlOnTORTAVIASector(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString)
        {
            // Sector-level form of the one-way check, reading the L00611 table. Here a.oid itself
            // is the sector (it is selected as relatedSector), so the temp table and the IN list
            // both compare against a.oid rather than a related_sector column.
            string joinTables = string.Empty;

            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                joinTables = string.Format("inner join {0} c on c.oid = a.oid", neJoinOrIn.SqlPart);
            }

            string inPart = String.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                inPart = string.Format(" and a.oid in ({0})", neJoinOrIn.SqlPart);
            }

            //如果扇区oid过多或者是需要查询全部地市，那么使用省优化的查询语句。之所以将sql间隔开，完全是为了易读
            string hints = string.Empty;
            if (neJoinOrIn.CellOidCount > 100 || neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.EntireCity)
            {
                // Same threshold as the carrier-level builders: more than 100 oids or an entire
                // city switches to full scans of a and b.
                hints = "/*+full(a) full(b) */";
            }

            // Applies the same second-hop PN test as the carrier query, but without distinct and
            // without carrier-frequency columns. a.oid and b.oid are returned under the
            // relatedSector aliases, so the sector columns carry the same names as in the
            // carrier-level result.
            string get1WayExtneighborSql =
            @"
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

            string cityIf = string.Empty;

            if (cityId != null)
            {
                cityIf = string.Format(" and a.city_id = {0}", cityId.Value);
            }

            // No frequency argument exists at this level; here {4} is the hint and {5} the IN
            // clause.
            string sql = string.Format(get1WayExtneighborSql, this.GetParaTableName("L00611"), joinTables, timeStampString, cityIf, hints, inPart);
            return sql;
        }

        protected override string BuildTwoWayCheckSqlOnTORTAVIASector(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString)
        {
            string joinTables = string.Empty;

            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                // Alias d again, because c is the third self-joined copy in this query.
                joinTables = string.Format("inner join {0} d on d.oid = a.oid", neJoinOrIn.SqlPart);
            }

            string inPart = String.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                inPart = string.Format(" and a.oid in ({0})", neJoinOrIn.SqlPart);
            }

            //如果扇区oid过多或者是需要查询全部地市，那么使用省优化的查询语句。之所以将sql间隔开，完全是为了易读
            string hints = string.Empty;
            if (neJoinOrIn.CellOidCount > 100 || neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.EntireCity)
            {
                hints = "/*+full(a) full(b) full(c)*/";
            }

            // The second level is taken from c's own columns rather than from b's target columns.
            // These identify the same row because b.tgt_oid = c.oid. c's target then forms the
            // third level, and it must carry the source PN and differ from a and from b.
            string get2WayExtneighborSql =
            @"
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
            string cityIf = string.Empty;

            if (cityId != null)
            {
                cityIf = string.Format(" and a.city_id = {0}", cityId.Value);
            }

            // Like the one-way sector query, this reads the table for level L00611 and has only a
            // city clause besides the time stamp.
            string sql = string.Format(get2WayExtneighborSql, this.GetParaTableName("L00611"), joinTables, timeStampString, cityIf, hints, inPart);
            return sql;
        }
        #endregion

        protected override string BuildCheckSamePNSql(string tempTableName,
        int? cityId, string timeStampString, int? carrFreq, bool isEntireCity)
        {
            // For an entire-city run no join is added, so tempTableName is ignored and only the
            // city, time-stamp and frequency clauses restrict the rows.
            string joinTables = string.Empty;
            if (!isEntireCity)
            {
                joinTables = string.Format("inner join {0} b on b.oid = a.related_sector", tempTableName);
            }
            // Finds neighbour entries whose target has the same positive PN as the source sector
            // while being a different sector. is_extnbr 0 is shown as '否' and any other value as
            // '是'. Example: sector S with PN 48 listing sector T with tgt_pn 48 is returned; S
            // listing itself is not.
            string sql = @"
            select distinct city_id,
                   related_sector relatedSector,
                   related_sector_Lcname Lc_name,
                   related_msc related_omc,
                   related_bsc,
                   related_bts,
                   pn,

                   tgt_related_sector tgtRelatedSector,
                   tgt_related_sector_Lcname tgt_Lc_name,
                   tgt_related_msc tgt_related_omc,
                   tgt_related_bsc,
                   tgt_related_bts,
                   case is_extnbr when 0 then '否' else '是' end is_extnbr,
                   tgt_pn
              from {0} a
             {1}
             where pn = tgt_pn and pn > 0 and related_sector<>tgt_related_sector
               and time_stamp = {2}
               {3} {4}";

            string cityIf = string.Empty;
            string carrFreqIf = string.Empty;

            if (cityId != null)
            {
                cityIf = string.Format(" and a.city_id = {0}", cityId.Value);
            }
            if (carrFreq != null)
            {
                // Frequency and city both filter on the source carrier; null leaves the clause
                // out.
                carrFreqIf = string.Format(" and a.carr_freq = {0}", carrFreq.Value);
            }

            sql = string.Format(sql, this.GetParaTableName(), joinTables, timeStampString, cityIf, carrFreqIf);

            return sql;
        }

        /// <summary>
        /// 生成在工参比对的sql(邻区PN与工参PN不一致检查)
        /// </summary>
        /// <param name="cityId">地市ID,为null时，查询所有地市</param>
        /// <param name="timeStampString">时间戳条件，为空串时，不限制时间</param>
        /// <param name="carrFreq">载频号，为null时，不限制载频</param>
        /// <param name="isEntireCity">是否为全网优化时，全网优化的情况下tempTableName无效</param>
        /// <returns>sql语句。查询出来的字段名依次为： 地市号，扇区oid,扇区名,扇区所属基站,PN,外部邻区扇区oid,外部邻区扇区名,外部邻区扇区所属基站，外部邻区PN</returns>
        protected override string BuildCheckPNErrorSql(string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool isEntireCity)
        {
            string joinTables = string.Empty;
            if (!isEntireCity)
            {
                // Alias d joins the temp table on the source sector; it is omitted for an
                // entire-city run.
                joinTables = string.Format("inner join {0} d on d.oid = a.related_sector", tempTableName);
            }

            // Compares the PN stored in the neighbour entry (tgt_pn) with the PN of the target
            // sector in ne_sector_c at the same time stamp, and returns entries where they differ,
            // listing both values as tgtPN1 and tgtPN2. Example: an entry recording tgt_pn 200 for
            // a sector whose ne_sector_c PN is 204 is returned. The time stamp appears both in the
            // join condition and on a.
            string sql = @"
                select distinct 
                       a.city_id cityID,
                       a.related_sector RelatedSector,
                       a.related_sector_lcname lcName,
                       a.pn pn1,
                       a.related_bts relatedBts,
                       a.related_bsc relatedBsc,

                       a.tgt_related_bts tgtRelatedBts,
                       a.tgt_related_bsc tgtRelatedBsc,
                       a.tgt_city_Id tgtCityID,
                       a.tgt_related_sector tgtRelatedSector,
                       a.tgt_related_sector_lcname tgtLcName,
                       a.tgt_pn tgtPN1,
                       case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       c.pn tgtPN2
                  from {0} a
                  {1}
                  left outer join ne_sector_c c on a.tgt_related_sector = c.oid and c.time_stamp = {2}
                 where a.tgt_pn <> c.pn
                   and a.time_stamp = {2}
                   {3} {4}";

            string cityIf = string.Empty;
            string carrFreqIf = string.Empty;

            if (cityId != null)
            {
                cityIf = string.Format(" and a.city_id = {0}", cityId.Value);
            }
            if (carrFreq != null)
            {
                carrFreqIf = string.Format(" and a.carr_freq = {0}", carrFreq.Value);
            }

            // The parameter table comes from GetParaTableName without a level, while the sector PN
            // is always read from ne_sector_c.
            sql = string.Format(sql, this.GetParaTableName(), joinTables, timeStampString, cityIf, carrFreqIf);

            return sql;
        }

        protected override string BuildQueryAdjCellsSql(ObjFilter filter, NeJoinOrIn btsJoinOrIn, NeJoinOrIn sectorJoinOrIn, NeJoinOrIn carrJoinOrIn, string timeStampString, bool? isExternalAdj, string levelId, NeiOptimizeCarrType carrType)
        {
            // Each filter fragment starts empty and is filled only when its array has at least one
            // element, so an empty array behaves like null and adds no restriction.
            string w_cityId = String.Empty;
            if (filter.CityID != null && filter.CityID.Length > 0)
            {
                w_cityId = string.Format(" and a.city_id in ({0})", NeiOptimizeBaseHelper.JoinArray(filter.CityID));
            }

            string w_districtId = String.Empty;
            if (filter.DistrictID != null && filter.DistrictID.Length > 0)
            {
                w_districtId = string.Format(" and a.district_id in ({0})", NeiOptimizeBaseHelper.JoinArray(filter.DistrictID));
            }

            string w_bscOid = String.Empty;
            if (filter.BscOid != null && filter.BscOid.Length > 0)
            {
                // BSC oids are strings, so each embedded single quote is doubled before the values
                // are joined with the ',' separator inside one pair of quotes; for example B'2
                // becomes B''2. Null elements are passed on as null.
                w_bscOid = string.Format(" and a.related_bsc in ('{0}')", NeiOptimizeBaseHelper.JoinArray(filter.BscOid.Select(o => o == null ? null : o.Replace("'", "''")).ToArray(), "','"));
            }

            string w_isExternalAdj = String.Empty;
            if (isExternalAdj != null)
            {
                // Maps true to 1 and false to 0; null omits the clause, so both internal and
                // external neighbours are returned.
                w_isExternalAdj = string.Format(" and a.is_extnbr = {0}", (isExternalAdj.Value ? 1 : 0));
            }

            string joinTables1 = string.Empty;
            string w_btsIn = string.Empty;

            // The bts restriction applies at every level. A temp table becomes an inner join on
            // related_bts, an IN expression becomes a WHERE clause, and any other build type adds
            // nothing.
            if (btsJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                joinTables1 = string.Format(" inner join {0} b on b.oid = a.related_bts", btsJoinOrIn.SqlPart);
            }
            else if (btsJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                w_btsIn = string.Format(" and a.related_bts in ({0})", btsJoinOrIn.SqlPart);
            }

            string joinTables2 = string.Empty;
            string w_sectorIn = String.Empty;
            string joinTables3 = string.Empty;
            string w_carrOidIn = string.Empty;

            string sql = null;
            string w_carrFreq = String.Empty;

            // A null or empty level is treated as L00607. This branch is the cell-level one and
            // the only one that applies carrier-frequency and carrier-oid filters.
            if (string.IsNullOrEmpty(levelId) || levelId == "L00607")
                #region 获取小区级的邻区
            {
                #region sql语句
                // Placeholders {1} to {3} are the bts, sector and carrier joins, and {5} to {12}
                // are the WHERE fragments in the order of the format call below. vendor_id is
                // emitted as the constant 2 rather than read from the table.
                sql = @"                        
                        select a.oid,
                               related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               sector_id,
                               carr_id,
                               carr_freq,
                               related_sector_lcName lc_name,
                               a.pn,
                               2 vendor_id,
                               
                               adj_no,
                               tgt_oid,
                               tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_pn,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_related_sector_lcName tgt_lc_name,
                               tgt_carr_id,
                               tgt_carr_freq,
                               tgt_vendor_id
                           from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9} {10} {11} {12}";

                if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                {
                    // At cell level rows are carriers, so the sector set is matched against
                    // related_sector.
                    joinTables2 = string.Format(" inner join {0} c on c.oid = a.related_sector", sectorJoinOrIn.SqlPart);
                }
                else if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                {
                    w_sectorIn = string.Format(" and a.related_sector in ({0})", sectorJoinOrIn.SqlPart);
                }

                if (filter.CarrFreq != null)
                {
                    // Built without a leading space; the template puts a space before each
                    // placeholder, so the clause still separates from the previous fragment.
                    w_carrFreq = string.Format("and a.carr_freq = {0}", filter.CarrFreq.Value);
                }

                if (carrJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                {
                    // The carrier filter joins on a.oid, the row's own carrier oid, while the
                    // sector filter above uses related_sector.
                    joinTables3 = string.Format(" inner join {0} d on d.oid = a.oid", carrJoinOrIn.SqlPart);
                }
                else if (carrJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                {
                    w_carrOidIn = string.Format(" and a.oid in ({0})", carrJoinOrIn.SqlPart);
                }
                #endregion
            }
            #endregion
            else if (levelId == "L00611")
                #region 获取扇区级邻区
            {
                // The sector-level template stops at {11}, so the value passed for {12} is not
                // placed. w_carrOidIn and w_carrFreq stay empty in this branch, so carrier
                // restrictions given by the caller have no effect at this level.
                sql = @"                        
                        select a.oid related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               sector_id,
                               2 vendor_id,
                               lc_name,
                               pn,
                               adj_no,
                               tgt_oid tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_vendor_id,
                               TGT_LC_NAME,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_pn
                               
                           from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9} {10} {11}";

                if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                {
                    // At sector level the row's own oid is the sector, so the sector filter joins
                    // and compares on a.oid.
                    joinTables2 = string.Format(" inner join {0} c on c.oid = a.oid", sectorJoinOrIn.SqlPart);
                }
                else if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                {
                    w_sectorIn = string.Format(" and a.oid in ({0})", sectorJoinOrIn.SqlPart);
                }
            }
            #endregion
            else
            {
                // Any other level id is rejected with an exception naming it, before any SQL is
                // formatted.
                throw new Exception("中兴不支持当前的邻区级别" + levelId);
            }
            // GetParaTableName receives levelId as given, including null or empty, so each level
            // reads the table registered for it.
            sql = string.Format(sql, this.GetParaTableName(levelId),
                                joinTables1,
                                joinTables2,
                                joinTables3,
                                timeStampString,
                                w_cityId, w_districtId, w_bscOid,
                                w_carrFreq,
                                w_isExternalAdj,
                                w_btsIn,
                                w_sectorIn,
                                w_carrOidIn);

            return sql;
        }

        protected override string BuildQueryAdjCellsSqlByTargetNe(ObjFilter filter, string tmpBtsTableName, string tmpSectorTableName, string tmpCarrOidTableName, string timeStampString, bool? isExternalAdj, string levelId)
        {
            // Mirrors BuildQueryAdjCellsSql but filters on the target side. City, district, BSC,
            // bts, sector, carrier and frequency conditions use tgt_ columns, so the query finds
            // entries that point into the filtered network elements.
            string w_cityId = String.Empty;
            if (filter.CityID != null && filter.CityID.Length > 0)
            {
                w_cityId = string.Format(" and a.tgt_city_id in ({0})", NeiOptimizeBaseHelper.JoinArray(filter.CityID));
            }

            string w_districtId = String.Empty;
            if (filter.DistrictID != null && filter.DistrictID.Length > 0)
            {
                w_districtId = string.Format(" and a.tgt_district_id in ({0})", NeiOptimizeBaseHelper.JoinArray(filter.DistrictID));
            }

            string w_bscOid = String.Empty;
            if (filter.BscOid != null && filter.BscOid.Length > 0)
            {
                w_bscOid = string.Format(" and a.tgt_related_bsc in ('{0}')", NeiOptimizeBaseHelper.JoinArray(filter.BscOid.Select(o => o == null ? null : o.Replace("'", "''")).ToArray(), "','"));
            }

            string w_isExternalAdj = String.Empty;
            if (isExternalAdj != null)
            {
                w_isExternalAdj = string.Format(" and a.is_extnbr = {0}", (isExternalAdj.Value ? 1 : 0));
            }

            string joinTables1 = string.Empty;
            // Restriction sets arrive only as temporary table names here. Each join is added only
            // when the matching filter array is non-empty, and the table name is ignored
            // otherwise.
            if (filter.BtsOid != null && filter.BtsOid.Length > 0)
            {
                joinTables1 = string.Format(" inner join {0} b on b.oid = a.tgt_related_bts", tmpBtsTableName);
            }

            string joinTables2 = string.Empty;
            string joinTables3 = string.Empty;

            string sql = null;
            string w_carrFreq = String.Empty;

            if (string.IsNullOrEmpty(levelId) || levelId == "L00607")
                #region 获取小区级的邻区
            {
                #region sql语句
                // Placeholders end at {9}; {8} holds the frequency clause, which compares
                // tgt_carr_freq, and {9} the external-neighbour flag.
                sql = @"                        
                        select a.oid,
                               related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               sector_id,
                               carr_id,
                               carr_freq,
                               related_sector_lcName lc_name,
                               pn,
                               2 vendor_id,
                               
                               adj_no,
                               tgt_oid,
                               tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_pn,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_related_sector_lcName tgt_lc_name,
                               tgt_carr_id,
                               tgt_carr_freq,
                               tgt_vendor_id
                           from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9}";

                if (filter.SectorOid != null && filter.SectorOid.Length > 0)
                {
                    joinTables2 = string.Format(" inner join {0} c on c.oid = a.tgt_related_sector", tmpSectorTableName);
                }

                if (filter.CarrFreq != null)
                {
                    w_carrFreq = string.Format("and a.tgt_carr_freq = {0}", filter.CarrFreq.Value);
                }

                if (filter.CarrOid != null && filter.CarrOid.Length > 0)
                {
                    // The carrier filter joins on tgt_oid, the target carrier of the entry.
                    joinTables3 = string.Format(" inner join {0} d on d.oid = a.tgt_oid", tmpCarrOidTableName);
                }
                #endregion
            }
            #endregion
            else if (levelId == "L00611")
                #region 获取扇区级邻区
            {
                // Sector-level rows use oid and tgt_oid as sector oids and carry no carrier
                // columns, so only the bts and sector joins can apply.
                sql = @"                        
                        select a.oid related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               sector_id,
                               2 vendor_id,
                               lc_name,
                               pn,
                               adj_no,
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

                if (filter.SectorOid != null && filter.SectorOid.Length > 0)
                {
                    // At sector level tgt_oid is the target sector, so the sector table joins on
                    // it.
                    joinTables2 = string.Format(" inner join {0} c on c.oid = a.tgt_oid", tmpSectorTableName);
                }
            }
            #endregion
            else
            {
                throw new Exception("中兴不支持当前的邻区级别" + levelId);
            }
            // Only ten values are passed because this method has no IN-list fragments; all
            // restriction sets come in through the joins.
            sql = string.Format(sql, this.GetParaTableName(levelId),
                                joinTables1,
                                joinTables2,
                                joinTables3,
                                timeStampString,
                                w_cityId, w_districtId, w_bscOid,
                                w_carrFreq,
                                w_isExternalAdj);

            return sql;
        }

        #region 边界优化
        public override string BuildQueryBscBorderSql(string tempTableName, string timeStampString, bool isEntireCity, int cityId)
        {
            // Returns neighbour entries of one city whose source and target belong to different
            // BSCs; the city is required here, unlike the nullable city of the check builders.
            string joinTables = String.Empty;
            if (!isEntireCity)
            {
                joinTables = string.Format("inner join {0} b on a.related_sector = b.oid", tempTableName);
            }

            string sql = @"
                select distinct a.related_sector,
                       related_sector_lcname lc_name,
                       related_bts,
                       related_bsc,
                       related_msc,
                       pn,
                       tgt_related_sector,
                       tgt_related_sector_lcname tgt_lc_name,
                       tgt_related_bts,
                       tgt_related_msc,
                       tgt_pn
                  from {0} a {1}
                  where a.time_stamp = {2} and a.city_id = {3} and related_bsc <> tgt_related_bsc";

            // cityId is an int and is always applied; {1} is empty for an entire-city run.
            sql = string.Format(sql, this.GetParaTableName(), joinTables, timeStampString, cityId);

            return sql;
        }

        public override string BuildQueryCityBorderSql(string tempTableName, string timeStampString, bool isEntireCity, int cityId)
        {
            string joinTables = String.Empty;
            if (!isEntireCity)
            {
                joinTables = string.Format("inner join {0} b on a.related_sector = b.oid", tempTableName);
            }

            // Keeps entries of the given city whose target lies in another city, that is,
            // inter-city neighbour relations.
            string sql = @"
                select distinct city_id,
                       related_sector,
                       related_sector_lcname lc_name,
                       related_bts,
                       related_bsc,
                       related_msc,
                       pn,
                       tgt_city_id,
                       tgt_related_sector,
                       tgt_related_sector_lcname tgt_lc_name,
                       tgt_related_bts,
                       tgt_related_msc,
                       tgt_pn
                  from {0} a {1}
                  where time_stamp = {2} 
                    and city_id = {3} 
                    and city_id <> tgt_city_id";

            sql = string.Format(sql, this.GetParaTableName(), joinTables, timeStampString, cityId);

            return sql;
        }
        #endregion

        #region PN偏置增量优化
        protected override string BuildCheckPn_IncSql(string tempTableName, string timeStampString, int cityId, bool isEntireCity)
        {
            // Resolves the PN-increment parameter definition first, since it supplies the table
            // and column read below. It must exist and be at level L00604, which the exception
            // message calls sector level; otherwise an exception stops the build.
            string paraID = this.GetPN_INCParaId();
            PlatParaAttrDef attrDef = PlatParaAttrDef.GetById(paraID);
            if (attrDef == null)
            {
                throw new Exception(string.Format("中兴扇区级PN偏置增量参数{0}不存在！", paraID));
            }
            // LevelId is trimmed before comparison, so trailing spaces in the stored level do not
            // cause a rejection.
            if (attrDef.LevelId.Trim() != "L00604")
            {
                throw new Exception(string.Format("中兴PN偏置增量参数{0}不是扇区级参数，不能进行运算！", paraID));
            }

            string joinTables = string.Empty;
            if (!isEntireCity)
            {
                // The temp table restricts the source sector of each neighbour entry.
                joinTables = string.Format("inner join {0} b on b.oid = a.related_sector", tempTableName);
            }

            // Joins each neighbour entry to the increment value of its target sector and keeps
            // rows where the expression in {6} is greater than zero. Rows whose increment is null
            // are dropped by the join condition, and only positive source and target PNs are kept.
            string sqlTemplate = @"
            select distinct a.city_id,
                   a.related_sector relatedSector,
                   a.related_sector_Lcname Lc_name,
                   a.related_msc related_omc,
                   a.related_bsc,
                   a.related_bts,
                   a.pn,

                   a.tgt_related_sector tgtRelatedSector,
                   a.tgt_related_sector_Lcname tgt_Lc_name,
                   a.tgt_related_msc tgt_related_omc,
                   a.tgt_related_bsc,
                   a.tgt_related_bts,
                   case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                   a.tgt_pn,
                   c.{5} PN_INC
              from {0} a
              {1}
              inner join {4} c on a.tgt_related_sector = c.oid and c.{5} is not null
             where a.pn > 0 and a.tgt_pn > 0
               and a.time_stamp = {2} and c.time_stamp = {2} and {6} > 0
               {3} ";

            // The expression is built by AdoNetHelper from a.tgt_pn and the increment column, so
            // its syntax comes from that helper rather than from the template.
            string modExp = AdoNetHelper.Instance.GetModFuncExpression("a.tgt_pn", "c." + attrDef.FieldName);
            // The city clause is always added because cityId is a plain int here.
            string cityIf = string.Format(" and a.city_id = {0}", cityId);

            // {4} and {5} are the parameter table and column from the definition; the column
            // appears both in the select and in the join filter.
            string sql = string.Format(sqlTemplate, this.GetParaTableName(),
                joinTables, timeStampString, cityIf, attrDef.TableName, attrDef.FieldName, modExp);

            return sql;
        }

        protected override string BuildQueryPn_IncSql(string tempTableName, string timeStampString, int cityId, bool isEntireCity)
        {
            string paraID = this.GetPN_INCParaId();
            PlatParaAttrDef attrDef = PlatParaAttrDef.GetById(paraID);
            if (attrDef == null)
            {
                throw new Exception(string.Format("中兴扇区级PN偏置增量参数{0}不存在！", paraID));
            }
            if (attrDef.LevelId.Trim() != "L00604")
            {
                throw new Exception(string.Format("中兴PN偏置增量参数{0}不是扇区级参数，不能进行运算！", paraID));
            }

            string joinTables = string.Empty;
            if (!isEntireCity)
            {
                // Here the temp table joins on a.oid of necur_sector_c, the sector itself, since
                // this query reads sectors rather than neighbour entries.
                joinTables = string.Format("inner join {0} b on b.oid = a.oid", tempTableName);
            }

            // Returns each sector of the city with a positive PN together with its non-null
            // increment value. The time stamp constrains only the parameter table c, and the city
            // is applied to both a and c.
            string sqlTemplate = @"
            select a.oid,
                   c.{4} PN_INC
              	from necur_sector_c a
             {0}
             inner join {1} c on a.oid = c.oid
              
             where a.city_id = {3} and a.pn > 0 and c.time_stamp = {2} 
                   and c.city_id = {3} and c.{4} is not null
            ";

            // Arguments follow this template's own numbering: {0} join, {1} table, {2} time stamp,
            // {3} city, {4} column.
            string sql = string.Format(sqlTemplate, joinTables, attrDef.TableName, timeStampString, cityId, attrDef.FieldName);

            return sql;
        }
        #endregion

        #region 相同扇区检查
        protected override string BuildCheckSameOidSql(string tmpTableName, int cityId, string timeStampString, bool isEntireCity)
        {
            string joinTable = string.Empty;
            if (!isEntireCity)
            {
                joinTable = string.Format("inner join {0} b on b.oid = a.related_sector", tmpTableName);
            }

            // Reports neighbour entries whose target carrier oid equals their own oid, that is, a
            // carrier listed as its own neighbour.
            string sql = @"
            select distinct city_id,
                   a.oid,
                   related_sector relatedSector,
                   related_sector_Lcname Lc_name,
                   related_msc related_omc,
                   related_bsc,
                   related_bts,
                   pn,

                   a.tgt_oid tgtOid,
                   tgt_related_sector tgtRelatedSector,
                   tgt_related_sector_Lcname tgt_Lc_name,
                   tgt_related_msc tgt_related_omc,
                   tgt_related_bsc,
                   tgt_related_bts,
                   case is_extnbr when 0 then '否' else '是' end is_extnbr,
                   tgt_pn
              from {0} a
             {1}
             where a.oid = a.tgt_oid 
               and time_stamp = {2}
               {3} ";

            // The city filter is unconditional; tmpTableName matters only when isEntireCity is
            // false.
            string cityIf = string.Format(" and a.city_id = {0}", cityId);

            sql = string.Format(sql, this.GetParaTableName(), joinTable, timeStampString, cityIf);

            return sql;
        }
        #endregion

        protected override string GetQuery_PN_INC_Sql(string oid, string timeStampString)
        {
            // Repeats the same existence and level checks as the other PN-increment builders
            // before the definition's table and column are used.
            string paraID = this.GetPN_INCParaId();
            PlatParaAttrDef attrDef = PlatParaAttrDef.GetById(paraID);
            if (attrDef == null)
            {
                throw new Exception(string.Format("中兴扇区级PN偏置增量参数{0}不存在！", paraID));
            }
            if (attrDef.LevelId.Trim() != "L00604")
            {
                throw new Exception(string.Format("中兴PN偏置增量参数{0}不是扇区级参数，不能进行运算！", paraID));
            }

            // Reads the increment of one sector; only rows with a non-null value at the given time
            // stamp qualify.
            string sql = "select {0} PN_INC from {1} where oid='{2}' and {0} is not null and time_stamp = {3}";
            // A null oid becomes an empty string before quotes are doubled, so Replace is never
            // called on null; an oid such as O'X becomes O''X inside the quoted literal.
            sql = string.Format(sql, attrDef.FieldName, attrDef.TableName, (oid ?? string.Empty).Replace("'", "''"), timeStampString);
            return sql;
        }

        /// <summary>
        /// 检查外部邻区的合理距离。
        /// 1、算外部邻区和它的后向外部邻区的经纬度距离。距离小于入参maxRadius的情况下，该对邻区采样点不变，否则将该对邻区的采样点赋值为0
        /// 2、如果邻区距离小于入参谷值，那么该邻区被认为是异常（有问题）的
        /// 
        /// 至于问题发现时，该怎么处理，由调用的客户端进行处理
        /// </summary>
        /// <param name="objFilter">查询邻区经纬度的范围条件</param>
        /// <param name="timeStamp"></param>
        /// <param name="maxRadius">向量的最大半径，范围的是（0,30000]。为空时，使用默认的半径</param>
        /// <param name="unusualAdjDistance">异常的邻区距离，单位米。小于这个距离则为异常。范围是[30,500)，为空时，使用默认的距离</param>
        /// <returns>1、返回为空时，表示没有找到扇区，或查询邻区关系时报出了异常信息(中兴只有双向正常邻区才会有这种情况，实际上就是无结果)
        /// 2、否则就是外部邻区信息</returns>
        public MDataTable CheckAdjDistanceOnTortaviaSector(ObjFilter objFilter, DateTime timeStamp, float maxRadius, float unusualAdjDistance)
        {
            //准备条件
            this.JobProgressListener.ReportWorkProgress("正在准备网元条件");
            // Sector lookup uses the whole filter; when nothing matches, the method returns null
            // before any neighbour query.
            MDataTable neSectors = RNOP.UIDS.CDMA.DAL.BaseData.SectorData.FindSectors(objFilter);
            if (neSectors.Rows.Count == 0)
            {
                return null;
            }

            // Copies each sector row's oid column into an array sized by the row count, in row
            // order.
            string[] oids = new string[neSectors.Rows.Count];
            int i = 0;
            foreach (DataRow row in neSectors.Rows)
            {
                oids[i++] = row["oid"].ToString();
            }

            //查询外部邻区
            MDataTable adjs = this.QueryAdjCells(oids, timeStamp, null, null, "L00611");
            // Only the first city id of the filter is passed on; with no city the distance check
            // receives null.
            int? cityId = null;
            if (objFilter.CityID != null && objFilter.CityID.Length > 0)
            {
                cityId = (int)objFilter.CityID[0];
            }

            //判断外部邻区的距离远近
            try
            {
                // Exceptions from the distance check are logged and turned into null, so null
                // means either no sectors or a failure. The neighbour query above is outside the
                // try block, so its exceptions reach the caller.
                return this.CheckAdjDistance(adjs, cityId, null, timeStamp, maxRadius, unusualAdjDistance);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return null;
            }
        }

        protected override string BuildSql_AdjBordersOnVendor(string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool isEntireCity)
        {
            string joinTables = string.Empty;
            if (!isEntireCity)
            {
                // Restricts the source sector through the temp table unless the whole city is
                // queried.
                joinTables = string.Format(" inner join {0} b on b.oid = a.related_sector", tempTableName);
            }

            string wCityId = string.Empty;
            if (cityId != null)
            {
                wCityId = string.Format(" and a.city_id = {0}", cityId.Value);
            }

            // Keeps entries whose target vendor id differs from 2, the vendor id fixed by the
            // constructor, so each returned carrier has a neighbour under another vendor id.
            // Columns describe only the source side.
            string sqlTemplate = @"                        
                        select distinct a.oid,
                               related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               sector_id,
                               carr_id,
                               carr_freq,
                               related_sector_lcName lc_name,
                               pn,
                               adj_no
                          from {0} a
                          {1} 
                         where a.time_stamp = {2} {4} {3} and 2 <> tgt_vendor_id";

            string wCarrFreq = string.Empty;

            if (carrFreq != null)
            {
                wCarrFreq = string.Format("and a.carr_freq = {0}", carrFreq.Value);
            }

            // The template places {4} (city) before {3} (frequency); the argument list follows the
            // numbering, not the textual order.
            string sql = string.Format(sqlTemplate, this.GetParaTableName(),
                joinTables,
                timeStampString,
                wCarrFreq,
                wCityId);

            return sql;
        }

        /// <summary>
        /// 根据中兴性能上报原理创建切换次数数据的sql。
        /// 因为扇区入口临时表包含一级所有的载扇(包括LTE网元),所以sql会自动过滤掉二级以下的邻区
        /// </summary>
        /// <param name="cityId">地市id</param>
        /// <param name="tmpTable">入口临时表</param>
        /// <param name="time">时间范围约束</param>
        /// <param name="perfTableName">性能所属表</param>
        /// <param name="fieldConfigData">性能字段配置信息</param>
        /// <param name="fieldCaptions">性能字段对应的显示名称</param>
        /// <returns>
        /// 生成的sql语句,对应的字段别名如下：
        /// oid,related_sector,lc_name,related_bsc,tgt_oid，tgt_related_sector,tgt_lc_name,tgt_related_bsc,字段配置信息的字段对应的字段对应的值
        /// </returns>
        protected override string CreateSwitchTimesOnSectorSql(int cityId, string tmpTable, AlysTime time, string perfTableName, ModCommCfgData fieldConfigData, Dictionary<string, string> fieldCaptions, int? carrFreq)
        {
            // Uses a comma join: when tmpTable is non-empty, b is listed in FROM and tied to a
            // through related_sector in the WHERE clause.
            string tmpPerf = perfTableName + " a";
            StringBuilder whereCondition = new StringBuilder(300);

            if (tmpTable.Length > 0)
            {
                tmpPerf = tmpPerf + "," + tmpTable + " b ";
                whereCondition.Append(" where a.related_sector = b.oid");
            }
            else
            {
                // 'where 1=1' lets every later clause start with ' and' whether or not the
                // temp-table condition exists.
                whereCondition.Append(" where 1=1");
            }

            //地市
            whereCondition.AppendFormat(" and a.city_id={0} ", cityId);

            //小时和时间范围
            if (time.Hours != null && time.Hours.Length > 0)
            {
                // With hours selected, the time condition also constrains s_hour; otherwise only
                // start_time bounds are produced.
                whereCondition.AppendFormat(" and {0}", time.GetTimeWhere("a.s_hour", "a.start_time", "a.start_time"));
            }
            else
            {
                whereCondition.AppendFormat(" and {0}", time.GetTimeWhereWithoutHour("a.start_time", "a.start_time"));
            }

            StringBuilder sql = new StringBuilder(500);
            // These eight columns identify a neighbour pair and appear unchanged in the group by
            // below; a column added here must be added there too, or the aggregate query fails.
            string macroData = " a.oid,a.related_sector,a.related_sector_lcname as lc_name,a.related_bsc,a.tgt_oid,a.tgt_related_sector,a.tgt_related_sector_lcname as tgt_lc_name,a.tgt_related_bsc ";
            sql.Append("select ");
            sql.Append(macroData);

            // ItemValue holds comma-separated entries of the form field|alias|caption. Example:
            // F1|C1|Label1 adds ,sum(nvl(a.F1,0)) as C1 and maps C1 to Label1 in fieldCaptions. An
            // entry with fewer than three parts throws IndexOutOfRangeException, and a repeated
            // alias makes Dictionary.Add throw.
            string[] fieldConfig = fieldConfigData.ItemValue.Split(',');
            foreach (string curField in fieldConfig)
            {
                //curField示例：LC_LK_REL_CUMTIME_0=>LC_LK_REL_CUMTIME|0=>未知原因（除以下原因外）
                string[] fieldNameAndCaption = curField.Split('|');
                // nvl turns null counts into 0 before summing, so a pair whose rows are all null
                // reports 0.
                sql.AppendFormat(",sum(nvl(a.{0},0)) as {1} ", fieldNameAndCaption[0], fieldNameAndCaption[1]);
                fieldCaptions.Add(fieldNameAndCaption[1], fieldNameAndCaption[2]);
            }

            sql.AppendFormat(" from {0} ", tmpPerf);
            sql.Append(whereCondition);
            // Results are grouped per source and target carrier and ordered by their oids.
            sql.Append(@" group by a.oid,a.related_sector,a.related_sector_lcname,
                    a.related_bsc,a.tgt_oid,a.tgt_related_sector,a.tgt_related_sector_lcname,
                    a.tgt_related_bsc
                    order by a.oid, a.tgt_oid");
            return sql.ToString();
        }

        /// <summary>
        /// 根据临时表查询相关载扇间的切换次数。切换次数均来源于性能
        /// </summary>
        /// <param name="cityId">地市id</param>
        /// <param name="tmpTable">扇区oid临时存放表</param>
        /// <param name="time">起始时间</param>
        /// <returns>
        /// 数据返回的字段名，请参考本类的 CreateSwitchTimesOnTORTAVIASectorPair返回值的字符串说明
        /// </returns>
        public RNOP.UIDS.CustomObjects.MDataTable QuerySwitchTimesOnTORTAVIASectorPair(int cityId, string tmpTable, AlysTime time)
        {
            // A blank performance table name is logged with the vendor and service type and ends
            // the query with null.
            string perfTableName = GetPerfTableName().Trim();
            if (perfTableName.Length == 0)
            {
                LogHandle.Error(string.Format("没有找到切换次数所在的性能表：vendorId={0} service_type={1}", VendorID, ServiceType));
                return null;
            }

            // Pause or abort is checked before each costly step; a positive check returns null
            // without running the SQL.
            if (JobProgressListener.CheckPauseAndAbort())
            {
                return null;
            }

            //获取切换次数字段定义
            JobProgressListener.ReportWorkProgress("正在获取切换次数字段配置信息...");
            ModCommCfgData fieldConfigData = GetSwitchTimesFieldConfig();

            if (JobProgressListener.CheckPauseAndAbort())
            {
                return null;
            }

            // The configuration is checked only after the pause check, so an abort takes
            // precedence over a missing configuration.
            if (fieldConfigData == null)
            {
                LogHandle.Error(string.Format("切换尝试次数字段配置信息无法再ModCommCfgData中找到：vendorId={0} service_type={1}",
                      VendorID, ServiceType));
                return null;
            }

            //拼凑sql
            JobProgressListener.ReportWorkProgress("正在生成查询切换次数使用的SQL...");
            // Filled by the SQL builder with alias-to-caption pairs and passed to
            // GetSwitchTimesByExeSql together with the SQL.
            Dictionary<string, string> fieldCaptions = new Dictionary<string, string>();
            string sql = CreateSwitchTimesOnTORTAVIASectorPair(cityId, tmpTable, time, perfTableName, fieldConfigData, fieldCaptions);

            //查询数据
            JobProgressListener.ReportWorkProgress("正在查询切换次数...");
            if (JobProgressListener.CheckPauseAndAbort())
            {
                return null;
            }

            // Runs the pair-level SQL built by the private method below, not the sector-level
            // override.
            return GetSwitchTimesByExeSql(sql, fieldCaptions);
        }

        public RNOP.UIDS.CustomObjects.MDataTable QuerySwitchTimesOnTORTAVIASectorPair(int cityId, DataTable joinTableData, AlysTime time)
        {
            // Checked before the temporary table is created, so an abort here leaves no table
            // behind.
            if (JobProgressListener.CheckPauseAndAbort())
            {
                return null;
            }

            // Stores the pair rows in a middle temp table. It must provide oid and tgt_oid
            // columns, which the private builder matches against related_sector and
            // tgt_related_sector.
            string tmpTable = AdoNetHelper.Instance.SaveMiddleTempTable(joinTableData);
            try
            {
                return QuerySwitchTimesOnTORTAVIASectorPair(cityId, tmpTable, time);
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as null; the finally block drops the temp table
                // whether the query succeeded, failed or returned null after an abort.
                LogHandle.Error(ex);
                return null;
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(tmpTable);
            }
        }

        private string CreateSwitchTimesOnTORTAVIASectorPair(int cityId, string tmpTable, AlysTime time, string perfTableName,
            ModCommCfgData fieldConfigData, Dictionary<string, string> fieldCaptions)
        {
            string tmpPerf = perfTableName + " a";
            StringBuilder whereCondition = new StringBuilder(300);

            if (tmpTable.Length > 0)
            {
                tmpPerf = tmpPerf + "," + tmpTable + " b ";
                // Both ends of the pair must match one temp row, so only the listed source-target
                // sector pairs are counted.
                whereCondition.Append(" where a.related_sector = b.oid and a.tgt_related_sector = b.tgt_oid ");
            }
            else
            {
                whereCondition.Append(" where 1=1");
            }

            //地市
            whereCondition.AppendFormat(" and a.city_id={0}", cityId);

            //小时和时间范围
            if (time.Hours != null && time.Hours.Length > 0)
            {
                whereCondition.AppendFormat(" and {0}", time.GetTimeWhere("a.s_hour", "a.start_time", "a.start_time"));
            }
            else
            {
                whereCondition.AppendFormat(" and {0}", time.GetTimeWhereWithoutHour("a.start_time", "a.start_time"));
            }

            StringBuilder sql = new StringBuilder(500);
            // Only the sector pair is selected and grouped, so counts of all carriers between the
            // same two sectors are summed into one row.
            sql.Append("select a.related_sector as oid, a.tgt_related_sector as tgt_oid");

            string[] fieldConfig = fieldConfigData.ItemValue.Split(',');
            foreach (string curField in fieldConfig)
            {
                //curField示例：LC_LK_REL_CUMTIME_0=>LC_LK_REL_CUMTIME|0=>未知原因（除以下原因外）
                string[] fieldNameAndCaption = curField.Split('|');
                // Same field|alias|caption parsing as the sector-level builder, with the same
                // exceptions on short entries or repeated aliases.
                sql.AppendFormat(",sum(nvl(a.{0},0)) as {1} ", fieldNameAndCaption[0], fieldNameAndCaption[1]);
                fieldCaptions.Add(fieldNameAndCaption[1], fieldNameAndCaption[2]);
            }

            sql.AppendFormat(" from {0} ", tmpPerf);
            sql.Append(whereCondition);
            // Grouping and ordering use only the two sector columns, which are exactly the
            // non-aggregated columns of the select.
            sql.Append(@" group by a.related_sector, a.tgt_related_sector order by a.related_sector, a.tgt_related_sector");

            return sql.ToString();
        }
    }
}
