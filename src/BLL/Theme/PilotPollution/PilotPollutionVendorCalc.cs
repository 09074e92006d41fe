/*
 * Base for vendor-specific pilot pollution calculation, with one subclass for OneX and another for
 * every other service type. CreateInstance picks the subclass and stores time, vendor, version and
 * city. Only then does it call LoadConfigInfo, so a subclass's config load can read those
 * protected properties. The other abstract members take a temporary table name, data rows and
 * query columns, and each subclass implements them.
 */
using System.Data;
using System.Collections.Generic;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Enums;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    /// <summary>
    /// 导频污染厂家计算.
    /// </summary>
    public abstract class PilotPollutionVendorCalc
    {
        private int _vendorID;
        public int VendorID
        {
            get { return _vendorID; }
        }

        private int _versionID;
        protected int VersionID
        {
            get { return _versionID; }
        }

        private AlysTime _time;
        protected AlysTime Time
        {
            get { return _time; }
        }

        public static PilotPollutionVendorCalc CreateInstance(int cityId, AlysTime time, int vendorID, int versionID,
            ServiceTypes serviceType)
        {
            PilotPollutionVendorCalc instance;
            // Every value other than ServiceTypes.OneX, not just one named DO value, gets
            // PilotPollutionVendorCalcDO.
            if (serviceType == ServiceTypes.OneX)
            {
                instance = new PilotPollutionVendorCalc1X();
            }
            else
            {
                instance = new PilotPollutionVendorCalcDO();
            }
            // The backing fields are private, so only this factory can set them. They must be
            // assigned before LoadConfigInfo runs.
            instance._time = time;
            instance._vendorID = vendorID;
            instance._versionID = versionID;
            instance._cityId = cityId;
            instance.LoadConfigInfo();
            return instance;
        }

        protected abstract void LoadConfigInfo();
        internal abstract void PrepareDataForCalc(string tmpTableName);
        internal abstract bool IsPolluted(DataRow row, string sectorOidField);
        internal abstract IList<CSector> GetPilotPollutionSet(DataRow row);
        internal abstract void FillQueryFields(CdlQueryColumns queryCols);

        /// <summary>
        /// The city id stays 0 on any instance not built through CreateInstance.
        /// </summary>
        private int _cityId =0;
        protected int CityId
        {
            get { return _cityId; }
        }
    }

    
}
