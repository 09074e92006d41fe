/*
 * Validates requests for neighbour-relation and PN analyses and hands each one to a
 * vendor-specific analyser object, returning that object's result table unchanged. Short overloads
 * only fill in defaults (serviceType 0, carrier type All, no listener, no cross-vendor) and
 * forward to a fuller overload. The full overloads check the scope and ids, obtain an analyser
 * from a factory (NeiRelationCheck, NeiOptimizeBase or GlobalNeiOptimize) or construct
 * NeiOptimizeTORTAVIA directly, attach the progress listener, and then run the query. Nothing is
 * stored between calls: each call builds its own analyser, and the listener is set on it before
 * the analysis method runs.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CDMA.BLL.Theme;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using ELVOLIX.UIDS.CDMA.DAL.Theme.NeiOptimize;
using System;
using System.Data;

namespace RNOP.UIDS.CDMA.DAL.Theme
{
    /// <summary>
    /// 当前类只做工具方法供外部调用，请勿将实际功能实现写在这里。
    /// 实际功能实现请将功能抽象到DAO中，然后通过本类下的静态方法调用。
    /// </summary>
    public class NeiCellOptimData
    {
        /// <summary>
        /// 邻区优化重叠区分析——BSC类型的厂家只能分析邻扇区或邻小区优化，ZTE只能分析邻小区的重叠区,
        /// 此处发现其他类型的厂家时，将默认为邻扇区，请注意修改此处以免发生不必要的情况
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="timeStamp">时间戳 </param>
        /// <param name="carrFreq">频点</param>
        /// <param name="vendorId">厂家</param>
        /// <param name="versionId">版本</param>
        /// <returns></returns>
        public static MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int vendorId, int versionId,
                                                IJobProgressListener progressListener)
        {

            // Fills in NeiOptimizeCarrType.All as the carrier type. The next overload then adds
            // serviceType 0, so this call ends up in the validating overload with both defaults.
            return NeiCheck(objFilter, timeStamp, carrFreq, vendorId, versionId, NeiOptimizeCarrType.All, progressListener);

        }

        /// <summary>
        ///  邻区优化重叠区分析——BSC类型的厂家只能分析邻扇区或邻小区优化，ZTE只能分析邻小区的重叠区,
        /// 此处发现其他类型的厂家时，将默认为邻扇区，请注意修改此处以免发生不必要的情况
        /// </summary>
        /// <param name="objFilter">分析范围，不能为空</param>
        /// <param name="timeStamp">时间戳，不能为空</param>
        /// <param name="carrFreq">频点，可为空</param>
        /// <param name="vendorId">厂家Id，不能为空</param>
        /// <param name="versionId">版本Id，不能为空</param>
        /// <param name="carrType">邻区载频类型</param>
        /// <returns></returns>
        public static MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int vendorId, int versionId, NeiOptimizeCarrType carrType,
                                                IJobProgressListener progressListener)
        {
            // Inserts serviceType 0. This routes the call to the overload that requires a
            // non-empty CellOid or CityID, not to the one that also takes an AdjLevelType.
            return NeiCheck(objFilter, timeStamp, carrFreq, vendorId, versionId, 0, carrType, progressListener);
        }

        /// <summary>
        /// 区分制式的重叠覆盖度分析
        /// </summary>
        /// <param name="objFilter">分析范围，不能为空</param>
        /// <param name="timeStamp">时间戳，不能为空</param>
        /// <param name="carrFreq">频点，可为空</param>
        /// <param name="vendorId">厂家Id，不能为空</param>
        /// <param name="versionId">版本Id，不能为空</param>
        /// <param name="serviceType">基站Id</param>
        /// <param name="carrType">PilotInc</param>
        /// <returns>结果集</returns>
        public static MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int vendorId, int versionId, int serviceType, NeiOptimizeCarrType carrType,
                                                IJobProgressListener progressListener)
        {
            // The null check must come first, because the condition below reads objFilter.CellOid
            // and objFilter.CityID.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            // The scope is accepted when at least one of the two arrays has an element. For
            // example, CellOid null with CityID an empty array throws; CellOid empty with CityID
            // holding one id passes.
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");
            // Zero is treated as "not given" for both ids, so a caller that leaves either at its
            // default int value gets this exception before any analyser is built.
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");

            // The analyser type is picked from vendorId and serviceType. The listener is assigned
            // before the query so that progress reported during QueryAdjRelation reaches the
            // caller.
            NeiRelationCheck nc = NeiRelationCheck.CreateInstance(vendorId, serviceType);
            nc.JobProgressListener = progressListener;

            // A null carrFreq is passed through as is, and carrType is forwarded without change.
            return nc.QueryAdjRelation(objFilter, timeStamp, carrType, carrFreq);
        }

        /// <summary>
        /// 区分制式的重叠覆盖度分析
        /// </summary>
        /// <param name="objFilter">分析范围，不能为空</param>
        /// <param name="timeStamp">时间戳，不能为空</param>
        /// <param name="carrFreq">频点，可为空</param>
        /// <param name="vendorId">厂家Id，不能为空</param>
        /// <param name="versionId">版本Id，不能为空</param>
        /// <param name="serviceType">基站Id</param>
        /// <param name="carrType">PilotInc</param>
        /// <returns>结果集</returns>
        public static MDataTable NeiCheck(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int vendorId, int versionId, int serviceType, AdjLevelType adjLevel, NeiOptimizeCarrType carrType,
                                                IJobProgressListener progressListener)
        {
            // Unlike the overload above, this one only rejects a null filter. A filter whose
            // CellOid and CityID are both empty still reaches the analyser.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");

            // adjLevel is a third factory input here, so the same vendor and service type can
            // yield a different analyser depending on the level requested.
            NeiRelationCheck nc = NeiRelationCheck.CreateInstance(vendorId, serviceType, adjLevel);
            nc.JobProgressListener = progressListener;

            return nc.QueryAdjRelation(objFilter, timeStamp, carrType, carrFreq);
        }

        /// <summary>
        /// 区分制式的分析载频邻区
        /// </summary>
        /// <param name="objFilter">分析范围，不能为空</param>
        /// <param name="timeStamp">时间戳，不能为空</param>
        /// <param name="carrFreq">频点，可为空</param>
        /// <param name="serviceType">基站Id</param>
        /// <returns>结果集</returns>
        public static MDataTable NeiCheckOnATLCarr(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int serviceType,
                                                IJobProgressListener progressListener)
        {
            // Only the filter is checked, because this method takes no vendor or version id from
            // the caller.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");

            // The vendor id is the fixed literal 4 and the level is always AdjLevelType.Carr,
            // whatever the caller's scope contains.
            NeiRelationCheck nc = NeiRelationCheck.CreateInstance(4, serviceType, AdjLevelType.Carr);
            nc.JobProgressListener = progressListener;

            // Uses the QueryAdjRelation overload without a carrier type, so only the filter,
            // timestamp and optional frequency are passed.
            return nc.QueryAdjRelation(objFilter, timeStamp, carrFreq);
        }

        /// <summary>
        ///  分析配置了相同PN的邻区对
        ///  当起始频点=终止频点=0时，分析全网邻区PN
        /// </summary>
        /// <param name="filter">分析网元范围</param>
        /// <param name="carrFreq">载频,可为空</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="versionId">版本Id</param>
        /// <param name="serviceType">专项类型</param>
        /// <returns>分析结果集</returns>
        public static MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType,
                                                IJobProgressListener progressListener)
        {
            // Same scope and id checks as NeiCheck. A null filter, a filter with no cell and no
            // city, or a zero vendor or version id all throw System.Exception with a message and
            // no parameter name.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");

            // The analyser comes from vendorId and serviceType. serviceType 0 is what the shorter
            // overload below supplies.
            NeiOptimizeBase checker = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            checker.JobProgressListener = progressListener;

            // carrFreq is forwarded as given, so null reaches CheckAdjCellsWithSamePN unchanged.
            return checker.CheckAdjCellsWithSamePN(objFilter, carrFreq, timeStamp);

        }

        /// <summary>
        /// 分析配置了相同PN的邻区对
        /// 当起始频点=终止频点=0时，分析全网邻区PN
        /// </summary>
        /// <param name="filter">分析网元范围</param>
        /// <param name="carrFreq">载频,可为空</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="versionId">版本Id</param>
        /// <returns></returns>
        public static MDataTable AdjSamePNCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId,
                                                IJobProgressListener progressListener)
        {
            // Supplies serviceType 0 as the default and forwards every other argument in the same
            // order.
            int serviceType = 0;
            return AdjSamePNCheck(objFilter, carrFreq, timeStamp, vendorId, versionId, serviceType, progressListener);
        }

        /// <summary>
        /// 分析配置了相同PN的中心指定范围内邻区对
        /// </summary>
        /// <param name="objFilter">分析范围</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="versionId">版本Id</param>
        /// <param name="area">中心范围</param>
        /// <param name="progressListener">进度指示器</param>
        /// <returns>结果</returns>
        public static MDataTable AdjSamePNCheck(ObjFilter objFilter, DateTime timeStamp, int vendorId, int versionId, float area,
                                                IJobProgressListener progressListener)
        {
            // This overload has no carrFreq. It applies the same three checks before the radius
            // search.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");

            // The factory is called with vendorId only, with no service type. Any
            // serviceType-based variant chosen by the other overloads is therefore not applied
            // here.
            NeiOptimizeBase checker = NeiOptimizeBase.CreateInstance(vendorId);
            checker.JobProgressListener = progressListener;

            // area is passed unchanged as the float range around each centre within which
            // duplicate PNs are searched.
            return checker.CheckSamePnInFixedRadius(objFilter, timeStamp, area);
        }

        /// <summary>
        /// PN错误检测——分析PN配置
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="carrFreq"></param>
        /// <param name="timeStamp"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <returns></returns>
        public static MDataTable PNErrorCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId,
                                                IJobProgressListener progressListener)
        {
            // Adds serviceType 0 and keeps the remaining argument order.
            return PNErrorCheck(objFilter, carrFreq, timeStamp, vendorId, versionId, 0, progressListener);
        }

        /// <summary>
        /// PN错误检测——分析PN配置
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="carrFreq"></param>
        /// <param name="timeStamp"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public static MDataTable PNErrorCheck(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, int vendorId, int versionId, int serviceType,
                                                IJobProgressListener progressListener)
        {
            // Each failure throws before any analyser is created, so an invalid request does no
            // database work.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");

            // 如果是BSC则按BSC的规则计算，如果是ZTE则按ZTE的规则计算
            NeiOptimizeBase checker = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            // The listener is attached to the analyser instance created for this call only.
            // Concurrent calls do not share it.
            checker.JobProgressListener = progressListener;

            // The per-vendor rules the comment above refers to live in the chosen analyser's
            // PNErrorCheck; this method adds no logic of its own.
            return checker.PNErrorCheck(objFilter, carrFreq, timeStamp);

        }

        /// <summary>
        /// 邻扇区参数核查（由HO_BASE表数据检查）
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        [Obsolete("已经废弃，界面上菜单已取消而且INeiOptimize中已经注释掉了，若要恢复这个功能，请在NeiOptimizeBase中重写该功能")]
        public static MDataTable AdjParaCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp,
                                                IJobProgressListener progressListener)
        {
            // The checks are kept as in the live methods, so invalid input still raises the same
            // exceptions.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");

            // No analyser is created. The result is always a new empty MDataTable, whatever scope
            // or ids are given.
            return new MDataTable();

        }

        /// <summary>
        /// 单向邻扇区检测
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public static MDataTable OneWayCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp, int? carrFreq,
                                                IJobProgressListener progressListener)
        {
            // Adds serviceType 0. Note that carrFreq comes after timeStamp in this family, not
            // before it as in AdjSamePNCheck.
            return OneWayCheck(objFilter, vendorId, versionId, timeStamp, carrFreq, 0, progressListener);
        }

        /// <summary>
        /// 单向邻扇区检测
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public static MDataTable OneWayCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp, int? carrFreq, int serviceType,
                                                IJobProgressListener progressListener)
        {
            // The scope must contain at least one CellOid or CityID, and vendorId and versionId
            // must be non-zero.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");

            // The analyser is chosen by vendorId and serviceType.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;
            // Runs the one-way neighbour check over the filter scope at the given timestamp,
            // optionally limited to one frequency.
            return noBase.CheckOneWay(objFilter, timeStamp, carrFreq);
        }

        /// <summary>
        /// 双向邻扇区检测
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <returns></returns>
        public static MDataTable TwoWayCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp, int? carrFreq,
                                                IJobProgressListener progressListener)
        {
            // Adds serviceType 0 and forwards the other arguments in the same order.
            return TwoWayCheck(objFilter, vendorId, versionId, timeStamp, carrFreq, 0, progressListener);
        }

        /// <summary>
        /// 双向邻扇区检测
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="vendorId"></param>
        /// <param name="versionId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="carrFreq"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public static MDataTable TwoWayCheck(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp, int? carrFreq, int serviceType,
                                                IJobProgressListener progressListener)
        {
            // The same validation as OneWayCheck, so both directions reject the same inputs.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");

            // The factory inputs are the same as for the one-way check; only the method called on
            // the analyser differs.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;
            // The result comes from the analyser's TwoWayCheck unchanged.
            return noBase.TwoWayCheck(objFilter, timeStamp, carrFreq);
        }

        /// <summary>
        /// 单向邻扇区检测，扇区级的中兴的,临小区单向也使用中兴的算法
        /// </summary>
        /// <param name="objFilter"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static MDataTable OneWayCheckOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp, int serviceType,
                                                    IJobProgressListener progressListener)
        {
            // Only the scope is checked. There is no vendor or version parameter, because the
            // analyser type is fixed.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");

            // Constructs NeiOptimizeTORTAVIA directly instead of calling the factory, passing
            // serviceType to its constructor. No vendor lookup takes place.
            NeiOptimizeBase noBase = new NeiOptimizeTORTAVIA(serviceType);
            noBase.JobProgressListener = progressListener;

            // There is no frequency argument, so the check covers the whole filter scope at the
            // timestamp.
            return noBase.CheckOneWayOnTortaviaSector(objFilter, timeStamp);
        }

        /// <summary>
        /// 双向邻扇区检测，扇区级的中兴的，临小区双向也使用中兴的算法
        /// 种类：2
        /// </summary>
        /// <param name="objFilter">分析范围，不可为空</param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static MDataTable TwoWayCheckOnTORTAVIASector(ObjFilter objFilter, DateTime timeStamp, int serviceType,
                                                                IJobProgressListener progressListener)
        {
            // Validates the scope only. Unlike the one-way sector method above, this one goes
            // through the factory.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");

            //如果厂家Id是2就是中兴
            NeiOptimizeBase checker = NeiOptimizeBase.CreateInstance(2, serviceType);
            // The factory is called with the fixed vendor id 2, so the caller cannot choose the
            // vendor. The listener is set before the check runs.
            checker.JobProgressListener = progressListener;
            //扇区级的双向邻扇区检测，108过程需要返回MapInfoType在商务函图时用                
            return checker.TwoWayCheckOnTortaviaSector(objFilter, timeStamp);
        }

        /// <summary>
        /// 本体扇区优化
        /// </summary>
        /// <param name="filter">分析网元范围</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="versionId">版本Id</param>
        /// <param name="timeStamp">时间戳（统计时间）</param>
        /// <param name="alysTime">（统计时长）</param>
        /// <param name="carrFreq">频点，为空时计算全部频点</param>
        /// <param name="adjOptimPara">优化权值参数</param>
        /// <returns>优化结果集</returns>
        public static MDataTable[] NeiOptimize(ObjFilter objFilter, int vendorId, int versionId, DateTime timeStamp, AlysTime alysTime,
                                                int? carrFreq, AdjOptimPara adjOptimPara,
                                                IJobProgressListener progressListener)
        {
            // serviceType sits second in the fuller overload, right after objFilter, which differs
            // from most methods here. The 0 in that slot is the service type, not a vendor.
            return NeiOptimize(objFilter, 0, vendorId, versionId, timeStamp, alysTime, carrFreq, adjOptimPara,
                                                progressListener);
        }

        /// <summary>
        /// 本体扇区优化
        /// </summary>
        /// <param name="filter">分析网元范围</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="versionId">版本Id</param>
        /// <param name="timeStamp">时间戳（统计时间）</param>
        /// <param name="alysTime">（统计时长）</param>
        /// <param name="carrFreq">频点，为空时计算全部频点</param>
        /// <param name="adjOptimPara">优化权值参数</param>
        /// <param name="serviceType">基站Id</param>
        /// <returns>优化结果集</returns>
        public static MDataTable[] NeiOptimize(ObjFilter objFilter, int serviceType, int vendorId, int versionId, DateTime timeStamp, AlysTime alysTime,
                                                int? carrFreq, AdjOptimPara adjOptimPara,
                                                IJobProgressListener progressListener)
        {
            // Rejects a null or empty scope and zero vendor or version ids before the optimiser is
            // built.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");
            if (vendorId == 0 || versionId == 0)
                throw new Exception("分析的厂商和版本不能为空");

            // This is the only factory call in this class that takes versionId as well as vendorId
            // and serviceType.
            GlobalNeiOptimize checker = GlobalNeiOptimize.CreateInstance(vendorId, versionId, serviceType);
            checker.JobProgressListener = progressListener;
            // Returns an array of tables rather than a single table. alysTime and adjOptimPara
            // (the weighting parameters) are passed through unchanged.
            return checker.DoOptimize(objFilter, timeStamp, alysTime, carrFreq, adjOptimPara);
        }

        /// <summary>
        /// 查询网元的邻区列表
        /// </summary>
        /// <param name="vendorId">厂商Id</param>
        /// <param name="serviceType">基站类型</param>
        /// <param name="filter">查询范围，只使用起始BSC等参数进行查询</param>
        /// <param name="timeStamp">时间戳，此处方法获取具有该时间戳并且为Map类的配置对象集合</param>
        /// <param name="isExternalAdj">是否查询外部邻区，true查询外部，false查询内部，null忽略条件进行查询</param>
        /// <param name="progressListener"></param>
        /// <returns></returns>
        public static MDataTable QueryAdjCells(int vendorId, int serviceType, ObjFilter filter, DateTime timeStamp, bool? isExternalAdj,
                                                IJobProgressListener progressListener)
        {
            // No input is validated here, so a null filter or a zero vendor id is handed straight
            // to the factory.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            // When the factory yields null, this method returns null instead of a table, so
            // callers must handle a null result.
            if (noBase == null) return null;
            noBase.JobProgressListener = progressListener;
            // isExternalAdj is tri-state: true selects external neighbours, false internal ones,
            // and null applies no condition.
            return noBase.QueryAdjCells(filter, timeStamp, isExternalAdj);
        }

        /// <summary>
        /// 查询网元被其他网元配置的邻区列表
        /// </summary>
        /// <param name="vendorId">厂商Id</param>
        /// <param name="serviceType">基站类型</param>
        /// <param name="filter">查询范围，只使用起始BSC等参数进行查询</param>
        /// <param name="timeStamp">时间戳，此处方法获取具有该时间戳并且为Map类的配置对象集合</param>
        /// <param name="isExternalAdj">是否查询外部邻区，true查询外部，false查询内部，null忽略条件进行查询</param>
        /// <param name="progressListener"></param>
        /// <returns></returns>
        public static MDataTable QueryAdjCellsByTargetNe(int vendorId, int serviceType, ObjFilter filter, DateTime timeStamp, bool? isExternalAdj,
                                                IJobProgressListener progressListener)
        {
            // Same pattern as QueryAdjCells, but the query runs from the target side, listing
            // which elements have the filtered ones configured as neighbours.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            // A null analyser gives a null result, not an exception.
            if (noBase == null) return null;
            noBase.JobProgressListener = progressListener;
            // filter, timeStamp and isExternalAdj are forwarded unchanged.
            return noBase.QueryAdjCellsByTargetNe(filter, timeStamp, isExternalAdj);
        }

        /// <summary>
        /// 查询指定扇区的开UE园区
        /// </summary>
        /// <param name="sectorOid">扇区Oid</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="progressListener"></param>
        /// <returns></returns>
        public static MDataTable QueryAdjRelationWithCrossVendor(string sectorOid, DateTime timeStamp, int? carrFreq,
                                                IJobProgressListener progressListener)
        {
            // Defaults to needCrossVendor false and serviceType 0, so only neighbours of the same
            // vendor are examined.
            return QueryAdjRelationWithCrossVendor(sectorOid, timeStamp, false, 0, carrFreq, progressListener);
        }

        /// <summary>
        /// 查询指定扇区的开UE园区
        /// </summary>
        /// <param name="sectorOid">扇区Oid</param>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="needCrossVendor">是否需要跨厂家，如果需要跨厂家则查询所有厂家配置的邻区，否则只检测同厂家配置</param>
        /// <param name="carrFreq">频点</param>
        /// <param name="progressListener"></param>
        /// <returns></returns>
        public static MDataTable QueryAdjRelationWithCrossVendor(string sectorOid, DateTime timeStamp, bool needCrossVendor, int serviceType, int? carrFreq,
                                     IJobProgressListener progressListener)
        {
            // The centre sector is loaded first, because its VendorId decides which analyser is
            // used. The caller never passes a vendor.
            CSector centerSector = CSector.GetById(sectorOid);
            // An unknown sector id returns null instead of throwing.
            if (centerSector == null) return null;
            // The factory inputs are the sector's own vendor and the caller's serviceType.
            NeiRelationCheck nc = NeiRelationCheck.CreateInstance(centerSector.VendorId, serviceType);
            nc.JobProgressListener = progressListener;

            // The analyser expects carrFreq before timeStamp, which is the reverse of this
            // method's parameter order.
            return nc.QueryAdjRelationWithCrossVendor(sectorOid, carrFreq, timeStamp, needCrossVendor);
        }

        /// <summary>
        /// 检测固定范围内服务区SC重复使用情况，该方法已废弃，请使用CheckLikelyPnInFixedRadius
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="carrFreq"></param>
        /// <param name="timeStamp"></param>
        /// <param name="maxRadius"></param>
        /// <param name="pnDeviation"></param>
        /// <param name="vendorId"></param>
        /// <param name="progressListener"></param>
        /// <returns></returns>
        public static MDataTable CheckLikelyPnInFixedRadius(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, int pnDeviation, int vendorId,
                                                IJobProgressListener progressListener)
        {
            // Adds serviceType 0. Since serviceType and vendorId are adjacent ints, swapping them
            // would still compile and would select the wrong analyser.
            return CheckLikelyPnInFixedRadius(objFilter, carrFreq, timeStamp, maxRadius, pnDeviation, 0, vendorId, progressListener);
        }

        /// <summary>
        /// 检测固定范围内服务区SC重复使用情况
        /// </summary>
        /// <param name="filter">分析范围，不能为空</param>
        /// <param name="carrFreq">频点，可为空</param>
        /// <param name="timeStamp">时间戳，不能为空</param>
        /// <param name="maxRadius">搜索半径</param>
        /// <param name="pnDeviation">PN偏移量，不能小宇0则返回null</param>
        /// <returns></returns>
        public static MDataTable CheckLikelyPnInFixedRadius(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, int pnDeviation, int serviceType, int vendorId,
                                                IJobProgressListener progressListener)
        {
            // Only the scope is validated. vendorId is not checked for zero here before being
            // passed to the factory.
            if (objFilter == null) throw new Exception("分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new Exception("分析的网元范围不能为空");

            // The analyser is built from vendorId and serviceType.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;
            // maxRadius and pnDeviation are forwarded without any range check in this method.
            return noBase.CheckLikelyPnInFixedRadius(objFilter, carrFreq, timeStamp, maxRadius, pnDeviation);
        }

        /// <summary>
        /// 检测异常邻扇区（扇区邻扇区的距离小宇某个值）
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="carrFreq"></param>
        /// <param name="timeStamp"></param>
        /// <param name="maxRadius"></param>
        /// <param name="unusualAdjDistance"></param>
        /// <param name="vendorId"></param>
        /// <param name="progressListener"></param>
        /// <returns></returns>
        public static MDataTable CheckAdjDistance(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, float unusualAdjDistance, int vendorId,
                                                IJobProgressListener progressListener)
        {
            // Adds serviceType 0 between unusualAdjDistance and vendorId. Both trailing parameters
            // are int, so their order matters.
            return CheckAdjDistance(objFilter, carrFreq, timeStamp, maxRadius, unusualAdjDistance, 0, vendorId, progressListener);
        }

        /// <summary>
        /// 检测异常邻扇区（扇区邻扇区的距离小宇某个值）
        /// </summary>
        /// <param name="filter">分析范围，不能为空</param>
        /// <param name="carrFreq">频点，可为空</param>
        /// <param name="timeStamp">时间戳，不能为空</param>
        /// <param name="maxRadius">搜索半径</param>
        /// <param name="unusualAdjDistance">异常距离，不能小于0，返回为空</param>
        /// <returns></returns>
        public static MDataTable CheckAdjDistance(ObjFilter objFilter, int? carrFreq, DateTime timeStamp, float maxRadius, float unusualAdjDistance, int serviceType, int vendorId,
                                                IJobProgressListener progressListener)
        {
            // Throws ArgumentNullException with the parameter name, unlike the plain Exception
            // used by the older methods. Callers catching ArgumentException see these failures but
            // not the others.
            if (objFilter == null) throw new ArgumentNullException("objFilter", "分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new ArgumentNullException("objFilter", "分析的网元范围不能为空");
            // Only vendorId is required, because this method has no version parameter.
            if (vendorId == 0)
                throw new ArgumentNullException("vendorId", "分析的厂商和版本不能为空");

            // The analyser is selected by vendorId and serviceType.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;
            // maxRadius is the search radius and unusualAdjDistance the threshold; both floats are
            // forwarded as given.
            return noBase.CheckAdjDistance(objFilter, carrFreq, timeStamp, maxRadius, unusualAdjDistance);
        }

        /// <summary>
        /// 检测异常邻扇区（扇区邻扇区的距离小宇某个值）
        /// 扇区级的中兴的，临小区双向也使用中兴的算法.如果输入制式为小区，则输出的距离为0
        /// </summary>
        /// <param name="filter">分析范围，不能为空</param>
        /// <param name="carrFreq">频点，可为空</param>
        /// <param name="timeStamp">时间戳，不能为空</param>
        /// <param name="maxRadius">搜索半径</param>
        /// <param name="unusualAdjDistance">异常距离，不能小于0，返回为空</param>
        /// <returns></returns>
        public static MDataTable CheckAdjDistanceOnTortaviaSector(ObjFilter objFilter, DateTime timeStamp, float maxRadius, float unusualAdjDistance, int serviceType,
                                     IJobProgressListener progressListener)
        {
            // Scope checks use ArgumentNullException, matching CheckAdjDistance.
            if (objFilter == null)
                throw new ArgumentNullException("objFilter", "分析的网元范围不能为空");
            if ((objFilter.CellOid == null || objFilter.CellOid.Length == 0)
                && (objFilter.CityID == null || objFilter.CityID.Length == 0))
                throw new ArgumentNullException("objFilter", "分析的网元范围不能为空");

            // Built directly with serviceType, with no factory and no vendor id, so the caller
            // cannot change the analyser type.
            NeiOptimizeTORTAVIA noBase = new NeiOptimizeTORTAVIA(serviceType);
            noBase.JobProgressListener = progressListener;
            // There is no carrFreq parameter, so the distance check uses the whole scope at the
            // timestamp.
            return noBase.CheckAdjDistanceOnTortaviaSector(objFilter, timeStamp, maxRadius, unusualAdjDistance);
        }

        /// <summary>
        /// 检测小区内配置引邻扇区的PN是否存在冲突，一个cityId或者Oid必须有一个有效
        /// Warning：此功能会将消耗大量的大量数据和内存，若是分析的小区太多可能导致系统不稳定
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="cityId"></param>
        /// <param name="serviceType"></param>
        /// <param name="cellOids"></param>
        /// <returns></returns>
        public static MDataTable CheckPN_INC(int vendorId, int cityId, int serviceType, string[] cellOids, DateTime timeStamp)
        {
            // Passes a null listener, so whatever the analyser does with progress runs without one
            // attached.
            return CheckPN_INC(vendorId, cityId, serviceType, cellOids, timeStamp, null);
        }

        /// <summary>
        /// 检测小区内配置邻扇区的PN是否存在冲突，一个cityId或者Oid必须有一个有效
        /// Warning：此功能会将消耗大量的大量数据和内存，若是分析的小区太多可能导致系统不稳定
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="cityId"></param>
        /// <param name="serviceType"></param>
        /// <param name="cellOids"></param>
        /// <param name="progressListener"></param>
        /// <returns></returns>
        public static MDataTable CheckPN_INC(int vendorId, int cityId, int serviceType, string[] cellOids, DateTime timeStamp, IJobProgressListener progressListener)
        {
            // Only vendorId is checked. cityId and cellOids are not checked here, even though the
            // summary asks for one of them to be valid.
            if (vendorId == 0)
                throw new ArgumentNullException("vendorId", "分析的厂商和版本不能为空");

            // The analyser comes from vendorId and serviceType.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;

            // The argument order changes to cityId, then cellOids, then timeStamp.
            return noBase.CheckPN_INC(cityId, cellOids, timeStamp);
        }

        /// <summary>
        /// 通过厂家、网元和PN查询冲突扇区
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="vendorId"></param>
        /// <param name="serviceType"></param>
        /// <param name="cellOids"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static MDataTable GetPN_INC(int cityId, int vendorId, int serviceType, string[] cellOids, DateTime timeStamp, IJobProgressListener progressListener)
        {
            // Makes the same call as CheckPN_INC but skips the vendorId check, and takes cityId
            // before vendorId in its own parameters.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;

            // Delegates to the same CheckPN_INC analyser method, so both public entry points
            // return the same kind of table.
            return noBase.CheckPN_INC(cityId, cellOids, timeStamp);
        }

        /// <summary>
        /// Returns a nullable int from the analyser for a single sector, instead of a table.
        /// </summary>
        public static int? Query_PN_INC_BySectorOid(int vendorId, int serviceType, string sectorOid, DateTime timeStamp, IJobProgressListener progressListener)
        {
            // No validation is done. vendorId and serviceType go straight to the factory.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;

            // sectorOid and timeStamp are forwarded unchanged.
            return noBase.Query_PN_INC_BySectorOid(sectorOid, timeStamp);
        }

        /// <summary>
        /// 查询指定扇区的冲突扇区
        /// ZTE扇区不分析，请不要传ZTE扇区进来
        /// </summary>
        /// <returns></returns>
        public static int? Query_PN_INC_BySectorOid(int vendorId, string sectorOid, DateTime timeStamp, IJobProgressListener progressListener)
        {
            // Supplies serviceType 0 and keeps the listener as given.
            return Query_PN_INC_BySectorOid(vendorId, 0, sectorOid, timeStamp, progressListener);
        }

        /// <summary>
        /// 邻小区重复检测（仅扇区）
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="cellOids"></param>
        /// <param name="cityId"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static MDataTable CheckAdjCellsWithSameOid(int vendorId, int serviceType, string[] cellOids, int cityId, DateTime timeStamp)
        {
            // Passes a null progress listener to the full overload.
            return CheckAdjCellsWithSameOid(vendorId, serviceType, cellOids, cityId, timeStamp, null);
        }

        /// <summary>
        /// 邻小区重复检测（仅扇区）
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="cellOids"></param>
        /// <param name="cityId"></param>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static MDataTable CheckAdjCellsWithSameOid(int vendorId, int serviceType, string[] cellOids, int cityId, DateTime timeStamp, IJobProgressListener progressListener)
        {
            // Rejects a zero vendorId. The cell list and city are passed on unchecked.
            if (vendorId == 0)
                throw new ArgumentNullException("vendorId", "分析的厂商和版本不能为空");

            // The analyser is selected by vendorId and serviceType.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;

            // The argument order is cellOids, cityId, timeStamp, which matches this method's
            // parameters.
            return noBase.CheckAdjCellsWithSameOid(cellOids, cityId, timeStamp);
        }

        /// <summary>
        /// 分析边界小区
        /// </summary>
        /// <param name="objFilter">分析范围，不能为空</param>
        /// <param name="timeStamp">时间戳，不能为空</param>
        /// <param name="carrFreq">频点，可为空</param>
        /// <param name="serviceType">专题/基站</param>
        /// <param name="vendorId">厂家Id，不能为空</param>
        /// <param name="progressListener">进度指示器</param>
        /// <returns>该厂家边界小区</returns>
        public static MDataTable QueryBorderCellsOfVendor(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int serviceType, int vendorId,
                                                IJobProgressListener progressListener)
        {
            // Only vendorId is validated. objFilter is not checked for null here.
            if (vendorId == 0)
                throw new ArgumentNullException("vendorId", "分析的厂商和版本不能为空");

            // The factory picks the analyser from vendorId and serviceType.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;
            // carrFreq may be null and is passed through. The analyser decides how the vendor
            // boundary is found.
            return noBase.QueryBorderCellsOfVendor(objFilter, timeStamp, carrFreq);
        }

        /// <summary>
        /// 查询指定扇区的邻扇区边界
        /// </summary>
        /// <param name="objFilter">分析范围，不能为空</param>
        /// <param name="timeStamp">时间戳，不能为空</param>
        /// <param name="carrFreq">频点，可为空</param>
        /// <param name="serviceType">专题/基站</param>
        /// <param name="vendorId">厂家Id，不能为空</param>
        /// <param name="progressListener">进度指示器</param>
        /// <returns>邻扇区边界</returns>
        public static MDataTable QueryAdjCarrBorders(ObjFilter objFilter, DateTime timeStamp, int? carrFreq, int serviceType, int vendorId,
                                                IJobProgressListener progressListener)
        {
            // Nothing is validated in this method, and a zero vendorId reaches the factory as is.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;
            // Forwards the filter, timestamp and optional frequency unchanged.
            return noBase.QueryAdjCarrBorders(objFilter, timeStamp, carrFreq);
        }

        /// <summary>
        /// 测试切换分析
        /// </summary>
        /// <param name="cellOids">分析对象，若传入此空则通过cityId可以查询，具体怎么计算由各个厂家进行分析,不可为空</param>
        /// <param name="cityId">城市Id,不可为空</param>
        /// <param name="switchTimesTimespan">切换次数时长</param>
        /// <param name="carrFreq">频点，大于0可以分析频点切换关系，否则就不分析，为空不参与查询</param>
        /// <param name="serviceType">专题/基站Id</param>
        /// <param name="vendorId">厂家Id,不允许为空</param>
        /// <param name="progressListener"></param>
        /// <returns></returns>
        public static MDataTable QuerySwitchTimes(string[] cellOids, int cityId, AlysTime switchTimesTimespan, int? carrFreq,
                         int serviceType, int vendorId, IJobProgressListener progressListener)
        {
            // No validation is done. The analyser is chosen from vendorId and serviceType.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;
            // Reorders the arguments to cityId before cellOids. switchTimesTimespan sets the
            // period over which handover counts are taken.
            return noBase.QueryAllSwitchTimesOnSector(cityId, cellOids, switchTimesTimespan, carrFreq);
        }

        /// <summary>
        /// 测试切换分析，根据结果集联合查询切换（针对扇区）
        /// </summary>
        /// <param name="cityId">城市Id</param>
        /// <param name="joinTableData">结果集，必须包含的列有（SrcSectorID,SrcCDateTime,TgtSectorID,TgtCDateTime）</param>
        /// <param name="switchTimesTimespan"></param>
        /// <param name="serviceType">类型</param>
        /// <param name="vendorId">厂家Id</param>
        /// <param name="progressListener"></param>
        /// <returns></returns>
        public static MDataTable QuerySwitchTimesOnPair(int cityId, DataTable joinTableData, AlysTime switchTimesTimespan,
                                                        int serviceType, int vendorId, IJobProgressListener progressListener)
        {
            // joinTableData is a plain System.Data.DataTable handed over as is. Its required
            // columns are not checked here.
            NeiOptimizeBase noBase = NeiOptimizeBase.CreateInstance(vendorId, serviceType);
            noBase.JobProgressListener = progressListener;
            // Forwards cityId, the join table and the time span to the chosen analyser.
            return noBase.QuerySwitchTimesOnPair(cityId, joinTableData, switchTimesTimespan);
        }

        /// <summary>
        /// 查询中兴扇区之间的切换次数（该过程自动忽略重复的记录BCallTrace类型=2）
        /// </summary>
        /// <param name="joinTableData">联合查询结果</param>
        /// <param name="cityId"></param>
        /// <param name="switchTimesTimespan"></param>
        /// <returns></returns>
        public static MDataTable QuerySwitchTimesOnTORTAVIASectorPair(int cityId, DataTable joinTableData, AlysTime switchTimesTimespan,
                                                                 int serviceType, IJobProgressListener progressListener)
        {
            // The object initializer assigns JobProgressListener before the query method is called
            // on the new NeiOptimizeTORTAVIA instance.
            return new NeiOptimizeTORTAVIA(serviceType) { JobProgressListener = progressListener }.QuerySwitchTimesOnTORTAVIASectorPair(cityId, joinTableData,
                                                     switchTimesTimespan);
        }

    }
}
