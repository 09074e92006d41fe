/*
 * Part of the per-cell report builder; it turns a sector id into a single-row MDataTable that
 * describes the target sector, with columns other sector rows can share. The table gets the SECTOR
 * hint name, is filled from CSector.GetById, and is returned with its changes accepted.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using RNOP.UIDS.Share.BLL.Config;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.UITools;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.DAL.CDMA.BaseData;
using RNOP.UIDS.Model.Share;
using RNOP.UIDS.BLL.Share.Analysis;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.Analysis;
using RNOP.UIDS.CDMA.DAL.UserAlys;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Analysis.CoverArea;
using RNOP.UIDS.Log;
using log4net;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    /// <summary>
    /// 对指定的小区逐个生成小区专题分析报表类
    /// </summary>
    public partial class DimAlysisReport
    {
        /// <summary>
        /// Each report instance gets a logger from Logger.GetLogger, keyed to this type.
        /// </summary>
        ILog logger = Logger.GetLogger(typeof(DimAlysisReport));

        #region 一些两跨小区处理的相关方法

        /// <summary>
        /// 获取目标小区信息
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <returns></returns>
        private MDataTable GetTargetSectorTDataTable(string sectorOid)
        {
            // Rows added to this table later must match these column names and types, because
            // DataRow fields are typed by their column.
            MDataTable dt = new MDataTable();
            dt.TableName = MDataTable.HintTableName.SECTOR;
            dt.Columns.Add("oid", typeof(string));
            dt.Columns.Add("lac", typeof(int));
            dt.Columns.Add("ci", typeof(int));
            dt.Columns.Add("btsoid", typeof(int));
            dt.Columns.Add("bscoid", typeof(int));
            dt.Columns.Add("center_location", typeof(RNOP.UIDS.Infrastructure.MapWrapper.EbMercatorPoint));
            dt.Columns.Add("north_xy", typeof(RNOP.UIDS.Infrastructure.MapWrapper.EbMercatorPoint));
            dt.Columns.Add("south_xy", typeof(RNOP.UIDS.Infrastructure.MapWrapper.EbMercatorPoint));
            dt.Columns.Add("west_xy", typeof(RNOP.UIDS.Infrastructure.MapWrapper.EbMercatorPoint));
            dt.Columns.Add("east_xy", typeof(RNOP.UIDS.Infrastructure.MapWrapper.EbMercatorPoint));
            dt.Columns.Add("longitude", typeof(System.Double));
            dt.Columns.Add("latitude", typeof(System.Double));
            dt.Columns.Add("direction", typeof(System.Double));
            dt.Columns.Add("azimuth", typeof(System.Double));
            dt.Columns.Add("distance", typeof(System.Double));
            dt.Columns.Add("feed_horizontal_rpattern", typeof(System.Double));
            dt.Columns.Add("lc_name", typeof(string));
            dt.Columns.Add("id", typeof(string));
            dt.Columns.Add("relation", typeof(int));//0，目标小区；3.二跨小区；2.库中定单向，1.库中双向

            // An unknown id fails fast with an exception that carries the id, instead of returning
            // an empty table.
            CSector targetSector = CSector.GetById(sectorOid);
            if (targetSector == null)
            {
                throw new Exception("数据库不存在该小区[" + sectorOid + "]，请确认数据是否存在");
            }
            DataRow newRow;
            newRow = dt.NewRow();
            newRow["oid"] = targetSector.Oid;
            newRow["lac"] = targetSector.Lac;
            newRow["ci"] = targetSector.Ci;
            newRow["btsoid"] = targetSector.RelatedBts;
            newRow["bscoid"] = targetSector.RelatedBsc;
            newRow["center_location"] = targetSector.CenterLocation;
            newRow["north_xy"] = targetSector.NorthXy;
            newRow["south_xy"] = targetSector.SouthXy;
            newRow["west_xy"] = targetSector.WestXy;
            newRow["east_xy"] = targetSector.EastXy;
            newRow["longitude"] = targetSector.Longitude;
            newRow["latitude"] = targetSector.Latitude;
            newRow["direction"] = targetSector.Direction;
            newRow["azimuth"] = targetSector.Azimuth;
            newRow["distance"] = targetSector.Distance;
            // feed_horizontal_rpattern comes from a method call on the sector, while the other
            // columns copy properties.
            newRow["feed_horizontal_rpattern"] = targetSector.FeedHorizontalRpattern();
            newRow["lc_name"] = targetSector.LcName;
            newRow["id"] = targetSector.GetIDInUIDS();
            // Relation 0 marks this row as the target cell, using the codes noted on the relation
            // column.
            newRow["relation"] = 0;
            dt.Rows.Add(newRow);
            // AcceptChanges moves the new row from Added to Unchanged, so code that later inspects
            // row states or calls GetChanges does not see it as a pending insert.
            dt.AcceptChanges();
            return dt;
        }

        #endregion


    }
}
