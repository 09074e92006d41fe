/*
 * Exposes CFC distribution queries as a service. Each method only constructs a result object from
 * its arguments and does no other work here. Three network-element overloads build a
 * CustomCFCQueryResult, and three sector overloads build a SectorCFCQueryResult. Within each
 * group, the overloads differ only in whether they take one service type, an array of them, or
 * none. Only the element-level results are given the progress listener, which comes from the
 * JobProgressListener property.
 */
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    /// <summary>
    /// 专用指标查询：按CFC库查找网元级（CustomCFCQueryResult）和扇区级（SectorCFCQueryResult）的CFC分布
    /// </summary>
    [ServiceImplementation]
    public class CFCCustomQuery : ICFCCustomQuery
    {
        /// <summary>
        /// Stays null until a caller assigns a listener; until then the property getter supplies a
        /// fallback.
        /// </summary>
        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            // When no listener was assigned, the ServiceLocator is asked on every read, because
            // the fallback instance is never stored in the field.
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        /// <summary>
        /// Takes a single service type; Query9b takes an array and Query8 none, and the remaining
        /// arguments are the same.
        /// </summary>
        public CustomCFCQueryResult Query9a(int cityId, int vendorId, int versionId, object[] neElement, AlysTime alysTime, BusinessTypes serviceTypes, int? carrFreq,
            EntryTypes entryTypes, int[] cfcValues)
        {
            return new CustomCFCQueryResult(JobProgressListener, cityId, vendorId, versionId, neElement, alysTime, serviceTypes, carrFreq, entryTypes, cfcValues);
        }

        public CustomCFCQueryResult Query9b(int cityId, int vendorId, int versionId, object[] neElement, AlysTime alysTime, BusinessTypes[] serviceTypes, int? carrFreq,
            EntryTypes entryTypes, int[] cfcValues)
        {
            return new CustomCFCQueryResult(JobProgressListener, cityId, vendorId, versionId, neElement, alysTime, serviceTypes, carrFreq, entryTypes, cfcValues);
        }

        public CustomCFCQueryResult Query8(int cityId, int vendorId, int versionId, object[] neElement, AlysTime alysTime, int? carrFreq,
            EntryTypes entryTypes, int[] cfcValues)
        {
            return new CustomCFCQueryResult(JobProgressListener, cityId, vendorId, versionId, neElement, alysTime, carrFreq, entryTypes, cfcValues);
        }

        /// <summary>
        /// Sector queries address one sector by oid and CDLSectorType and, unlike the element-level
        /// queries, are built without the progress listener.
        /// </summary>
        public SectorCFCQueryResult SectorCFCQuery10a(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq, EntryTypes entryTypes, BusinessTypes serviceType, AlysTime alysTime, int[] cfcValues)
        {
            return new SectorCFCQueryResult(cityId, vendorId, versionId, cdlSectorType, sectorOid, carrFreq, entryTypes, serviceType, alysTime, cfcValues);
        }

        public SectorCFCQueryResult SectorCFCQuery10b(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq, EntryTypes entryTypes, BusinessTypes[] serviceType, AlysTime alysTime, int[] cfcValues)
        {
            return new SectorCFCQueryResult(cityId, vendorId, versionId, cdlSectorType, sectorOid, carrFreq, entryTypes, serviceType, alysTime, cfcValues);
        }

        public SectorCFCQueryResult SectorCFCQuery9(int cityId, int vendorId, int versionId, CDLSectorType cdlSectorType, string sectorOid, int? carrFreq, EntryTypes entryTypes, AlysTime alysTime, int[] cfcValues)
        {
            return new SectorCFCQueryResult(cityId, vendorId, versionId, cdlSectorType, sectorOid, carrFreq, entryTypes, alysTime, cfcValues);
        }
    }
}
