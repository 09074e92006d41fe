/*
 * Wraps the ICdlQuery service in three static Query overloads. Two run a OneX query, one taking a
 * single business type and the other an array of them; the third runs an EvDO query without
 * business types. Each attaches the progress listener, names the returned table DTCFCQuery and
 * calls SetupCaptions before returning it. Any exception, including a null table from the service
 * failing at the rename, is logged and becomes a null return.
 */
using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.Framework;
using Ralvitor.RNOP.Common.Jobs;

namespace RNOP.UIDS.CDMA.DAL.CDL
{
    public class CDLCustomQuery
    {
        public static MDataTable Query(IJobProgressListener progressListener, int cityId, int vendorId, int versionId, object[] neElement, AlysTime alysTime, Model.Enums.BusinessTypes serviceTypes, int? carrFreq, Model.Enums.EntryTypes entryTypes, int[] cfcValues)
        {
            try
            {
                ICdlQuery iQuery = ServiceLocator.GetInstance<ICdlQuery>();

                iQuery.JobProgressListener = progressListener;
                // ServiceTypes.OneX is fixed here, and the caller's serviceTypes value is
                // forwarded unchanged as a separate argument.
                MDataTable dtValue = iQuery.Query(cityId, vendorId, versionId,  ServiceTypes.OneX, neElement, alysTime, serviceTypes, carrFreq, entryTypes, cfcValues);
                dtValue.TableName = "DTCFCQuery";
                dtValue.SetupCaptions();
                return dtValue;
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp.Message, exp);
                return null;
            }
        }

        public static MDataTable Query(IJobProgressListener progressListener, int cityId, int vendorId, int versionId,
                                       object[] neElement, AlysTime alysTime, BusinessTypes[] serviceTypes, int? carrFreq,
                                       EntryTypes entryTypes, int[] cfcValues)
        {
            try
            {
                ICdlQuery iQuery = ServiceLocator.GetInstance<ICdlQuery>();

                iQuery.JobProgressListener = progressListener;
                // Same as the single-type overload, except that an array of business types is
                // forwarded.
                MDataTable dtValue = iQuery.Query(cityId, vendorId, versionId, ServiceTypes.OneX, neElement, alysTime, serviceTypes, carrFreq, entryTypes, cfcValues);
                dtValue.TableName = "DTCFCQuery";
                dtValue.SetupCaptions();
                return dtValue;
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp.Message, exp);
                return null;
            }
        }

        public static MDataTable Query(IJobProgressListener progressListener, int cityId, int vendorId, int versionId, object[] neElement, AlysTime alysTime, int? carrFreq, EntryTypes entryTypes, int[] cfcValues)
        {
            try
            {
                ICdlQuery iQuery = ServiceLocator.GetInstance<ICdlQuery>();

                iQuery.JobProgressListener = progressListener;
                // EvDO is fixed here and no business type is forwarded, which is what separates
                // this overload from the two OneX ones.
                MDataTable dtValue = iQuery.Query(cityId, vendorId, versionId,  ServiceTypes.EvDO, neElement, alysTime, carrFreq, entryTypes, cfcValues);
                dtValue.TableName = "DTCFCQuery";
                dtValue.SetupCaptions();
                return dtValue;
            }
            catch (Exception exp)
            {
                LogHandle.Error(exp.Message, exp);
                return null;
            }
        }
    }
}
