/*
 * Declares VIP customer maintenance: listing customers, adding, updating and deleting them, and
 * moving them between groups. Single-customer calls identify the customer by IMSI.
 */
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.VIPCustomer
{
    /// <summary>
    /// VIP客户管理：客户的查询、增加、修改、删除和更换分组
    /// </summary>
    public interface IVIPCustomerMagage
    {
        DataTable GetCustomers();
        DataTable GetCustomers(string imsi);
        DataTable GetCustomers(int groupId);
        bool InsertCustomer(string imsi, string mdn, string name, string sex, string hlrLocation, string pid, string remark, int groupId);
        bool UpdateCustomer(string imsi, string mdn, string name, string sex, string hlrLocation, string pid, string remark, int groupId);
        bool DeleteCustomer(string imsi);
        /// <summary>
        /// This overload takes group ids, not IMSIs.
        /// </summary>
        bool DeleteCustomer(int[] arrGroupIds);
        bool ChangeGroup(int newGroupId, string imsi);
        DataTable GetCustomerQueryDataList();
        DataTable GetCustomerQueryDataList(int[] cityIds);
        DataTable GetCustomerList(int cityid);
    }
}
