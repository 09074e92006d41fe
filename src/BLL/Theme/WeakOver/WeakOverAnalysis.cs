/*
 * Runs the weak-over analysis by dispatching to vendor-specific implementations. Create maps a
 * vendor id to an analysis object: 1, 2 and 4 are handled, and any other id throws
 * NotSupportedException. One DoAnalysis overload runs every vendor configured for the filter's
 * first city and merges their tables, while the other runs one given vendor and version. In both,
 * this object's progress listener is handed to each vendor analysis.
 */
using System;
using System.Collections.Generic;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Share.BLL;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.WeakOver
{
    [ServiceImplementation]
    public class WeakOverAnalysis : IWeakOverAnalysis, IWorkComponent
    {
        #region IWorkComponent 成员

        private IJobProgressListener _progressListener;
        public IJobProgressListener JobProgressListener
        {
            // While no listener is assigned, every get falls back to the located listener without
            // storing it.
            get { return (_progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>()); }
            set { _progressListener = value; }
        }

        #endregion

        private static WeakOverAnalysisOnVendor Create(ObjFilter filter, AlysTime time, int vendorId, int versionId, WeakOverParms parameters)
        {
            switch (vendorId)
            {
                case 1:
                    return new WeakOverAnalysisHW(filter, time, vendorId, versionId, parameters);
                case 2:
                    return new WeakOverAnalysisTORTAVIA(filter, time, vendorId, versionId, parameters);
                case 4:
                    return new WeakOverAnalysisATL(filter, time, vendorId, versionId, parameters);
                default:
                    throw new NotSupportedException("the vendor is not supported by WeakOverAnalysis");
            }
        }

        #region IWeakOverAnalysis 成员

        public MDataTable DoAnalysis(ObjFilter filter, AlysTime time, WeakOverParms parameters)
        {
            MDataTable alysTable = null;
            // Only the first city in the filter decides which vendors are analysed.
            int cityId = (int)filter.CityID[0];
            IList<CityVendor> cvList = CityVendor.GetCityVendorList(cityId);
            foreach (CityVendor cv in cvList)
            {
                WeakOverAnalysisOnVendor wo = Create(filter, time, cv.VendorId, cv.VersionId, parameters);
                wo.JobProgressListener = JobProgressListener;
                MDataTable alysTableOnVendor = wo.DoAnalysis();
                // The first vendor's table becomes the result and later tables are merged into it;
                // if the city has no vendors, null is returned.
                if (alysTable == null)
                {
                    alysTable = alysTableOnVendor;
                }
                else
                {
                    alysTable.Merge(alysTableOnVendor);
                }
            }
            return alysTable;
        }

        public MDataTable DoAnalysis(ObjFilter filter, AlysTime time, int vendorId, int versionId, WeakOverParms parameters)
        {
            WeakOverAnalysisOnVendor woAnaly = Create(filter, time, vendorId, versionId, parameters);
            woAnaly.JobProgressListener = JobProgressListener;
            return woAnaly.DoAnalysis();
        }

        #endregion
    }
}
