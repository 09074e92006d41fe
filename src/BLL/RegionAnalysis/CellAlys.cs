/*
 * Exposes sector (cell) analysis queries behind ICellAlys: CallAlysFactory hands out CellAlys
 * instances, and each CellAlys method passes its arguments to either CommonGis or the static
 * CellAlysQuery data layer and returns the result unchanged. The only state is the forReports
 * flag. It is fixed when the instance is built and is passed through to the sector info query and
 * to every sector check query. Nothing is cached, so every call runs a fresh query.
 */
using System;
using System.Data;
using Ralvitor.RNOP.Common;
using RNOP.UIDS.CDMA.BLL.GIS;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.DAL.RegionAnalysis;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework.Attributes;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    /// <summary>
    /// Factory registered as a service. Both overloads delegate to CellAlys's static factory
    /// methods, so an instance built here behaves the same as one created directly.
    /// </summary>
    [ServiceImplementation]
    class CallAlysFactory : ICellAlysFactory
    {
        public ICellAlys Create()
        {
            return CellAlys.Create();
        }

        public ICellAlys Create(bool forReport)
        {
            return CellAlys.Create(forReport);
        }
    }


    /// <summary>
    ///  功能: 数据查询层的数据类
    /// </summary>
    [ServiceImplementation]
    public class CellAlys : ICellAlys
    {

        /// <summary>
        /// Set only by the private constructor. It stays false for Create() and for the public
        /// parameterless constructor, and is sent unchanged to CellSectorInfo and to each
        /// Sector...Check query.
        /// </summary>
        private bool forReports = false;
        /// <summary>
        /// 工厂方法创建实例
        /// </summary>
        static public ICellAlys Create(){
            return new CellAlys(false);
        }

        /// <summary>
        /// 工厂方法创建实例
        /// </summary>
        static public ICellAlys Create(bool forReport)
        {
            return new CellAlys(forReport);
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public CellAlys()
        {

        }

        /// <summary>
        /// Used by both static factories; nothing changes the flag afterwards.
        /// </summary>
        private CellAlys(bool forReport)
        {
            forReports = forReport;
        }

        /// <summary>
        /// 取得小区配置信息
        /// </summary>
        /// <param name="cellOid"> 小区</param>
        /// <param name="timeStamp"> 时间</param>
        /// <returns>小区一些配置信息</returns>
        public MDataTable GetCellConfig(string cellOid, DateTime timeStamp)
        {
            // This overload reads base data through the GIS layer at the level code configured
            // under SECTORLEVEL. The AlysTime overload below queries CellAlysQuery directly, so
            // the two overloads take their rows from different sources.
            CommonGis gis = new CommonGis();
            MDataTable dt = gis.GetNeBaseData(cellOid, GlobalVariable.GetLevelCode("SECTORLEVEL"), timeStamp);
            return dt;
        }
        public MDataTable GetCellConfig(string cellOid, AlysTime alysTime)
        {
            return CellAlysQuery.GetSectorConfig(cellOid, alysTime);
        }

        /// <summary>
        /// 取得小区配置参数
        /// </summary>
        /// <param name="cellOid"> 小区</param>
        /// <param name="timeStamp"> 时间</param>
        /// <returns> 小区配置参数. dataset格式</returns>		
        public MDataTable GetCellPara(string cellOid, DateTime timeStamp)
        {
            // Unlike the AlysTime overload, which returns a whole DataSet from CellAlysQuery, this
            // one returns a single table from the GIS parameter query.
            CommonGis gis = new CommonGis();
            MDataTable dt = gis.GetNeParaData(cellOid,timeStamp);
            return dt;
        }

        /// <summary>
        /// 取得小区配置参数
        /// </summary>
        /// <param name="cellOid"> 小区</param>
        /// <param name="alysTime"> 时间</param>
        /// <returns> 小区配置参数. dataset格式</returns>
        public DataSet GetCellPara(string cellOid, AlysTime alysTime)
        {
             return CellAlysQuery.GetSectorPara(cellOid, alysTime);
        }

        public MDataTable GetAdjCellPara(string cellOid, DateTime timeStamp)
        {
            // Uses a plain DateTime rather than an AlysTime, like GetAdjCells and CdlInfo below.
            return CellAlysQuery.GetAdjSectorPara(cellOid, timeStamp);
        }

        //大工参 - 相邻小区性能概要查询
        public MDataTable GetAdjCellPerf(string cellOid, AlysTime alysTime)
        {
            return CellAlysQuery.GetAdjSectorPerf(cellOid, alysTime);
        }

        public MDataTable GetAdjCells(string cellOid, DateTime timeStamp)
        {
            return CellAlysQuery.GetAdjSectors(cellOid, timeStamp);
        }

        /// <summary>
        /// 得到cdl统计信息
        /// </summary>
        /// <param name="cellOid"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public MDataTable CdlInfo(string cellOid, DateTime timeStamp)
        {
            return CellAlysQuery.GetCdlData(cellOid, timeStamp);
        }

        public MDataTable CellCounterTrend(string cellOid, AlysTime alysTime)
        {
            return CellAlysQuery.CellCounterTrend(cellOid, alysTime);
        }

        public MDataTable CellSectorInfo(string sectorOid, AlysTime alysTime)
        {
            // Passes the report flag chosen at construction along with the sector and time.
            return CellAlysQuery.CellSectorInfo(sectorOid, alysTime, forReports);
        }

        /// <summary>
        /// 小区分析专用方法，获取数据专用方法
        /// <para>
        ///为判断是否发生了Tch空闲资源不足 提供数据
        ///</para>
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public MDataTable SectorTchBlockCheck(string sectorOid, AlysTime alysTime)
        {
            // The third argument is a fixed name string sent to the query together with the report
            // flag. The Walsh and traffic checks below follow the same pattern, each with its own
            // name.
            return CellAlysQuery.SectorTchBlockCheck(sectorOid, alysTime, "SectorTchBlock", forReports);
        }

        /// <summary>
        /// 小区分析专用方法，获取数据专用方法
        /// <para>
        ///为判断是否发生了walsh空闲资源不足 提供数据
        ///</para>
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public MDataTable SectorWalshBlockCheck(string sectorOid, AlysTime alysTime)
        {
            return CellAlysQuery.SectorWalshBlockCheck(sectorOid, alysTime, "SectorWalshBlock", forReports);
        }

        /// <summary>
        /// 小区分析专用方法，获取数据专用方法
        /// <para>
        ///为判断是否发生了话务波动 提供数据
        ///</para>
        /// </summary>
        /// <param name="sectorOid"></param>
        /// <param name="alysTime"></param>
        /// <returns></returns>
        public MDataTable SectorTrafficPoiseCheck(string sectorOid, AlysTime alysTime)
        { 
            return CellAlysQuery.SectorTrafficPoiseCheck(sectorOid, alysTime, "SectorTrafficPoise", forReports);
        }

        public MDataTable SectorTrafficPoiseCheck(string sectorOid, AlysTime alysTime, double area)
        {
            // Same as the two-argument overload, except that the area value is also passed through
            // to the data layer.
            return CellAlysQuery.SectorTrafficPoiseCheck(sectorOid, alysTime, area, "SectorTrafficPoise", forReports);
        }
    }
}
