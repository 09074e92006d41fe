/*
 * Exposes the CFC and qualifier definition queries as a service by forwarding each call, with its
 * arguments unchanged, to the static data-access class CFCDefine. Any exception from the data
 * layer is rethrown to the caller.
 */
using System;
using System.Data;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.DAL.Utils;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Utils
{
    [ServiceImplementation]
    public class CFCDefine:ICFCDefine
    {
        public CFCDefine()
        {
        }
        /// <summary>
        /// Equivalent to the public constructor, since the class holds no state.
        /// </summary>
        public static CFCDefine Create()
        {
            return new CFCDefine();
        }

        #region CFC Define Query
        /// <summary>
        /// Nullable filters are passed through as they are. How a null filter is treated is decided
        /// in the data-access class.
        /// </summary>
        public MDataTable GetCfcValueData(int[] vendorId, int? cfcValue, int? servicetype, string enMeaning)
        {
            try
            {
                return RNOP.UIDS.DAL.CDMA.Utils.CFCDefine.GetCfcValueData(vendorId, cfcValue, servicetype, enMeaning);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion CFC Define Query

        #region Qualifier Define Query
        public MDataTable GetCfcQualifierData(int[] vendorId, int? qualValue, string enQualifier)
        {
            try
            {
                return RNOP.UIDS.DAL.CDMA.Utils.CFCDefine.GetCfcQualifierData(vendorId, qualValue, enQualifier);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion Qualifier Define Query

        #region CFC Qualifier Relation Quey
        /// <summary>
        /// Returns a DataSet rather than one table, because the data-access call answers with the
        /// CFC and qualifier relation data.
        /// </summary>
        public DataSet GetRelationCFC(int[] vendorId, int? cfcValue, int? servicetype, string enMeaning)
        {
            try
            {
                return RNOP.UIDS.DAL.CDMA.Utils.CFCDefine.GetRelationCFC(vendorId, cfcValue, servicetype, enMeaning);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion CFC Qualifier Relation Quey
    }
}
