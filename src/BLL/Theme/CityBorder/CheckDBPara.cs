/*
 * Lists the sectors whose hard-handoff parameters differ from the expected values: first_list 0,
 * incriticalcell 1 and handoffmode 'handover'. Three vendor config entries map keys to parameter
 * ids, and those ids resolve to real column names. A SQL query then joins the carrier and sector
 * parameter tables with a temporary table of the filtered sector OIDs. Each row it returns becomes
 * a result row with a text naming the failed checks, and the temporary table is dropped in the
 * finally block whatever happens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.CityBorder
{
    public class CheckDBPara
    {
        public MDataTable CheckPara(int vendorId, Model.Conditions.ObjFilter filter, DateTime timeStamp)
        {

            MDataTable reslutTable = new MDataTable("硬切换参数检查结果");
            reslutTable.Columns.Add("SectorOid", typeof(string));
            reslutTable.Columns.Add("LcName", typeof(string));
            reslutTable.Columns.Add("first_list", typeof(string));
            reslutTable.Columns.Add("incriticalcell", typeof(string));
            reslutTable.Columns.Add("handoffmode", typeof(string));
            reslutTable.Columns.Add("Advice", typeof(string));
            reslutTable.Columns["SectorOid"].Caption = "扇区OID";
            reslutTable.Columns["LcName"].Caption = "扇区名称";
            reslutTable.Columns["Advice"].Caption = "检查结果";

            IList<CdlCfgAlysData> cfgWords = CdlCfgAlysData.GetCdlCfgAlysDataList("CityBorderParaCheck", vendorId, null, null, null, null);


            // Exactly three entries are required; any other count returns the table with its
            // columns but no rows. A repeated Content value would make Dictionary.Add throw.
            if (cfgWords == null || cfgWords.Count != 3) //配置不对则返回空结果
            {
                return reslutTable;
            }
            Dictionary<string, string> paraPairs = new Dictionary<string, string>(cfgWords.Count); //返回参数名和参数名称对应关系
            foreach (CdlCfgAlysData pair in cfgWords)
            {
                paraPairs.Add(pair.Content,pair.Alias);
            }



            // Each indexer throws KeyNotFoundException if the config lacks that key.
            string firstColumn = PlatParaAttrDef.GetById(paraPairs["first_list"]).FieldName ;
            string incriticalcell = PlatParaAttrDef.GetById(paraPairs["incriticalcell"]).FieldName ;
            string handoffmode = PlatParaAttrDef.GetById(paraPairs["handoffmode"]).FieldName ;

            StringBuilder commandText = new StringBuilder(100);

            commandText.AppendFormat("select a.related_sector,b.lc_name, a.{0} first_list ,a.{1} incriticalcell,b.{2} handoffmode  from ",firstColumn,incriticalcell,handoffmode);

            commandText.Append(GetCarrParaTableName(vendorId) + " a,");
            commandText.Append(GetSectorParaTableName(vendorId) + " b,");

            var sectorTable = SectorData.FindSectors(filter);

            // The temporary table is created outside the try, so an exception from the table-name
            // lookups above leaves nothing to drop.
            string sectorTabaleName = AdoNetHelper.Instance.SaveMiddleTempTable(sectorTable, "oid");
            commandText.Append(sectorTabaleName + " c ");

            // Only the first city of the filter is used, and an empty CityID array throws here.
            uint cityid = filter.CityID[0];
            string timeString = AdoNetHelper.Instance.GetDateExpression(timeStamp);

            // Both parameter tables are held to the same timestamp and city. The clause appended
            // next keeps only rows where at least one of the three values differs from its
            // expected value.
            commandText.AppendFormat(" where a.time_stamp = {0} and a.city_id ={1} and a.related_sector = c.oid and b.oid = c.oid and  b.time_stamp = {0} and b.city_id ={1}", timeString, cityid);

            /*除开为算全是硬切换m */

            commandText.AppendFormat(" and (a.{0}<>0 or a.{1}<>1 or b.{2}<>'handover') ", firstColumn, incriticalcell, handoffmode);

            try
            {
            using (var  dataReader =  AdoNetHelper.Instance.GetDataReader(commandText.ToString()))
            {



            while (dataReader.Read())
            {//因小区参数查询基本涉及所有小区没必要再从新获取扇区名，否则要效率
                string advice = string.Empty;
                // Each failed check appends "name |", and the last two characters are then cut
                // off. With first_list and incriticalcell wrong, "first_list | incriticalcell |"
                // becomes "first_list | incriticalcell".
                if (dataReader[2].ToString() != "0")
                    advice += "first_list |";
                if (dataReader[3].ToString() != "1")
                    advice += " incriticalcell |";
                if (dataReader[4].ToString() != "handover")
                    advice += " Handoffmode |";
                advice = advice.Remove(advice.Length - 2);
                // Values are added in the column order declared at the top: OID, name, the three
                // raw values, then the advice.
                reslutTable.Rows.Add(dataReader[0].ToString(), dataReader[1], dataReader[2], dataReader[3], dataReader[4], "硬切换参数配置错误：" + advice);
            }
            }
            }
            finally
            {
                AdoNetHelper.Instance.DeleteMiddleTempTable(sectorTabaleName);
            }

            return reslutTable;
        }

        /// <summary>
        /// Both lookups go through here, and a missing table name stops the whole check with an
        /// exception.
        /// </summary>
        private string GetParaTableName(int vendorId,string levelId)
        {
            string tableName = PlatVendorTable.GetParaTableName(vendorId, null, levelId, 0);
            if (string.IsNullOrEmpty(tableName))
                throw new Exception ("未能获取到邻区参数表名");
            return tableName;
        }

        /// <summary>
        /// Passes a fixed level code that selects the carrier-level parameter table, the one
        /// aliased a in the query.
        /// </summary>
        protected string GetCarrParaTableName(int vendorId)
        {
            return GetParaTableName(vendorId, "L00605");

        }

        /// <summary>
        /// Passes the level code for the sector-level table, aliased b in the query.
        /// </summary>
        protected string GetSectorParaTableName(int vendorId)
        {
            return GetParaTableName(vendorId, "L00604");
        }
    }
}
