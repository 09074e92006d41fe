/*
 * Shared helpers for the call-drop KPI analyses. They turn a sector filter into an array of cell
 * OIDs and read one module's configuration rows into a content-to-alias dictionary. They also
 * caption a result table by column position, replacing the cell, BTS and BSC columns with display
 * names looked up per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.CallDropAnalysis
{
    public class KPIBase

    {
        protected string[] GetOidsFromObjFilter(Model.Conditions.ObjFilter  filter)
        {
            // The array is sized to the row count, and rows are copied in table order; a row whose
            // oid is not a string leaves a null entry.
            RNOP.UIDS.CustomObjects.MDataTable sec = SectorData.FindSectors(filter);
            string[] oids = new string[sec.Rows.Count];
            int count = 0;
            foreach (System.Data.DataRow dr in sec.Rows)
            {
                oids[count++] = dr["oid"] as string;
            }
            return oids;
        }
  
        /// <summary>
        /// 根据配置表获取dictionary,key为需要匹配到的字段名，value为展示字段
        /// </summary>
        /// <param name="moduleName">配置表模块名</param>
        /// <returns>配置表数据dictionary</returns>
        protected Dictionary<string, string> GetConfigFields(string moduleName)
        {
            // Passes vendor 0 to the two-argument overload.
            return GetConfigFields(moduleName, 0);
        }

        /// <summary>
        /// 根据配置表获取dictionary,key为需要匹配到的字段名，value为展示字段，内容只包括指定厂家的
        /// </summary>
        /// <param name="moduleName">配置表模块名</param>
        /// <param name="vendorId">厂家</param>
        /// <returns>配置表数据dictionary</returns>
        protected Dictionary<string, string> GetConfigFields(string moduleName, int vendorId)
        {
            IList<Model.BaseData.CdlCfgAlysData> alysData = CdlCfgAlysData.GetCdlCfgAlysDataList(moduleName, vendorId);
            Dictionary<string, string> confDic = new Dictionary<string, string>(alysData.Count);

            foreach (CdlCfgAlysData d in alysData)
            {
                // Content becomes the key, so two configuration rows with the same content make
                // Add throw ArgumentException.
                confDic.Add(d.Content, d.Alias);
            }

            return confDic;
        }


        /// <summary>
        /// 设置列头标题
        /// </summary>
        /// <param name="dt"></param>
        protected RNOP.UIDS.CustomObjects.MDataTable SetCaption(RNOP.UIDS.CustomObjects.MDataTable dt)
        {
            // Assumes the table starts with oid, name, BTS and BSC columns, in that order.
            dt.Columns[0].Caption = "小区OID";
            dt.Columns[1].Caption = "小区名称";
            dt.Columns[2].Caption = "所属BTS";
            dt.Columns[3].Caption = "所属BSC";

            //基于时间小区
            if (dt.Columns[4].ColumnName == "start_time")
            {
                dt.Columns[4].Caption = "时间";
            }

            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // If the sector in column 0 is unknown, the row keeps its raw values; each later
                // continue likewise skips the remaining translations for that row.
                Model.CSector sector = Model.CSector.GetById(dr[0].ToString());
                if (sector == null)
                {
                    continue;
                }

                dr[1] = sector.LcName;

                // The BTS is found through the sector's RelatedBts, while the BSC below is found
                // from the raw value still in column 3.
                Model.CBts bts = Model.CBts.GetById(sector.RelatedBts);
                if (bts == null)
                {
                    continue;
                }
                dr[2] = bts.LcName;

                Model.CBsc bsc = Model.CBsc.GetById(dr[3].ToString());
                if (bsc == null)
                {
                    continue;
                }
                dr[3] = bsc.LcName;
            }

            return dt;
        }
    }
}
