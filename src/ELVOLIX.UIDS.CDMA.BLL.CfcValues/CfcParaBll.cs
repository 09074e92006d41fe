/*
 * Business layer for CFC values. Each call is passed unchanged to one data-access object: sorts
 * for a vendor, values within a sort, and adding or deleting batches of values.
 */
using System.Collections.Generic;
using RNOP.UIDS.CDMA.DAL.CfcValues;
using RNOP.UIDS.CDMA.BLL.CfcValues;
using RNOP.UIDS.CustomObjects;
using RNOP.Framework.Attributes;

namespace ELVOLIX.UIDS.CDMA.BLL.CfcValues
{
    [ServiceImplementation()]
    public class CfcParaBLL : ICfcParaBLL
    {
        /// <summary>
        /// One data-access instance per business object, created with it and shared by all four
        /// methods.
        /// </summary>
        private readonly CfcParaDAL _dal = new CfcParaDAL();
        #region ICfcParaBLL 成员
        public MDataTable GetCFCSorts(int vendorId)
        {
            return _dal.GetCFCSorts(vendorId);
        }

        public MDataTable GetCFCValue(int vendorId,int sortId)
        {
            return _dal.GetCFCValue(vendorId, sortId);
        }

        public bool AddCfcValue(List<CfcValue> cfcModel)
        {
            return _dal.AddCfcValue(cfcModel);
        }
        public bool DelCfcValue(List<CfcValue> cfcModel)
        {
            return _dal.DelCfcValue(cfcModel);
        }
        #endregion
    }
}
