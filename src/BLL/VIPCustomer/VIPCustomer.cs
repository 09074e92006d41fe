/*
 * Business-layer service for VIP customers and their rule queries. A data-access VIPCustomer is
 * created in the constructor, and every method forwards its arguments to the same-named method on
 * it and returns that result as is. No checking or transformation happens at this layer.
 */
using System.Data;
using RNOP.UIDS.CDMA.DAL.VIPCustomer;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.VIPCustomer
{
    [ServiceImplementation]
    public class VIPCustomer : IVIPCustomerMagage
    {
        /// <summary>
        /// This data-access instance is shared by every call on this object and is never replaced
        /// after construction.
        /// </summary>
        private RNOP.UIDS.CDMA.DAL.VIPCustomer.VIPCustomer dal_customer = null;
        public VIPCustomer()
        {
            dal_customer = new RNOP.UIDS.CDMA.DAL.VIPCustomer.VIPCustomer();
        }
        #region Member Methods
        public DataTable GetCustomers()
        {
            return dal_customer.GetCustomers();
        }
        /// <summary>
        /// The overloads are chosen by argument type: a string selects by IMSI and an int selects
        /// by group id.
        /// </summary>
        public DataTable GetCustomers(string imsi)
        {
            return dal_customer.GetCustomers(imsi);
        }
        public DataTable GetCustomers(int groupId)
        {
            return dal_customer.GetCustomers(groupId);
        }
        public bool InsertCustomer(string imsi, string mdn, string name, string sex, string hlrLocation, string pid, string remark, int groupId)
        {
            return dal_customer.InsertCustomer(imsi, mdn, name, sex, hlrLocation, pid, remark, groupId);
        }
        public bool UpdateCustomer(string imsi, string mdn, string name, string sex, string hlrLocation, string pid, string remark, int groupId)
        {
            return dal_customer.UpdateCustomer(imsi, mdn, name, sex, hlrLocation, pid, remark, groupId);
        }

        public bool DeleteCustomer(string imsi)
        {
            return dal_customer.DeleteCustomer(imsi);
        }

        /// <summary>
        /// This overload takes an array of group ids instead of a single IMSI, and the array is
        /// passed through untouched.
        /// </summary>
        public bool DeleteCustomer(int[] arrGroupIds)
        {
            return dal_customer.DeleteCustomer(arrGroupIds);
        }
        /// <summary>
        /// The new group id comes first and the IMSI second, in the same order the data-access
        /// method receives them.
        /// </summary>
        public bool ChangeGroup(int newGroupId, string imsi)
        {
            return dal_customer.ChangeGroup(newGroupId, imsi);
        }
        #endregion

        #region RuleQuery
        //获取规则查询
        public DataTable GetCustomerQueryDataList()
        {
            return dal_customer.GetCustomerQueryDataList();
        }
        //通过城市ID获取规则查询
        public DataTable GetCustomerQueryDataList(int[] cityIds)
        {
            return dal_customer.GetCustomerQueryDataList(cityIds);
        }
        /// <summary>
        /// This takes a single city id and forwards to a different data-access method than the rule
        /// queries above.
        /// </summary>
        public DataTable GetCustomerList(int cityid)
        {
            return dal_customer.GetCustomerList(cityid);
        }
        #endregion
    }
}
