/*
 * Gathers one key/value result from a vendor-specific handler for each vendor of the filter's
 * first city, and keeps only the results above a threshold. Create maps a vendor id to its
 * handler. GetResult walks the city's vendor list, passes the progress listener to each handler,
 * and collects the results that qualify. Instances of the class also serve as the key/value record
 * that handlers return.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share;
using Ralvitor.RNOP.Common.Jobs;
namespace RNOP.UIDS.CDMA.BLL.Theme.PCFSpeedHigh
{
    class PCFSpeedHighAnalysis
    {
        String key;
        Double _value;
        public String Key
        {
            get { return key; }
            set { key = value; }
        }
        public Double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Only vendor ids 1, 2 and 4 have handlers. Any other id, including 3, throws
        /// NotSupportedException, which ends GetResult for the whole city.
        /// </summary>
        private static IPCFSpeedHigh Create(Int32 vendorId)
        {
            switch (vendorId)
            {
                case 1:
                    return new PCFSpeedHighHW();
                    
                case 2:
                    return new PCFSpeedHighTORTAVIA();
                case 4:
                    return new PCFSpeedHighATL();
                default:
                    throw new NotSupportedException("the vendor is not supported by PCFSpeedHighAnalysis");
            }
        }

        public static Dictionary<string, Double> GetResult(IJobProgressListener progressListener, ObjFilter filter, AlysTime time, double pcfspeedthreshold)
        {
            Dictionary<string, Double> retvalue = new Dictionary<String, Double>();
            // Only the first city id in the filter is used; an empty CityID collection fails here.
            Int32 cityId = (Int32)filter.CityID[0];
            IList<CityVendor> list = CityVendor.GetCityVendorList(cityId);
            foreach (CityVendor city in list)
            {
                IPCFSpeedHigh handler = Create(city.VendorId);

                handler.JobProgressListener = progressListener;
                PCFSpeedHighAnalysis temp = handler.GetPCFSpeedValue(filter, time, city.VendorId, city.VersionId);
                // The comparison is strict: with a threshold of 10, a value of 10 is dropped and
                // 10.5 is kept.
                if (temp.Value > pcfspeedthreshold)
                {
                    // Dictionary.Add throws if two vendors return the same key.
                    retvalue.Add(temp.Key, temp.Value);
                }

            }

            return retvalue;
        }

    }
}
