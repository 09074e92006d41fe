/*
 * Declares a job component that returns VIP customer call record tables from a filter, an
 * int-to-string-array dictionary and an eng flag.
 */
using System.Collections.Generic;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.CDMA.BLL.VIPCustomer
{
    /// <summary>
    /// VIP用户话单查询
    /// </summary>
    public interface IVIPCustomerQuery : IWorkComponent
    {
        IList<MDataTable> GetVIPCustomerInfo(VIPCustomerFilter vipCustomerFilter, Dictionary<int, string[]> dictionary, bool eng);
    }
}
