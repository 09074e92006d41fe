/*
 * Builds Oracle-style SQL text for neighbour-cell (adjacency) checks on vendor 1's parameter
 * tables, plus one aggregated performance query. Each override fills a constant template with
 * string.Format, inserting optional city, carrier-frequency and time-stamp conditions. The caller
 * decides how rows are narrowed: an inner join to a temporary table of object ids, an in-list, or
 * no restriction. Most methods split the comma-separated result of GetParaTableName and use the
 * first name, and several also use the second name and union the two results. The PN-increment
 * methods first resolve a parameter definition and throw if it is absent or at the wrong level.
 * The methods only return strings and run nothing.
 */
using System;
using System.Collections.Generic;
using System.Web;

using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// Vendor-specific subclass of NeiOptimizeBase. The base class calls these protected overrides
    /// to get SQL text, and the constructors set the inherited vendor id, default adjacency level
    /// and service type that the base works with.
    /// </summary>
    public class NeiOptimizeHW: NeiOptimizeBase
    {
        public NeiOptimizeHW()
            : base()
        {
            // VendorID must be set before AdjLevel because the default level is looked up by that
            // id. The same literal 1 appears in the SQL as the vendor_id column of the adjacency
            // queries and in the tgt_vendor_id test of BuildSql_AdjBordersOnVendor.
            this.VendorID = 1;
            this.AdjLevel = NeiOptimizeBaseHelper.GetDefaultAdjLevel(VendorID);
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the vendor id and adjacency level are
        /// already set when ServiceType is stored.
        /// </summary>
        public NeiOptimizeHW(int serviceType)
            : this()
        {
            this.ServiceType = serviceType;
        }

        /// <summary>
        /// Doubles every single quote so that a value placed between single quotes in the SQL stays
        /// one literal. For example, O'X becomes O''X. A null input is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Applies EscapeSqlLiteral to each element and returns a new array of the same length. It
        /// is used for the BSC oid lists, which are quoted and joined afterwards.
        /// </summary>
        private static string[] EscapeSqlLiterals(string[] values)
        {
            return Array.ConvertAll(values, EscapeSqlLiteral);
        }

        #region DAL

        /// <summary>
        /// 一阶邻区
        /// </summary>
        /// <param name="neJoinOrIn"></param>
        /// <param name="cityId"></param>
        /// <param name="timeStampString"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        protected override string BuildOneWayCheckSql(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString, int? carrFreq)
        {
            // Only one of join_sql and where_sql is filled, depending on SqlBuildType. For any
            // other build type, such as EntireCity, neither restriction is added, so derived table
            // a covers every row of the time stamp, city and frequency.
            string join_sql = string.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                join_sql = string.Format("inner join {0} c on c.oid = a.related_sector", neJoinOrIn.SqlPart);
            string where_sql = string.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                where_sql = string.Format("and a.related_sector in ({0})", neJoinOrIn.SqlPart);
            string hint = string.Empty;
            // Adds full-scan hints for both derived tables when more than 100 cell oids are
            // involved or the whole city is checked. For example, 150 oids joined through a temp
            // table get the hint, while 50 oids in an in-list do not.
            if (neJoinOrIn.CellOidCount > 100 || neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.EntireCity)
                hint = "/*+full(a) full(b)*/";

            // The same column list serves derived tables a and b, so both expose a carrier
            // together with its neighbour's target columns.
            const string fields_sql = @"oid,
                           related_sector,
                           related_sector_Lcname,
                           pn,
                           Sector_id,
                           carr_freq,
                           tgt_oid,
                           tgt_related_sector,
                           tgt_related_sector_Lcname,
                           tgt_pn,
                           tgt_sector_id,
                           tgt_carr_freq";

            // Derived table a holds the filtered source carriers and b holds every carrier row of
            // the same time stamp, joined where a's target is b's own oid. The where clause keeps
            // pairs where a neighbour's neighbour has a's PN and is a different carrier than a.
            // Placeholders: 0 columns, 1 table, 2 temp-table join, 3 time stamp, 4 city, 5
            // frequency, 6 hint, 7 in-list.
            const string sql = @"
            select {6} distinct a.oid,
                a.related_sector relatedSector,
                a.related_sector_Lcname lcName,
                a.pn,
                a.Sector_id sectorNo,
                a.carr_freq carrFreq,
                b.oid oid1,
                b.related_sector relatedSector1,
                b.related_sector_Lcname lcName1,
                b.pn pn1,
                b.Sector_id sectorNo1,
                b.carr_freq carrFreq1,
                b.tgt_oid oid2,
                b.tgt_related_sector relatedSector2,
                b.tgt_related_sector_Lcname lcName2,
                b.tgt_pn pn2,
                b.tgt_sector_id sectorNo2,
                b.tgt_carr_freq carrFreq2
              from (select {0}
                      from {1}
                     where time_stamp = {3}
                       {4} {5}
                       and pn > 0 
                   ) a
             inner join (select {0}
                           from {1}
                          where time_stamp = {3}
                            and pn > 0
                         ) b on a.tgt_oid = b.oid
            {2} {7}
             where a.pn = b.tgt_pn
               and a.oid <> b.tgt_oid";

            // A null city or frequency leaves its fragment empty, so that filter is dropped. For
            // example, cityId 21 gives " and city_id = 21". These fragments go into derived table
            // a only; b is limited by time stamp and PN alone.
            string city_id_sql = string.Empty, carrfreqsql = string.Empty;
            if (cityId != null) city_id_sql = string.Format(" and city_id = {0}", cityId.Value);
            if (carrFreq != null) carrfreqsql = string.Format(" and carr_freq = {0}", carrFreq.Value);

            // Only the first comma-separated name from GetParaTableName is used here.
            // timeStampString is inserted as-is, so the caller must pass a complete SQL
            // expression.
            string[] tableNames = GetParaTableName().Split(',');
            string sqlstr = string.Format(sql,
                fields_sql, tableNames[0],
                join_sql, timeStampString, city_id_sql, carrfreqsql, hint, where_sql);

            return sqlstr;
        }

        /// <summary>
        /// 二阶干扰
        /// </summary>
        /// <param name="neJoinOrIn"></param>
        /// <param name="cityId"></param>
        /// <param name="timeStampString"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        protected override string BuildTwoWayCheckSql(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString, int? carrFreq)
        {
            // Here the temp table is joined inside derived table a under alias d, and the in-list
            // goes into a's own where clause. Both therefore limit the starting carriers before
            // the chain is built.
            string join_sql = string.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                join_sql = string.Format("inner join {0} d on d.oid = a.related_sector", neJoinOrIn.SqlPart);
            string where_sql = string.Empty;
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                where_sql = string.Format(" and a.related_sector in ({0})", neJoinOrIn.SqlPart);

            // Qualified as a.oid because the inner select can also join temp table d, which has
            // its own oid column. The other columns are left unqualified.
            const string fields_sql = @"a.oid,
                           related_sector,
                           related_sector_Lcname,
                           pn,
                           Sector_id,
                           carr_freq,
                           tgt_oid,
                           tgt_related_sector,
                           tgt_related_sector_Lcname,
                           tgt_pn,
                           tgt_sector_id,
                           tgt_carr_freq";

            // Three derived tables are scanned, so the full hint names a, b and c. The threshold
            // and triggers are the same as in the one-way check.
            string hint = string.Empty;
            if (neJoinOrIn.CellOidCount > 100 || neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.EntireCity)
                hint = "/*+full(a) full(b) full(c)*/";

            // Builds a two-hop chain a → b → c on target oids and keeps rows where c's target has
            // a's PN. It excludes chains that come back to a, or that repeat a carrier in adjacent
            // steps, and ignores zero or negative PNs at every level. The output adds c's target
            // as a third set of columns after the one-way columns.
            const string sql = @"
            select {6} distinct a.oid,
                a.related_sector relatedSector,
                a.related_sector_Lcname lcName,
                a.pn,
                a.Sector_id sectorNo,
                a.carr_freq carrFreq,

                b.oid oid1,
                b.related_sector relatedSector1,
                b.related_sector_Lcname lcName1,
                b.pn pn1,
                b.Sector_id sectorNo1,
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

              from (select {0}
                      from {1} a
                     {2}
                     where time_stamp = {3}
                       {4} {5} {7}
                       and pn > 0
                   ) a
             inner join (select {0}
                           from {1} a
                          where time_stamp = {3}
                            and pn > 0
                         ) b on a.tgt_oid = b.oid

             inner join (select {0}
                           from {1} a
                          where time_stamp = {3}
                            and pn > 0
                         ) c on b.tgt_oid = c.oid
             where a.pn = c.tgt_pn
               and a.pn > 0 and b.pn > 0 and c.pn > 0 
               and a.tgt_pn > 0 and b.tgt_pn > 0 
               and a.oid <> b.tgt_oid
               and b.oid <> c.tgt_oid
               and a.oid <> c.tgt_oid";

            // As in the one-way check, the city and frequency fragments apply only to derived
            // table a. Tables b and c take every row of the time stamp with a positive PN.
            string city_id_sql = string.Empty, carrfreqsql = string.Empty;
            if (cityId != null) city_id_sql = string.Format(" and city_id = {0}", cityId.Value);
            if (carrFreq != null) carrfreqsql = string.Format(" and carr_freq = {0}", carrFreq.Value);

            string[] tableNames = GetParaTableName().Split(',');
            string sqlstr = string.Format(sql,
                fields_sql, tableNames[0],
                join_sql, timeStampString, city_id_sql, carrfreqsql, hint, where_sql);

            return sqlstr;
        }

        /// <summary>
        /// 相邻扇区同邻频冲突检查
        /// </summary>
        /// <param name="tempTableName"></param>
        /// <param name="cityId"></param>
        /// <param name="timeStampString"></param>
        /// <param name="carrFreq"></param>
        /// <param name="isEntireCity"></param>
        /// <returns></returns>
        protected override string BuildCheckSamePNSql(string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool isEntireCity)
        {
            // When the check is not for the entire city, the temp table (alias b) limits rows to
            // the listed sectors. For a whole city no join is added.
            string join_sql = string.Empty;
            if (!isEntireCity)
                join_sql = string.Format("inner join {0} b on b.oid = a.related_sector", tempTableName);

            // Runs the same select against the first and second parameter tables and combines them
            // with union, which also removes duplicate rows. Each row is a neighbour relation
            // whose target has the same positive PN as its source but is a different sector.
            // is_extnbr 0 is shown as 否 and any other value as 是.
            const string sql = @"
            select city_id,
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
             {5}
             where time_stamp = {2}
               {3} {4}
               and pn > 0
               and pn = tgt_pn and related_sector<>tgt_related_sector
            union
            select city_id,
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
              from {1} a
             {5}
             where time_stamp = {2}
               {3} {4}
               and pn > 0
               and pn = tgt_pn and related_sector<>tgt_related_sector";

            string city_id_sql = string.Empty, carrfreqsql = string.Empty;
            // Columns are qualified with alias a because the temp table b can be joined into the
            // same from clause.
            if (cityId != null) city_id_sql = string.Format(" and a.city_id = {0}", cityId.Value);
            if (carrFreq != null) carrfreqsql = string.Format(" and a.carr_freq = {0}", carrFreq.Value);

            string[] tableNames = GetParaTableName().Split(',');
            // GetParaTableName must return at least two names here, because index 1 is read. The
            // same city, frequency and join fragments go into both halves of the union.
            string sqlstr = string.Format(sql,
                tableNames[0], tableNames[1],
                    timeStampString,
                    city_id_sql, carrfreqsql, join_sql
                    );

            return sqlstr;
        }

        /// <summary>
        /// 相邻扇区PN是否不同网络类型相同
        /// </summary>
        /// <param name="tempTableName"></param>
        /// <param name="cityId"></param>
        /// <param name="timeStampString"></param>
        /// <param name="carrFreq"></param>
        /// <param name="isEntireCity"></param>
        /// <returns></returns>
        protected override string BuildCheckPNErrorSql(string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool isEntireCity)
        {
            // The temp-table join sits inside the distinct derived table, so it limits the source
            // sectors before the comparison with ne_sector_c.
            string join_sql = string.Empty;
            if (!isEntireCity)
                join_sql = string.Format("inner join {0} b on b.oid = a.related_sector", tempTableName);

            // Inserted into the inner select distinct, so identical relation rows collapse before
            // the outer join. The is_extnbr text mapping is already applied at this level.
            const string fields_sql = @"a.city_id,
                                        a.related_sector,
                                        a.related_sector_lcname,
                                        a.pn,
                                        a.related_bts ,
                                        a.related_bsc ,

                                        a.tgt_related_bts ,
                                        a.tgt_related_bsc ,
                                        a.tgt_city_Id,
                                        a.tgt_related_sector,
                                        a.tgt_related_sector_lcname,
                                        case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                                        a.tgt_pn";

            // Each distinct neighbour relation is left-joined to ne_sector_c for its target sector
            // at the same time stamp. The outer where clause keeps relations whose stored target
            // PN differs from that sector's PN in ne_sector_c, which is returned as tgtPN2. Where
            // no ne_sector_c row matches, c.pn is null, the <> test is not true, and the relation
            // is not returned.
            const string sql = @"
                select distinct 
                       a.city_id                   cityID,
                       a.related_sector            RelatedSector,
                       a.related_sector_lcname     lcName,
                       a.pn                        pn1,
                       a.related_bts               relatedBts,
                       a.related_bsc               relatedBsc,

                       a.tgt_related_bts           tgtRelatedBts,
                       a.tgt_related_bsc           tgtRelatedBsc,
                       a.tgt_city_Id               tgtCityID,
                       a.tgt_related_sector        tgtRelatedSector,
                       a.tgt_related_sector_lcname tgtLcName,
                       a.tgt_pn                    tgtPN1,
                       a.is_extnbr,
                       c.pn                        tgtPN2
                  from (select distinct {5}
                          from {0} a
                         {4}
                         where a.time_stamp = {1}
                           {2} {3}
                        ) a
                  left outer join ne_sector_c c on a.tgt_related_sector = c.oid and c.time_stamp = {1}
                 where  a.tgt_pn <> c.pn";

            string city_id_sql = string.Empty, carrfreqsql = string.Empty;
            if (cityId != null) city_id_sql = string.Format(" and a.city_id = {0}", cityId.Value);
            if (carrFreq != null) carrfreqsql = string.Format(" and a.carr_freq = {0}", carrFreq.Value);

            string[] tableNames = GetParaTableName().Split(',');
            // Placeholder 1, the time stamp, is used both in the inner filter and in the join to
            // ne_sector_c, so both sides come from the same snapshot.
            string sqlstr = string.Format(sql,
                tableNames[0],
                timeStampString,
                city_id_sql, carrfreqsql, join_sql, fields_sql
                );

            return sqlstr;
        }

        /// <summary>
        /// 获取同邻频检查SQL语句
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="btsJoinOrIn"></param>
        /// <param name="sectorJoinOrIn"></param>
        /// <param name="carrJoinOrIn"></param>
        /// <param name="timeStampString"></param>
        /// <param name="isExternalAdj"></param>
        /// <param name="levelId"></param>
        /// <param name="carrType"></param>
        /// <returns></returns>
        protected override string BuildQueryAdjCellsSql(ObjFilter filter, NeJoinOrIn btsJoinOrIn, NeJoinOrIn sectorJoinOrIn, NeJoinOrIn carrJoinOrIn, String timeStampString, bool? isExternalAdj, String levelId, NeiOptimizeCarrType carrType)
        {
            // Each filter array adds an in-list only when it is non-null and non-empty. A null or
            // empty array adds no condition, so that level is not filtered.
            string citySql = string.Empty;
            if (filter.CityID != null && filter.CityID.Length > 0)
                citySql = string.Format(" and {0}.city_id in ({1})", "a", NeiOptimizeBaseHelper.JoinArray<uint>(filter.CityID));
            string districtSql = string.Empty;
            if (filter.DistrictID != null && filter.DistrictID.Length > 0)
                districtSql = string.Format(" and {0}.district_id in ({1})", "a", NeiOptimizeBaseHelper.JoinArray<uint>(filter.DistrictID));
            string bscSql = string.Empty;
            // The BSC oids are escaped and joined with ',' between them, and the surrounding
            // quotes complete the list. For B1 and O'X this yields in ('B1','O''X').
            if (filter.BscOid != null && filter.BscOid.Length > 0)
                bscSql = string.Format(" and {0}.related_bsc in ('{1}')", "a", NeiOptimizeBaseHelper.JoinArray<string>(EscapeSqlLiterals(filter.BscOid), "','"));
            string extNbrSql = string.Empty;
            // A null isExternalAdj returns both internal and external neighbours. True gives
            // is_extnbr = 1 and false gives 0.
            if (isExternalAdj != null)
                extNbrSql = string.Format(" and {0}.is_extnbr = {1}", "a", isExternalAdj.Value ? 1 : 0);

            string carrFrenqency = string.Empty;
            if (filter.CarrFreq != null)
                carrFrenqency = string.Format("and {0}.carr_freq = {1}", "a", filter.CarrFreq.Value);

            #region 生成表连接或in语句
            // For BTS, sector and carrier alike, the matching NeJoinOrIn picks either a temp-table
            // join (aliases b, c and d) or an in-list on alias a. Any other build type adds
            // nothing for that level and leaves it unrestricted.
            string inSectorSql = string.Empty,
            inBtsSql = string.Empty,
            inCarrSql = string.Empty,
            joinBtsSql = string.Empty,
            joinSectorSql = string.Empty,
            joinCarrSql = string.Empty;

            if (btsJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                joinBtsSql = string.Format(" inner join {0} b on b.oid = a.related_bts", btsJoinOrIn.SqlPart);
            else if (btsJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                inBtsSql = string.Format(" and {0}.related_bts in ({1})", "a", btsJoinOrIn.SqlPart);

            if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                joinSectorSql = string.Format(" inner join {0} c on c.oid = a.related_sector", sectorJoinOrIn.SqlPart);
            else if (sectorJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                inSectorSql = string.Format(" and {0}.related_sector in ({1})", "a", sectorJoinOrIn.SqlPart);

            if (carrJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
                joinCarrSql = string.Format(" inner join {0} d on d.oid = a.oid", carrJoinOrIn.SqlPart);
            else if (carrJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
                inCarrSql = string.Format(" and {0}.oid in ({1})", "a", carrJoinOrIn.SqlPart);
            #endregion

            #region 同邻频
            // Placeholders 1 to 3 take the joins, 4 takes the time stamp and 5 to 12 take the
            // conditions, all ANDed together. The literal vendor_id of 1 matches VendorID.
            const string sqlCommon = @"                        
                        select a.oid,
                               related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               Sector_id,
                               carr_id,
                               carr_freq,
                               related_sector_lcName lc_name,
                               pn,
                               1 vendor_id,

                               adj_no,
                               tgt_oid,
                               tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_pn,
                               tgt_related_sector_lcName tgt_lc_name,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_carr_id,
                               tgt_carr_freq,
                               tgt_vendor_id
                          from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9} {10} {11} {12}";
            // Table names come from GetParaTableName(levelId). The first name feeds the
            // same-carrier query, which is built unless only different-carrier rows are requested.
            string[] tableName = GetParaTableName(levelId).Split(',');
            string sqlStr1 =  string.Empty;
            if(carrType != NeiOptimizeCarrType.DifferentCarr)
            {
                sqlStr1 = string.Format(sqlCommon, tableName[0], joinBtsSql, joinSectorSql, joinCarrSql, timeStampString, citySql, districtSql, bscSql, carrFrenqency, extNbrSql, inBtsSql, inSectorSql, inCarrSql);
            }
            
            #region 同网不同载频组
            // This template has the same projection as sqlCommon, so the two results can be
            // combined with union.
            const string sqlDifferrent = @"                        
                        select a.oid,
                               related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               Sector_id,
                               carr_id,
                               carr_freq,
                               related_sector_lcName lc_name,
                               pn,
                               1 vendor_id,
                               
                               adj_no,
                               tgt_oid,
                               tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_pn,
                               tgt_related_sector_lcName tgt_lc_name,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_carr_id,
                               tgt_carr_freq,
                               tgt_vendor_id
                          from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9} {10} {11} {12}";
            string sqlStr2 = string.Empty;
            // Built only when different-carrier rows are wanted and a second table name exists.
            // Otherwise sqlStr2 stays empty.
            if (carrType != NeiOptimizeCarrType.SameCarr && tableName.Length > 1)
            {
                sqlStr2 = string.Format(sqlDifferrent, tableName[1], joinBtsSql, joinSectorSql, joinCarrSql, timeStampString, citySql, districtSql, bscSql, carrFrenqency, extNbrSql, inBtsSql, inSectorSql, inCarrSql);
            }
            #endregion
            
            string sqlStr = string.Empty;
            // SameCarr returns only the first query, and DifferentCarr returns only the second,
            // which is empty text when there was one table name. All unions the two queries, or
            // falls back to the first when the second is empty. For example, All with names
            // "T1,T2" gives T1 union T2, and with "T1" gives T1 alone.
            switch(carrType)
            {
                case NeiOptimizeCarrType.SameCarr:
                    sqlStr = sqlStr1;
                    break;
                case NeiOptimizeCarrType.DifferentCarr:
                    sqlStr = sqlStr2;
                    break;
                case NeiOptimizeCarrType.All:
                    string sqlTail = @"{0} 

                                        union 

                                        {1}";
                    sqlStr = string.IsNullOrEmpty(sqlStr2) ? sqlStr1 : string.Format(sqlTail, sqlStr1, sqlStr2);
                    break;
            }
            #endregion

            return sqlStr;
        }

        /// <summary>
        /// 获取目标邻频冲突检查SQL语句
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="tmpBtsTableName"></param>
        /// <param name="tmpSectorTableName"></param>
        /// <param name="tmpCarrOidTableName"></param>
        /// <param name="timeStampString"></param>
        /// <param name="isExternalAdj"></param>
        /// <param name="levelId"></param>
        /// <returns></returns>
        protected override string BuildQueryAdjCellsSqlByTargetNe(ObjFilter filter, string tmpBtsTableName, string tmpSectorTableName, string tmpCarrOidTableName, string timeStampString, bool? isExternalAdj, string levelId)
        {
            // Mirrors BuildQueryAdjCellsSql but filters on the target side. City, district, BSC
            // and frequency all test tgt_ columns, so the query returns relations whose neighbour
            // lies in the chosen area, whatever the source.
            string citySql = string.Empty;
            if (filter.CityID != null && filter.CityID.Length > 0)
                citySql = string.Format(" and {0}.tgt_city_id in ({1})", "a", NeiOptimizeBaseHelper.JoinArray<uint>(filter.CityID));

            string districtSql = string.Empty;
            if (filter.DistrictID != null && filter.DistrictID.Length > 0)
                districtSql = string.Format(" and {0}.tgt_district_id in ({1})", "a", NeiOptimizeBaseHelper.JoinArray<uint>(filter.DistrictID));

            string bscSql = string.Empty;
            if (filter.BscOid != null && filter.BscOid.Length > 0)
                bscSql = string.Format(" and {0}.tgt_related_bsc in ('{1}')", "a", NeiOptimizeBaseHelper.JoinArray<string>(EscapeSqlLiterals(filter.BscOid), "','"));

            string extNbrSql = string.Empty;
            if (isExternalAdj != null)
                extNbrSql = string.Format(" and {0}.is_extnbr = {1}", "a", isExternalAdj.Value ? 1 : 0);

            string joinBtsSql = string.Empty;
            // The joins are driven by the filter arrays, not by the table names. An empty or null
            // array means no join even if a table name is passed, and each join matches the temp
            // table against a target column.
            if (filter.BtsOid != null && filter.BtsOid.Length > 0)
                joinBtsSql = string.Format(" inner join {0} b on b.oid = a.tgt_related_bts", tmpBtsTableName);

            string joinSectorSql = string.Empty, joinCarrSql = string.Empty;
            string carrFrenqency = string.Empty;
            if (filter.CarrFreq != null)
                carrFrenqency = string.Format("and {0}.tgt_carr_freq = {1}", "a", filter.CarrFreq.Value);

            if (filter.SectorOid != null && filter.SectorOid.Length > 0)
                joinSectorSql = string.Format(" inner join {0} c on c.oid = a.tgt_related_sector", tmpSectorTableName);
            if (filter.CarrOid != null && filter.CarrOid.Length > 0)
                joinCarrSql = string.Format(" inner join {0} d on d.oid = a.tgt_oid", tmpCarrOidTableName);

            const string sqlCommon = @"                        
                        select a.oid,
                               related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               Sector_id,
                               carr_id,
                               carr_freq,
                               related_sector_lcName lc_name,
                               pn,
                               1 vendor_id,
                               
                               adj_no,
                               tgt_oid,
                               tgt_related_sector,
                               tgt_city_id,
                               tgt_related_bsc,
                               tgt_related_bts,
                               tgt_sector_id,
                               tgt_pn,
                               tgt_related_sector_lcName tgt_lc_name,
                               case is_extnbr when 0 then '否' else '是' end is_extnbr,
                               tgt_carr_id,
                               tgt_carr_freq,
                               tgt_vendor_id
                          from {0} a {1} {2} {3}
                         where a.time_stamp = {4} {5} {6} {7} {8} {9}";


            // Unlike BuildQueryAdjCellsSql, this method has no carrier-type choice. With two or
            // more names the first two are always unioned, and with one name only the first is
            // queried.
            string[] tableName = GetParaTableName(levelId).Split(',');
            string sqlSameCarr = string.Format(sqlCommon, tableName[0], joinBtsSql, joinSectorSql, joinCarrSql, timeStampString, citySql, districtSql, bscSql, carrFrenqency, extNbrSql);
            if(tableName.Length > 1)
            {
                string sqlDifferrentCarr = string.Format(sqlCommon, tableName[1], joinBtsSql, joinSectorSql, joinCarrSql, timeStampString, citySql, districtSql, bscSql, carrFrenqency, extNbrSql);
                const string sqlTail = @"{0} 

                                        union 

                                        {1}";
                return string.Format(sqlTail, sqlSameCarr, sqlDifferrentCarr);
            }
            else
            {
                return sqlSameCarr;
            }
        }
        #region 边界检查
        /// <summary>
        /// BSC边界检查
        /// </summary>
        /// <param name="tempTableName"></param>
        /// <param name="timeStampString"></param>
        /// <param name="isEntireCity"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public override string BuildQueryBscBorderSql(string tempTableName, string timeStampString, bool isEntireCity, int cityId)
        {
            // Lists neighbour relations in one city whose source and target sit under different
            // BSCs. The temp-table join narrows the result to the listed sectors unless the entire
            // city is checked.
            string innerSql = string.Empty;
            if (!isEntireCity)
                innerSql = string.Format("inner join {0} b on a.related_sector = b.oid", tempTableName);

            const string sqlTemplate = @"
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

            // Both of the first two table names are read, so GetParaTableName must return at least
            // two here. The same join, time stamp and city go into both halves of the union.
            string[] tableName = GetParaTableName().Split(',');
            string sqlStr = string.Format(sqlTemplate, tableName[0], innerSql, timeStampString, cityId);
            string sqlStr1 = string.Format(sqlTemplate, tableName[1], innerSql, timeStampString, cityId);

            const string sqlTail = @"{0} 

                                        union 

                                        {1}";

            return string.Format(sqlTail, sqlStr, sqlStr1);
        }

        /// <summary>
        /// 城市边界检查
        /// </summary>
        /// <param name="tempTableName"></param>
        /// <param name="timeStampString"></param>
        /// <param name="isEntireCity"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public override string BuildQueryCityBorderSql(string tempTableName, string timeStampString, bool isEntireCity, int cityId)
        {
            // Same structure as the BSC border check, using the temp-table join unless the entire
            // city is checked.
            string innerSql = string.Empty;
            if (!isEntireCity)
                innerSql = string.Format("inner join {0} b on a.related_sector = b.oid", tempTableName);

            // Keeps relations from the given city whose target sector carries a different city id.
            // Both ids come from the same neighbour row, so no extra lookup is needed.
            const string sqlTemplate = @"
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

            string[] tableName = GetParaTableName().Split(',');
            string sqlStr = string.Format(sqlTemplate, tableName[0], innerSql, timeStampString, cityId);
            string sqlStr1 = string.Format(sqlTemplate, tableName[1], innerSql, timeStampString, cityId);

            const string sqlTail = @"{0} 

                                        union 

                                        {1}";

            return string.Format(sqlTail, sqlStr, sqlStr1);
        }
        #endregion
        /// <summary>
        /// Lists neighbour relations with positive PNs in one city, together with the increment
        /// value stored in the parameter's own table for the target sector at the same time stamp.
        /// Rows with a null increment are excluded by the join condition. The expression that
        /// GetModFuncExpression builds from the target PN and the increment column must also be
        /// greater than zero.
        /// </summary>
        protected override string BuildCheckPn_IncSql(string tempTableName, string timeStampString, int cityId, bool isEntireCity)
        {
            // The parameter definition supplies the table, the column and the level, and it is
            // looked up on every call. A missing definition, or a LevelId other than L00602,
            // throws before any SQL is built. The same two checks repeat in BuildQueryPn_IncSql
            // and GetQuery_PN_INC_Sql.
            string pnIncParaId = GetPN_INCParaId();
            PlatParaAttrDef pnIncPara = PlatParaAttrDef.GetById(pnIncParaId);
            if (pnIncPara == null)
                throw new Exception(String.Format("华为BSC级PN偏置增量参数{0}不存在！", pnIncParaId));
            if (pnIncPara.LevelId != "L00602") throw new Exception(String.Format("华为PN偏置增量参数{0}不是BSC级参数，不能进行运算！", pnIncParaId));

            
            string innerSql = string.Empty;
            if (!isEntireCity)
                innerSql = string.Format("inner join {0} b on b.oid = a.related_sector", tempTableName);

            const string sqlTemplate = @"
            select a.city_id,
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
             {3}
              inner join {4} c on a.tgt_related_sector = c.oid and c.{5} is not null
             where a.time_stamp = {1}
               {2} 
               and a.pn > 0 and a.tgt_pn > 0 and c.time_stamp = {1} and {6} > 0";

            // The expression comes from the shared AdoNetHelper instance rather than being written
            // inline, and it fills placeholder 6 of the where clause.
            string mod = RNOP.UIDS.DAL.Share.AdoNetHelper.Instance.GetModFuncExpression("a.tgt_pn", "c." + pnIncPara.FieldName);

            // cityId is not nullable here, so the city condition is always present.
            string cityIDCondition = string.Format(" and a.city_id = {0}", cityId);
            string[] tableName = GetParaTableName().Split(',');
            string sqlStr = string.Format(sqlTemplate, tableName[0], timeStampString, cityIDCondition, innerSql, pnIncPara.TableName, pnIncPara.FieldName, mod);

            return sqlStr;
        }
        /// <summary>
        /// Returns each sector's increment value. Sectors are read from necur_sector_c rather than
        /// from GetParaTableName and are joined to the parameter table through their BSC oid. The
        /// optional temp table matches the sector's own oid, not related_sector.
        /// </summary>
        protected override string BuildQueryPn_IncSql(string tempTableName, string timeStampString, int cityId, bool isEntireCity)
        {
            string pnIncParaId = GetPN_INCParaId();
            PlatParaAttrDef pnIncPara = PlatParaAttrDef.GetById(pnIncParaId);
            if (pnIncPara == null)
                throw new Exception(String.Format("华为BSC级PN偏置增量参数{0}不存在！", pnIncParaId));
            if (pnIncPara.LevelId != "L00602") throw new Exception(String.Format("华为PN偏置增量参数{0}不是BSC级参数，不能进行运算！", pnIncParaId));

            string innerSql = string.Empty;
            if (!isEntireCity)
                innerSql = string.Format("inner join {0} b on b.oid = a.oid", tempTableName);

            // necur_sector_c is read without a time stamp. Only the parameter table c is filtered
            // by time stamp, while both a and c are filtered by city.
            const string sqlTemplate = @"
            select a.oid,
                   c.{4} PN_INC
              	from necur_sector_c a
             {0}
             inner join {1} c on a.related_bsc = c.oid
              
             where a.city_id = {3} and a.pn > 0 and c.time_stamp = {2} 
                   and c.city_id = {3} and c.{4} is not null
            ";

            string sqlStr = string.Format(sqlTemplate, innerSql, pnIncPara.TableName, timeStampString, cityId, pnIncPara.FieldName);
            return sqlStr;
        }
        /// <summary>
        /// Finds neighbour rows whose target oid equals their own oid, that is, a carrier listed as
        /// its own neighbour. Only the first parameter table is checked, and the city condition is
        /// always present.
        /// </summary>
        protected override string BuildCheckSameOidSql(string tmpTableName, int cityId, string timeStampString, bool isEntireCity)
        {
            string innerSql = string.Empty;
            if (!isEntireCity)
                innerSql = string.Format("inner join {0} b on b.oid = a.related_sector", tmpTableName);

            const string sqlTemplate = @"
            select city_id,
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
             {3}
             where time_stamp = {1}
               {2} 
               and a.oid = a.tgt_oid
             ";

            string cityIDCondition = string.Format(" and a.city_id = {0}", cityId);

            string[] tableName = GetParaTableName().Split(',');
            string sqlStr = string.Format(sqlTemplate, tableName[0], timeStampString, cityIDCondition, innerSql);

            return sqlStr;
        }
        /// <summary>
        /// Builds a lookup of the increment for one sector. The sector is loaded by oid to get its
        /// BSC, and that BSC is then matched against oid in the parameter table. An unknown sector
        /// throws before the SQL is built.
        /// </summary>
        protected override string GetQuery_PN_INC_Sql(string oid, string timeStampString)
        {
            string pnIncParaId = GetPN_INCParaId();
            PlatParaAttrDef pnIncPara = PlatParaAttrDef.GetById(pnIncParaId);
            if (pnIncPara == null)
                throw new Exception(String.Format("华为BSC级PN偏置增量参数{0}不存在！", pnIncParaId));
            if (pnIncPara.LevelId != "L00602") throw new Exception(String.Format("华为PN偏置增量参数{0}不是BSC级参数，不能进行运算！", pnIncParaId));

            CSector sector = CSector.GetById(oid);
            if (sector == null) throw new Exception(String.Format("要查询PN偏置增量参数的扇区OID[{0}]并不存在于现网中。", oid));
            // The BSC oid is escaped because it sits inside quotes. The column name is used twice
            // through placeholder 0, once as the output and once in the not-null test.
            string sql = "select {0}  PN_INC from {1} where oid='{2}' and {0} is not null and time_stamp = {3} ";
            sql = String.Format(sql, pnIncPara.FieldName, pnIncPara.TableName, EscapeSqlLiteral(sector.RelatedBsc), timeStampString);
            return sql;
        }
        /// <summary>
        /// Lists the distinct source carriers that have at least one neighbour whose tgt_vendor_id
        /// is not 1, the VendorID this class sets. Only the first parameter table is read.
        /// </summary>
        protected override string BuildSql_AdjBordersOnVendor(string tempTableName, int? cityId, string timeStampString, int? carrFreq, bool isEntireCity)
        {
            string innerSql = string.Empty;
            if (!isEntireCity)
                innerSql = string.Format(" inner join {0} b on b.oid = a.related_sector", tempTableName);

            string cityIDCondition = string.Empty;
            if (cityId != null)
                cityIDCondition = string.Format(" and a.city_id = {0}", cityId.Value);

            // Placeholder 4 (city) is placed before placeholder 3 (frequency). Either may be
            // empty, which leaves only the time stamp and vendor tests.
            const string sqlTemplate = @"                        
                        select distinct a.oid,
                               related_sector,
                               city_id,
                               related_bsc,
                               related_bts,
                               Sector_id,
                               carr_id,
                               carr_freq,
                               related_sector_lcName lc_name,
                               pn,
                               adj_no
                          from {0} a
                        {1} 
                         where a.time_stamp = {2} {4} {3} and 1 <> tgt_vendor_id";

            string carrFrequency = string.Empty;
            if (carrFreq != null) carrFrequency = string.Format("and a.carr_freq = {0}", carrFreq.Value);

            string[] tableName = GetParaTableName().Split(',');
            string sqlStr = string.Format(sqlTemplate, tableName[0], innerSql, timeStampString, 
                carrFrequency, cityIDCondition);

            return sqlStr;
        }
        #endregion

        #region BLL

        /// <summary>
        /// Builds an aggregated neighbour query over a performance table. Filters accumulate in
        /// whereSql, the select list gains one sum per configured counter, and fieldCaptions is
        /// filled as a side effect so the caller can label the columns.
        /// </summary>
        protected override string CreateSwitchTimesOnSectorSql(
  int cityId,
  string tmpTable,
  AlysTime time,
  string perfTableName,
  RNOP.UIDS.BLL.Share.Utils.ModCommCfgData fieldConfigData,
  Dictionary<string, string> fieldCaptions,
  int? carrFreq)
        {
            // A non-empty tmpTable is added as a comma join with its condition in the where
            // clause. Otherwise "where 1=1" is used so that every later fragment can start with
            // "and".
            string fromTable = perfTableName + " a";
            System.Text.StringBuilder whereSql = new System.Text.StringBuilder(300);
            if (tmpTable.Length > 0)
            {
                fromTable = fromTable + "," + tmpTable + " b ";
                whereSql.Append(" where a.related_sector = b.oid");
            }
            else
            {
                whereSql.Append(" where 1=1");
            }

            #region 地市载频条件
            // The city condition is always applied. The frequency condition is added only when
            // carrFreq has a value.
            whereSql.AppendFormat(" and a.city_id={0} ", cityId);
            if (carrFreq != null) whereSql.AppendFormat(" and a.carr_freq={0} ", carrFreq);
            #endregion

            #region 时间条件
            //过滤原始数据
            if (time.Hours != null && time.Hours.Length > 0)
            {
                // When hours are selected, AlysTime builds a condition that also tests the hour
                // column s_hour. Otherwise only start_time bounds are used.
                whereSql.AppendFormat(" and {0}", time.GetTimeWhere("a.s_hour", "a.start_time", "a.start_time"));
            }
            else
            {
                whereSql.AppendFormat(" and {0}",time.GetTimeWhereWithoutHour("a.start_time", "a.start_time"));
            }
            #endregion

            System.Text.StringBuilder sql = new System.Text.StringBuilder(500);
            // lc_name and tgt_lc_name are the sector oids repeated under a second alias. Because
            // they equal grouped columns, the group by clause below needs no separate entry for
            // them.
            string querycolumns = " a.oid,a.related_sector,a.related_sector as lc_name,a.carr_freq,a.related_bsc,a.tgt_oid,a.tgt_related_sector,a.tgt_related_sector as tgt_lc_name,a.tgt_carr_freq,a.tgt_related_bsc ";
            sql.AppendFormat("select {0}", querycolumns);

            // ItemValue is a comma-separated list of column|alias|caption triples. For example,
            // "att_cnt|att|Attempts" adds ",sum(nvl(a.att_cnt,0)) as att" and sets
            // fieldCaptions["att"] = "Attempts", and nvl counts null values as 0. An item with
            // fewer than three parts throws IndexOutOfRangeException. A repeated alias, or one the
            // caller's dictionary already holds, throws from Dictionary.Add.
            string[] itemList = fieldConfigData.ItemValue.Split(',');
            foreach (string item in itemList)
            {
                string[] tempList = item.Split('|');
                sql.AppendFormat(",sum(nvl(a.{0},0)) as {1} ", tempList[0], tempList[1]);
                fieldCaptions.Add(tempList[1], tempList[2]);
            }

            sql.AppendFormat(" from {0} ", fromTable);
            // whereSql already begins with "where", so it is appended directly after the from
            // clause.
            sql.Append(whereSql);

            // Groups by every non-aggregated source and target column, so each carrier pair yields
            // one row of summed counters, ordered by source oid and then target oid.
            sql.Append(@" group by a.oid,a.related_sector,a.carr_freq,
                    a.related_bsc,a.tgt_oid,a.tgt_related_sector,a.tgt_carr_freq,
                    a.tgt_related_bsc 
                order by a.oid, a.tgt_oid");

            return sql.ToString();
        }
        #endregion
    }
}
