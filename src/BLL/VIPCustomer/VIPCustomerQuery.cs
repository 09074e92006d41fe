/*
 * Gathers VIP customer call records city by city. For each city id it takes the first
 * vendor/version listed for that city and that city's object types from the supplied dictionary.
 * It then runs the data-layer query with the shared progress listener and names each table "DT_"
 * plus the city id. Cities with no vendor entry are skipped, so the list can be shorter than the
 * city list.
 */
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.VIPCustomer
{
    public class VIPCustomerQuery : IVIPCustomerQuery
    {
        private IJobProgressListener _jobListener;

        public virtual IJobProgressListener JobProgressListener
        {
            get
            {
                // Resolved from the service locator on first use unless a listener was assigned
                // earlier.
                if (_jobListener == null) _jobListener = Framework.ServiceLocator.GetInstance<IJobProgressListener>();
                return _jobListener;
            }
            set
            {
                _jobListener = value;
            }
        }


        /// <summary>
        /// 查询VIP用户的话单信息
        /// </summary>
        /// <param name="vipCustomerFilter">筛选条件对象</param>
        /// <param name="dictionary">已经查询好了的所有网元</param>
        /// <param name="eng">英文表</param>
        /// <returns>IList<DataTable></returns>
        [JobDescription("VIP用户查询", Description = "查询VIP用户的话单信息")]
        public IList<MDataTable> GetVIPCustomerInfo(VIPCustomerFilter vipCustomerFilter, Dictionary<int, string[]> dictionary, bool eng)
        {
            var listData = new List<MDataTable>();
            var cityIds = vipCustomerFilter.CityIds;
            var vipCustomerQuery = new RNOP.UIDS.CDMA.DAL.VIPCustomer.VIPCustomerQuery();
            foreach (int id in cityIds)
            {

                IList<CityVendor> cityVendors = CityVendor.GetCityVendorList(id);
                if (cityVendors.Count == 0)
                {
                    continue;
                }
                // Only the first vendor entry for a city is used.
                int vendorID = cityVendors[0].VendorId;
                int versionID = cityVendors[0].VersionId;
                     // The indexer throws KeyNotFoundException when a city that has vendors is
                     // missing from the dictionary.
                     string[] objTypes = dictionary[id];
                     var dataTable = vipCustomerQuery.GetVIPCustomerInfo(JobProgressListener, vipCustomerFilter, vendorID, versionID, objTypes, eng);
                     dataTable.TableName = "DT_" + id;
                     listData.Add(dataTable);
            }
            return listData;
        }
    }
}
