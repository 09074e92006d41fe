/*
 * Checks carrier-level neighbour relations for two-way consistency, both by generating SQL and,
 * for a single cell, by comparing in memory. The overridden SQL builder reads the parameter table
 * name for the carrier level. When IsHw() holds, that name is a comma-separated pair: either one
 * table is picked by carrier type, or both are merged with UNION. Each generated query labels
 * every relation '双向邻区' (two-way), '反向缺失' (reverse missing) or '正向缺失' (forward missing). The
 * cross-vendor method fills one cell's forward relations, fetches reverse ones, marks matches, and
 * appends reverse relations that have no forward partner.
 */
using System;
using System.Data;
using System.Linq;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 按频点邻区关系一致性检查
    /// </summary>
    public class NeiRelationCheckOnCarr : NeiRelationCheck
    {
        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="vendorId"></param>
        public NeiRelationCheckOnCarr(int vendorId)
            : this(vendorId, 0)
        {
        }

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="serviceType">1x/Do,0:1x,1:Do</param>
        public NeiRelationCheckOnCarr(int vendorId, int serviceType)
        {
            // All three settings are base-class properties. AdjLevel is set to Carr, the level the
            // SQL builder later passes to GetParaTableName.
            ServiceType = serviceType;
            VendorID = vendorId;
            AdjLevel = AdjLevelType.Carr;
        }

        protected override string BuildTheCheckOfAdjRelationSql(
            NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString, int? carrFreq, NeiOptimizeCarrType carrType)
        {
            string paraTableName = GetParaTableName(AdjLevel);
            if (IsHw())
            {
                // The All carrier type needs both tables at once, so the two-table builder unions
                // them. Every other carrier type narrows to a single table name below.
                if (carrType == NeiOptimizeCarrType.All)
                {
                    return this.BuildTheCheckOfAdjRelationSqlForHw2Table(neJoinOrIn, paraTableName, cityId, timeStampString, carrFreq);
                }
                // On this path the name must split into at least two parts. DifferentCarr takes
                // index 1 and every other non-All type takes index 0; for example, 'T0,T1' with
                // DifferentCarr gives T1.
                var paraTableNames = paraTableName.Split(',');
                var tableIdxTmp = (carrType == NeiOptimizeCarrType.DifferentCarr) ? 1 : 0;
                paraTableName = paraTableNames[tableIdxTmp];       
            }
            return this.BuildTheCheckOfAdjRelationSql(neJoinOrIn, cityId, timeStampString, carrFreq, paraTableName);
        }
        /// <summary>
        /// Builds a two-part UNION over one table. The first part takes each relation a and
        /// left-joins its reverse b: same time stamp, b's source is a's target and b's target is
        /// a's source. The second part takes each relation b that has no forward partner a. Filters
        /// on the joined side sit in the ON clause rather than WHERE, so the left join still keeps
        /// rows that have no partner.
        /// </summary>
        private string BuildTheCheckOfAdjRelationSql(
            NeJoinOrIn neJoinOrIn, int? cityId, string timeStampString, int? carrFreq, string paraTableName)
        {
            string joinSqlA = string.Empty, joinSqlB = string.Empty;
            string inExprA = string.Empty, inExprB = string.Empty;
            //拼写关联小区子表 或者 in exp部分
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                // With a temp table of cells, the first part keeps relations whose source sector
                // is in the set and the second part keeps those whose target sector is. An InExp
                // build does the same with IN lists, and any other build type (such as a whole
                // city) adds neither.
                joinSqlA = string.Format("inner join {0} c on a.related_sector = c.oid", neJoinOrIn.SqlPart);
                joinSqlB = string.Format("inner join {0} c on b.tgt_related_sector = c.oid", neJoinOrIn.SqlPart);
            }
            else if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                inExprA = string.Format(" and a.related_sector in ({0})", neJoinOrIn.SqlPart);
                inExprB = string.Format(" and b.tgt_related_sector in ({0})", neJoinOrIn.SqlPart);
            }
            string strCityCondition = string.Empty, strCityCondition2 = string.Empty;
            if (cityId.HasValue)
            {
                // The first part filters a.city_id in its WHERE and b.tgt_city_id inside the
                // reverse join. The second part swaps these, putting b.tgt_city_id in its WHERE
                // and a.city_id in its join.
                strCityCondition = string.Format("and b.tgt_city_id = {0}", cityId.Value);
                strCityCondition2 = string.Format("and a.city_id = {0}", cityId.Value);
            }
            string strCarrCondition = string.Empty, strCarrCondition2 = string.Empty;
            if (carrFreq.HasValue)
            {
                // The carrier filters mirror the city filters: a.carr_freq goes on a's side and
                // b.tgt_carr_freq on b's side. Each lands in WHERE or in the ON clause according
                // to which side drives that part.
                strCarrCondition = string.Format("and a.carr_freq = {0}", carrFreq.Value);
                strCarrCondition2 = string.Format("and b.tgt_carr_freq = {0}", carrFreq.Value);
            }

            // The column read as adjNo is adj_no by default, replaced by the helper's column name
            // when IsAtl() holds.
            string adjCellPriorColName =  "adj_no" ;
            if (IsAtl())
            {
                adjCellPriorColName = NeiOptimizeBaseHelper.GetAdjCellPriorColName();
            }

            string strFull = string.Empty;
            // Above 100 cells, or for a whole city, an Oracle optimizer hint requests full scans
            // of a and b. For example, 100 cells gets no hint but 101 does.
            if (neJoinOrIn.CellOidCount > 100 || neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.EntireCity)
            {
                strFull = "/*+full(a) full(b) */";
            }
            
            // Placeholders: {0} table, {1} time stamp, {2}/{3} city filters, {4}/{7} temp-table
            // joins, {5}/{6} carrier filters, {8} VendorID emitted as a constant column, {9}
            // adjacency column, {10} hint, {11}/{12} IN filters. The closing 'a.oid is null' keeps
            // only forward-missing rows in the second part, because two-way pairs already come
            // from the first. UNION then drops any duplicate rows.
            string strSql = @"
                select {10} a.oid,
                       a.related_sector relatedSector,
                       a.related_sector_lcname lcName,
                       a.related_bsc relatedBsc,
                       a.related_bts relatedBts,
                       a.sector_id sectorNo,
                       a.carr_freq carrFreq,
                       {8} vendorId,
                       a.pn,
                       a.{9} adjNo,
                       a.tgt_oid tgtOid,
                       a.tgt_related_sector tgtRelatedSector,
                       a.tgt_related_sector_lcname tgtLcName,
                       a.tgt_related_bsc tgtRelatedBsc,
                       a.tgt_related_bts tgtRelatedBts,
                       a.tgt_sector_id tgtSectorNo,
                       a.tgt_vendor_id tgtVendorId,
                       a.tgt_pn tgtPn,
                       case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       a.tgt_carr_freq tgtCarrFreq,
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
                                                               {6} {2}
                 where a.time_stamp = {1}
                    {5} {3} {11}
                union
                select {10} b.oid,
                       b.related_sector relatedSector,
                       b.related_sector_lcname lcName,
                       b.related_bsc relatedBsc,
                       b.related_bts relatedBts,
                       b.sector_id sectorNo,
                       b.carr_freq carrFreq,
                       {8} vendorId,
                       b.pn,
                       b.{9} adjNo,
                       b.tgt_oid tgtOid,
                       b.tgt_related_sector tgtRelatedSector,
                       b.tgt_related_sector_lcname tgtLcName,
                       b.tgt_related_bsc tgtRelatedBsc,
                       b.tgt_related_bts tgtRelatedBts,
                       b.tgt_sector_id tgtSectorNo,
                       b.tgt_vendor_id tgtVendorId,
                       b.tgt_pn tgtPn,
                       case b.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       b.tgt_carr_freq tgtcarrFreq,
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
                                                                {5} {3} 
                 {7}
                 where b.time_stamp = {1}
                   {6} {2} {12}
                   and a.oid is null";
            // Arguments are positional, so their order must stay in step with the placeholder
            // numbers; moving one shifts a filter onto the wrong side.
            string sql = string.Format(strSql, 
                paraTableName, timeStampString, 
                strCityCondition, strCityCondition2,
                joinSqlA,strCarrCondition, strCarrCondition2, joinSqlB,VendorID,adjCellPriorColName,strFull,inExprA,inExprB);
            return sql;
        }

        /// <summary>
        /// Runs the same check as the single-table builder, but each side of every join is a UNION
        /// of the two tables named in paraTableName, so a relation stored in either table counts.
        /// Inside every subquery the table is aliased a. Target-side filters are therefore written
        /// on a.tgt_* columns, and they act as b's conditions once the subquery itself is aliased
        /// b.
        /// </summary>
        private string BuildTheCheckOfAdjRelationSqlForHw2Table(
            NeJoinOrIn neJoinOrIn, string paraTableName, int? cityId, string timeStampString, int? carrFreq)
        {
            string joinSqlA = string.Empty, joinSqlB = string.Empty;
            string inExprA = string.Empty, inExprB = string.Empty;
            //拼写关联小区子表 或者 in exp部分
            if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.JoinTempTable)
            {
                // joinSqlB matches the cell set against the target sector and is used only in the
                // second part's driving subquery.
                joinSqlA = string.Format("inner join {0} c on a.related_sector = c.oid", neJoinOrIn.SqlPart);
                joinSqlB = string.Format("inner join {0} c on a.tgt_related_sector = c.oid", neJoinOrIn.SqlPart);
            }
            else if (neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.InExp)
            {
                inExprA = string.Format(" and a.related_sector in ({0})", neJoinOrIn.SqlPart);
                inExprB = string.Format(" and a.tgt_related_sector in ({0})", neJoinOrIn.SqlPart);
            }

            var strFull = string.Empty;
            if (neJoinOrIn.CellOidCount > 100 || neJoinOrIn.SqlBuildType == NeCollectionSqlBuildType.EntireCity)
            {
                strFull = "/*+full(a) full(b) */";
            }

            // One column list is shared by all eight subqueries, so they stay union-compatible.
            // is_extnbr is already turned into text here, so the outer query selects it as is.
            // vendor_id is the literal 1 rather than a table column.
            var strSelect = @"
                       a.oid,
                       a.related_sector,
                       a.related_sector_lcname,
                       a.related_bsc,
                       a.related_bts,
                       a.sector_id,
                       a.pn,
                       a.adj_no ,
                       1 vendor_id ,
                       a.carr_freq,
                       a.tgt_oid,
                       a.tgt_related_sector,
                       a.tgt_related_sector_lcname,
                       a.tgt_related_bsc,
                       a.tgt_related_bts,
                       a.tgt_sector_id,
                       a.tgt_vendor_Id ,
                       case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       a.tgt_pn,
                       a.tgt_carr_freq";

            string strCityCondition = string.Empty, strCityCondition2 = string.Empty;
            if (cityId.HasValue)
            {
                // These are written on alias a even for target columns, because each subquery
                // aliases its table a. strCityCondition and strCarrCondition2 end up filtering the
                // b side.
                strCityCondition = string.Format("and a.tgt_city_id = {0}", cityId.Value);
                strCityCondition2 = string.Format("and a.city_id = {0}", cityId.Value);
            }
            string strCarrCondition = string.Empty, strCarrCondition2 = string.Empty;
            if (carrFreq.HasValue)
            {
                strCarrCondition = string.Format("and a.carr_freq = {0}", carrFreq.Value);
                strCarrCondition2 = string.Format("and a.tgt_carr_freq = {0}", carrFreq.Value);
            }
            // Placeholders: {0} column list, {1}/{2} the two tables, {3} time stamp, {4}/{9}
            // cell-set joins, {5}/{6} source city and carrier filters, {7}/{8} target city and
            // carrier filters, {10} hint, {11}/{12} IN filters. In each part only the driving
            // subquery gets the cell-set restriction. The joined subquery gets only time, city and
            // carrier filters, so a partner outside the cell set still counts.
            const string strSql = @"
                select {10} a.oid,
                       a.related_sector relatedSector,
                       a.related_sector_lcname lcName,
                       a.related_bsc relatedBsc,
                       a.related_bts relatedBts,
                       a.sector_id sectorNo,
                       a.carr_freq carrFreq,
                       a.pn,
                       a.adj_no adjNo,
                       a.vendor_id vendorId,

                       a.tgt_oid tgtOid,
                       a.tgt_related_sector tgtRelatedSector,
                       a.tgt_related_sector_lcname tgtLcName,
                       a.tgt_related_bsc tgtRelatedBsc,
                       a.tgt_related_bts tgtRelatedBts,
                       a.tgt_sector_id tgtSectorNo,
                       a.tgt_vendor_id tgtVendorId,
                       a.tgt_pn tgtPn,
                       a.is_extnbr,
                       a.tgt_carr_freq tgtcarrFreq,
                       case
                         when b.oid is null then
                          '反向缺失'
                         else
                          '双向邻区'
                       end flag
                  from (select {0}
                          from {1} a
                         {4}
                         where a.time_stamp = {3} {5} {6} {11}
                        union
                        select {0}
                          from {2} a
                         {4}
                         where a.time_stamp = {3} {5} {6} {11}) a

                  left outer join (select {0}
                                     from {1} a
                                    
                                    where a.time_stamp = {3} {7} {8}
                                   union
                                   select {0}
                                     from {2} a
                                    where a.time_stamp = {3} {7} {8}) b 
                                    on a.tgt_oid =b.oid and a.oid = b.tgt_oid

                union

                select {10} b.oid,
                       b.related_sector relatedSector,
                       b.related_sector_lcname lcName,
                       b.related_bsc relatedBsc,
                       b.related_bts relatedBts,
                       b.sector_id sectorNo,
                       b.carr_freq carrFreq,
                       b.pn,
                       b.adj_no adjNo,
                       b.vendor_id vendorId,

                       b.tgt_oid tgtOid,
                       b.tgt_related_sector tgtRelatedSector,
                       b.tgt_related_sector_lcname tgtLcName,
                       b.tgt_related_bsc tgtRelatedBsc,
                       b.tgt_related_bts tgtRelatedBts,
                       b.tgt_sector_id tgtSectorNo,
                       b.tgt_vendor_id tgtVendorId,
                       b.tgt_pn tgtPn,
                       b.is_extnbr,
                       b.tgt_carr_freq tgtcarrFreq,
                       case
                         when a.oid is null then
                          '正向缺失'
                         else
                          '双向邻区'
                       end flag
                  from (select {0}
                          from {1} a
                         {9}
                         where a.time_stamp = {3} {7} {8} {12}
                        union
                        select {0}
                          from {2} a
                         {9}
                         where a.time_stamp = {3} {7} {8} {12}) b
                  left outer join (select {0}
                                     from {1} a
                                   
                                    where a.time_stamp = {3} {5} {6}
                                   union
                                   select {0}
                                     from {2} a
                                    where a.time_stamp = {3} {5} {6}) a 
                                    on b.tgt_oid = a.oid and b.oid = a.tgt_oid
                 where a.oid is null";
            // The name needs at least two comma-separated parts: the first fills {1} and the
            // second fills {2}.
            string[] GWparaTableNames = paraTableName.Split(',');
            var sql = string.Format(strSql,
                strSelect, GWparaTableNames[0], GWparaTableNames[1], timeStampString,
                joinSqlA, strCityCondition2, strCarrCondition,
                strCityCondition, strCarrCondition2,
                joinSqlB, strFull, inExprA, inExprB);
            return sql;
        }

        /// <summary>
        /// 查询小区的跨厂家正向邻区和反向邻区关系.
        /// </summary>
        /// <param name="cellOid">小区Oid.</param>
        /// <param name="carrFreq">载频频点.</param>
        /// <param name="timeStampString">时间串.</param>
        /// <returns>MDataTable 为空则此方法都可能报异常SQL执行错误或者数据连接错误等.</returns>
        protected override MDataTable CheckAdjRelationWithCrossVendor(string cellOid, int? carrFreq,
            string timeStampString)
        {
            string adjCellPriorColName =  "adj_no" ;
            if (IsAtl())
            {
                adjCellPriorColName = NeiOptimizeBaseHelper.GetAdjCellPriorColName();
            }

            // Forward relations of one cell. Every row starts flagged '双向邻区' and may be downgraded
            // below. The SID and NID columns are blank, and vendorId is the literal 2.
            string sql = @"select a.oid,
                       '' SID,'' NID,
                       a.related_sector relatedSector,
                       a.related_sector_lcname lcName,
                       a.related_bsc relatedBsc,
                       a.related_bts relatedBts,
                       a.sector_id sectorNo,
                       a.carr_freq carrFreq,
                       a.pn,
                       a.{3} adjNo,
                       2 vendorId,
                       a.tgt_oid tgtOid,
                       '' tgtSID,'' tgtNID,
                       a.tgt_related_sector tgtRelatedSector,
                       a.tgt_related_sector_lcname tgtLcName,
                       a.tgt_related_bsc tgtRelatedBsc,
                       a.tgt_related_bts tgtRelatedBts,
                       a.tgt_sector_id tgtSectorNo,
                       a.tgt_pn tgtPn,
                       a.tgt_vendor_id tgtVendorId,
                       case a.is_extnbr when 0 then '否' else '是' end is_extnbr,
                       a.tgt_carr_freq tgtCarrFreq,
                       '双向邻区' flag,
                       a.tgt_vendor_id
                  from {0} a where a.time_stamp={1} and a.related_sector = '{2}' ";
            if (carrFreq.HasValue)
            {
                // This is appended before string.Format runs. It contains no braces, so formatting
                // leaves it intact.
                sql += "and a.carr_freq=" + carrFreq.Value;
            }
            MDataTable result = new MDataTable();
            // Only the first name is used, whether GetParaTableName returns a single table or a
            // comma-separated pair.
            string paraTableName = GetParaTableName().Split(',')[0];
            // Single quotes in cellOid are doubled so the value stays inside the quoted SQL
            // literal. A null cellOid formats as an empty string.
            sql = string.Format(sql, paraTableName, timeStampString,
                cellOid == null ? null : cellOid.Replace("'", "''"), adjCellPriorColName);

            JobProgressListener.ReportWorkProgress("正在查询正向邻区... ...");
            AdoNetHelper.Instance.Fill(sql, result);

            JobProgressListener.ReportWorkProgress("正在查询反向邻区... ...");
            // Reverse relations come from the base class. The loop below reads their oid,
            // relatedSector and flag columns, and the append step copies their values into result
            // by position.
            MDataTable target = QueryAdjRelationsWithTargetOidAndCrossVendor(cellOid, carrFreq, timeStampString);

            JobProgressListener.ReportWorkProgress("正在确定正反向邻区关系... ...");
            //双向缺失标识
            foreach (DataRow row in result.Rows)
            {
                string oid = row["oid"].ToString();
                string targetOid = row["tgtOid"].ToString();
                // A target vendor id of '4' is matched by target sector (relatedSector); any other
                // id is matched by exact target oid. Matched reverse rows are re-flagged '双向邻区'.
                // If none match, this forward row becomes '反向缺失'. For example, a forward row with
                // tgtOid X and a reverse row whose oid is X: the reverse row turns '双向邻区' and the
                // forward row keeps its flag.
                if (row["tgtVendorId"].ToString() == "4")
                {
                    string related = row["tgtRelatedSector"].ToString();
                    DataRow[] tmpRs = target.Select(string.Format("relatedSector = '{0}' ", related));
                    if (tmpRs.Length>0)
                    {
                        foreach (var item in tmpRs)
                        {
                            var tmpRow = item;
                            tmpRow["flag"] = "双向邻区";
                        }
                    }
                    else
                    {
                        row["flag"] = "反向缺失";
                    }
                }
                else
                {
                    DataRow[] tmpRs = target.Select(string.Format("oid = '{0}' ", targetOid));
                    if (tmpRs.Length > 0)
                    {
                        foreach (var item in tmpRs)
                        {
                            var tmpRow = item;
                            tmpRow["flag"] = "双向邻区";
                        }
                    }
                    else
                    {
                        row["flag"] = "反向缺失";
                    }
                }
            }

            //找出正向缺失的邻区，过滤并添加至结果集中
            DataRow[] rowsOri = target.Select("flag='Y'");
            // Reverse rows still flagged 'Y' are those no forward row matched, because every
            // matched row was overwritten above. Each one is copied into result by position and
            // relabelled '正向缺失'.
            foreach (DataRow ori in rowsOri)
            {
                DataRow row = ori;
                DataRow added = result.Rows.Add(row.ItemArray);
                added["flag"] = "正向缺失";

                // ExchangeAll receives the copied row in result, not the original row in target.
                ExchangeAll(added);
            }

            // The result holds the forward rows plus the appended forward-missing rows. Reverse
            // rows that matched a forward row are not added.
            return result;
        }

    }
}
