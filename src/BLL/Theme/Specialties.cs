/*
 * Passes analysis requests for connection distance, adjacent switch counts, carrier pollution and
 * search windows on to the static SpecialtiesQuery methods or to a located ISearchWinQuery, and
 * returns their tables or data sets unchanged. The job progress listener is shared: the
 * connection-distance and search-window paths pass it in so those queries can report progress.
 * CarrPolluteAlys stores a second detail table in instance state, and CarrPolluteDetails filters
 * it. So CarrPolluteAlys must run first on the same instance.
 */
using System;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    [ServiceImplementation]
    public class Specialties : ISpecialties, IWorkComponent
    {
        /// <summary>
        /// Detail table from the latest CarrPolluteAlys call, filled through its out parameter.
        /// Each call replaces it, and it stays null until the first call.
        /// </summary>
        private MDataTable _polluteTable;

        private IJobProgressListener _jobListener;
        public virtual IJobProgressListener JobProgressListener
        {
            get
            {
                // Resolves the listener on first read only if none was assigned, so a value set
                // through the setter takes precedence. Assigning null makes the next read resolve
                // a fresh instance again.
                if (_jobListener == null)
                    _jobListener = ServiceLocator.GetInstance<IJobProgressListener>();

                return _jobListener;
            }
            set
            {
                _jobListener = value;
            }
        }

        [JobDescription("小区接入距离分析")]
        public MDataTable CellConnDistance(string btsOid, int sector, int? carrFreq, AlysTime alysTime, int hardwareDelay)
        {
            MDataTable dt = DAL.Theme.SpecialtiesQuery.CellConnDistance(JobProgressListener, btsOid, sector, carrFreq, alysTime, hardwareDelay);
            return dt;
        }

        [JobDescription("小区接入距离分析")]
        public MDataTable SectorConnDistance5(string sectorOid, int? carrFreq, AlysTime alysTime, int hardwareDelay, ServiceTypes serviceTypes)
        {
            MDataTable dt = DAL.Theme.SpecialtiesQuery.CellConnDistance(JobProgressListener, sectorOid, carrFreq, alysTime, hardwareDelay, serviceTypes);
            return dt;
        }

        [JobDescription("小区接入距离分析")]
        public MDataTable SectorConnDistance6(string sectorOid, int? carrFreq, AlysTime alysTime, int hardwareDelay, ServiceTypes serviceTypes, int[] businessTypes)
        {
            // Hands the same arguments to SectorConnDistance, so both entry points give identical
            // results.
            return SectorConnDistance(sectorOid, carrFreq, alysTime, hardwareDelay, serviceTypes, businessTypes);
        }

        [JobDescription("小区接入距离分析")]
        public MDataTable SectorConnDistance(string sectorOid, int? carrFreq, AlysTime alysTime, 
            int hardwareDelay, ServiceTypes serviceTypes,int[] businessTypes)
        {
            MDataTable dt = DAL.Theme.SpecialtiesQuery.CellConnDistance(JobProgressListener, sectorOid, carrFreq, alysTime, hardwareDelay, serviceTypes, businessTypes);
            return dt;
        }

        public MDataTable GetZfzInfo(string oid, DateTime dtData)
        {
            MDataTable dt = DAL.Theme.SpecialtiesQuery.GetZfzInfo(oid, dtData);
            return dt;
        }

        public MDataTable AdjSwitchCount(string btsOid, int sectorNo, AlysTime alysTime)
        {
            return DAL.Theme.SpecialtiesQuery.AdjSwitchCount(btsOid, sectorNo, alysTime);
        }

        public MDataTable AdjSwitchCount(string sectorOid, AlysTime alysTime)
        {
            return DAL.Theme.SpecialtiesQuery.AdjSwitchCount(sectorOid, alysTime);
        }

        public MDataTable CarrPolluteAlys(ObjFilter objFilter, CDLSectorType sectorType, AlysTime alysTime,
            int? carrFreqs, int topN)
        {
            // Besides returning the summary, this overwrites _polluteTable, which later
            // CarrPolluteDetails calls read.
            return DAL.Theme.SpecialtiesQuery.CarrPolluteAlys(objFilter, sectorType, alysTime, carrFreqs, topN, out _polluteTable);
        }

        public MDataTable CarrPolluteDetails(string sectorOid)
        {
            // Returns null, not an empty table, when no pollution analysis has run on this
            // instance.
            if (_polluteTable == null)
                return null;
            // The filter is set on the stored table's DefaultView, so it stays on that view until
            // the next call replaces it.
            var dv = _polluteTable.DefaultView;
            // Doubles single quotes so a value like a'b becomes 'a''b' inside the filter
            // expression. A null OID becomes an empty string and matches only rows whose sectorOid
            // is empty.
            dv.RowFilter = "sectorOid='" + (sectorOid ?? string.Empty).Replace("'", "''") + "'";
            // ToTable copies just the matching rows into a new table, which goes to the query
            // together with the OID.
            return DAL.Theme.SpecialtiesQuery.CarrPolluteDetails(sectorOid, dv.ToTable());
        }

        public MDataTable SWAnalysis(ObjFilter objFilter, DateTime timeStamp)
        {
            return DAL.Theme.SpecialtiesQuery.SWAnalysis(objFilter, timeStamp);
        }

        [JobDescription("查询搜索窗参数数据")]
        public DataSet SWAnalysis12(int cityId, int vendorId, int versionId, ObjFilter objFilter, AlysTime alysTime,
            double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, 
            double minGene, double nearAddValue)
        {
            ISearchWinQuery q = ServiceLocator.GetInstance<ISearchWinQuery>();
            // Gives the query object this component's listener before the call, so its progress
            // goes to the same place as the other queries here.
            q.JobProgressListener = JobProgressListener;
            return q.SWAnalysis(cityId, vendorId, versionId, objFilter, alysTime, winValueScale, maxMultiple, maxGene, minWinValue, minDensityScale, minGene, nearAddValue);
        }

        public DataSet SWAnalysis(int cityId, int vendorId, int versionId, string[] oids, AlysTime alysTime, 
            double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, 
            double minGene, double nearAddValue)
        {
            // Wraps the OID array as the filter's CellOid in a new ObjFilter. Every other filter
            // field keeps its default.
            ObjFilter objFilter = new ObjFilter();
            objFilter.CellOid = oids;
            return SWAnalysis12(cityId, vendorId, versionId, objFilter, alysTime,
                winValueScale, maxMultiple, maxGene, minWinValue, minDensityScale, minGene, nearAddValue);
        }
    }
}
