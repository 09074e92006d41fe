/*
 * Checks sector-level neighbour relations for two-way consistency: for each adjacency row it looks
 * for the reverse row in the same parameter table at a given time stamp and labels the result
 * 双向邻区, 反向缺失 or 正向缺失. One path builds a single union SQL statement for a whole cell set, narrowed
 * by a temp-table join or an IN list. The other path queries one cell's forward rows, fetches its
 * reverse rows through the base class, and matches the two tables in memory. Both constructors fix
 * the adjacency level to Sector, which the SQL builder passes to GetParaTableName.
 */
using System;
using System.Data;
using System.Data.Common;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    internal class NeiRelationCheckOnSector : NeiRelationCheck
    {

        /// <summary>
        /// Service type defaults to 0 when only the vendor is given.
        /// </summary>
        public NeiRelationCheckOnSector(int vendorId)
            : this(vendorId, 0)
        {

        }

        public NeiRelationCheckOnSector(int vendorId, int serviceType)
        {
            ServiceType = serviceType;
            VendorID = vendorId;
            AdjLevel = AdjLevelType.Sector;
        }

        protected override string BuildTheCheckOfAdjRelationSql(NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString, int? carrFreq, NeiOptimizeCarrType carrType)
        {
            string joinForResult1st = String.Empty;
            string joinForResult2nd = string.Empty;
            string inConditionForResult1st = string.Empty;
            string inConditionForResult2nd = string.Empty;

            // A temp-table set is inner-joined as alias c and an IN-list set becomes an extra
            // condition; any other build type adds neither, so the query covers every row at the
            // time stamp and is narrowed only by the city filter.
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                // The first half filters by source cell a.oid and the second by target b.tgt_oid,
                // so the second half finds relations that point into the chosen cells.
                joinForResult1st = string.Format("inner join {0} c on a.oid = c.oid", neJoinOrIn.SqlPart);
                joinForResult2nd = string.Format("inner join {0} c on b.tgt_oid = c.oid", neJoinOrIn.SqlPart);
            }
            else if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                inConditionForResult1st = String.Format("and a.oid in ({0})", neJoinOrIn.SqlPart);
                inConditionForResult2nd = String.Format("and b.tgt_oid in ({0})", neJoinOrIn.SqlPart);
            }

            string cityCondition1 = string.Empty;
            string cityCondition2 = string.Empty;
            // cityCondition1 restricts b by target city and cityCondition2 restricts a by its own
            // city; both begin with "and" so they can be appended to an existing join or where
            // clause.
            if (cityId.HasValue)
            {
                cityCondition1 = String.Format("and b.tgt_city_id = {0}", cityId.Value);
                cityCondition2 = String.Format(" and a.city_id = {0}", cityId.Value);
            }

            string adjNo = "adj_no";
            // Under IsAtl the adjacency number comes from the column named by
            // GetAdjCellPriorColName instead of adj_no.
            if (IsAtl())
            {
                adjNo = GetAdjCellPriorColName();
            }

            string hintFullForOracle = string.Empty;

            // The full-scan hint is added only when not IsAtl and the set has more than 100 cells
            // or is the entire city; e.g. 150 cells via a temp table get the hint, while 50 cells
            // via an IN list do not; it goes right after both select keywords through {8}.
            if (!IsAtl() && (neJoinOrIn.CellOidCount > 100 || neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.EntireCity))
            {
                hintFullForOracle = "/*+full(a) full(b) */";
            }

            // The first half left-joins every row a at the time stamp to its reverse row b,
            // running from a's target back to a, and labels it 反向缺失 when b is absent, otherwise
            // 双向邻区; the second half starts from b and keeps only rows with no reverse a, labelled
            // 正向缺失; UNION also drops duplicate rows.
            string sqltemplate =
                @"
                select {8} a.oid relatedSector,
                       a.lc_name lcName,
                       a.related_bsc relatedBsc,
                       a.related_bts relatedBts,
                       a.sector_id sectorNo,
                       a.pn,
                       a.{6} adjNo,
                       {7} vendorId,
                       a.tgt_oid tgtRelatedSector,
                       a.tgt_lc_name tgtLcName,
                       a.tgt_related_bsc tgtRelatedBsc,
                       a.tgt_related_bts tgtRelatedBts,
                       a.tgt_sector_id tgtSectorNo,
                       a.tgt_vendor_id tgtVendorId,
                       a.tgt_pn tgtPn,
                       case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       case
                         when b.oid is null then
                          '反向缺失'
                         else
                          '双向邻区'
                       end flag
                  from {0} a
                  {4}
                  left outer join {0} b on a.tgt_oid = b.oid
                                                               and a.oid = b.tgt_oid
                                                               and b.time_stamp = {1}
                                                               {2}
                 where a.time_stamp = {1} {3} {9}
                union
                select {8} b.oid relatedSector,
                       b.lc_name lcName,
                       b.related_bsc relatedBsc,
                       b.related_bts relatedBts,
                       b.sector_id sectorNo,
                       b.pn,
                       b.{6} adjNo,
                       {7} vendorId,
                       b.tgt_oid tgtRelatedSector,
                       b.tgt_lc_name tgtLcName,
                       b.tgt_related_bsc tgtRelatedBsc,
                       b.tgt_related_bts tgtRelatedBts,
                       b.tgt_sector_id tgtSectorNo,
                       b.tgt_vendor_id tgtVendorId,
                       b.tgt_pn tgtPn,
                       case b.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       case
                         when a.oid is null then
                          '正向缺失'
                         else
                          '双向邻区'
                       end flag
                  from {0} b
                  
                  left outer join {0} a on b.tgt_oid = a.oid
                                                               and b.oid = a.tgt_oid
                                                               and a.time_stamp ={1}
                                                               {3}
                 {5}
                 where b.time_stamp = {1}
                   {2} {10}
                   and a.oid is null";

            // Argument order must match the numbered placeholders: {0} table, {1} time stamp,
            // {2}/{3} city conditions, {4}/{5} joins, {6} adjacency column, {7} vendor, {8} hint,
            // {9}/{10} IN conditions.
            string sql = String.Format(sqltemplate,
                GetParaTableName(AdjLevel),
             timeStampString,
             cityCondition1,
             cityCondition2,
            joinForResult1st,
            joinForResult2nd,
            adjNo,
            VendorID, hintFullForOracle, inConditionForResult1st, inConditionForResult2nd);
            return sql;
        }

        protected override MDataTable CheckAdjRelationWithCrossVendor(string cellOid, int? carrFreq, string timeStampString)
        {
            string adjNo = "adj_no";
            if (IsAtl())
            {
                adjNo = GetAdjCellPriorColName();
            }

            // Fetches the forward rows of the one cell; every row starts as 双向邻区 and is downgraded
            // below when no reverse match exists; columns the sector level lacks, such as oid and
            // SID, are filled with null or empty strings to keep a fixed column layout.
            string strSql =
                @"select null oid, '' SID,'' NID,
                       a.oid relatedSector,
                       a.lc_name lcName,
                       a.related_bsc relatedBsc,
                       a.related_bts relatedBts,
                       a.sector_id sectorNo,
                       null carrFreq,
                       a.pn,
                       a.{3} adjNo,
                       4 vendorId,
                       null tgtOid, '' tgtSID,''  tgtNID,
                       a.tgt_oid tgtRelatedSector,
                       a.tgt_lc_name tgtLcName,
                       a.tgt_related_bsc tgtRelatedBsc,
                       a.tgt_related_bts tgtRelatedBts,
                       a.tgt_sector_id tgtSectorNo,
                       a.tgt_pn tgtPn,
                       a.tgt_Vendor_Id  tgtVendorId,
                       case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       null tgtCarrFreq,
                       '双向邻区' flag
                  from {0} a where time_stamp={1} and a.oid = '{2}'";

            MDataTable resultA = new MDataTable();
            // Single quotes are doubled before the OID goes inside the quoted literal, and a null
            // OID becomes an empty string.
            string safeCellOid = (cellOid ?? string.Empty).Replace("'", "''");
            string sqlForResultA = String.Format(strSql, GetParaTableName(), timeStampString, safeCellOid, adjNo);
            JobProgressListener.ReportWorkProgress("正在查询正向邻区... ...");
            AdoNetHelper.Instance.Fill(sqlForResultA, resultA);

            JobProgressListener.ReportWorkProgress("正在查询反向邻区... ...");
            MDataTable resultB = QueryAdjRelationsWithTargetOidAndCrossVendor(cellOid, carrFreq, timeStampString);

            JobProgressListener.ReportWorkProgress("正在确定正反向邻区关系... ...");
            // Matching compares each forward row's target sector with the reverse rows'
            // relatedSector; e.g. a forward row to sector S with a reverse row whose relatedSector
            // is S marks that reverse row 双向邻区, and with no such row the forward row itself
            // becomes 反向缺失.
            foreach (DataRow row in resultA.Rows)
            {
                string tgtRelatedCarr = row["tgtRelatedSector"].ToString();
                DataRow[] rows = resultB.Select(String.Format("relatedSector = '{0}' ", tgtRelatedCarr));
                if (rows.Length > 0)
                {
                    foreach (DataRow r in rows)
                    {
                        r["flag"] = "双向邻区";
                    }
                }
                else
                {
                    row["flag"] = "反向缺失";
                }
            }

            //反向查询出来是正向缺失的数据
            DataRow[] dataRowsA = resultB.Select("flag='Y'");
            // Reverse rows the loop above did not overwrite, still flagged 'Y', are copied into
            // resultA as 正向缺失; adding from ItemArray relies on resultB's column order matching
            // resultA's, and ExchangeAll is then applied to each copied row.
            foreach (DataRow dataRow in dataRowsA)
            {
                DataRow newRow = resultA.Rows.Add(dataRow.ItemArray);
                newRow["flag"] = "正向缺失";
                ExchangeAll(newRow);
            }
            // The result holds the forward rows plus the copied 正向缺失 rows.
            return resultA;
        }
    }
}
