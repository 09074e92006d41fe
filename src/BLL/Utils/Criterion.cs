/*
 * Answers CFC, qualifier and MIN queries. Normal-CFC checks are served from a static Hashtable
 * that the parameterless constructor fills once from CfcDef.GetAll. The other queries either go to
 * GlobalVariable.CurrentSession with QueryStruct filters or are forwarded to the data-access
 * Criterion class. GetCfcDetail combines the CFC query with the qualifier query. It expands each
 * qualifier row into one row per listed CFC value and links the two tables in a DataSet relation.
 */
using System;
using System.Data;
using System.Collections;

using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.CustomObjects.Persistence;
using RNOP.UIDS.CDMA.DAL.Utils;
using RNOP.UIDS.CDMA.Model;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CDMA.BLL.Utils
{
    [ServiceImplementation]
    public class Criterion:ICriterion
    {
        public Criterion()
        {
            // The cache is static, so only the first parameterless construction loads it and later
            // instances reuse it.
            if (cfcHash != null)
                return;
            cfcHash = new Hashtable();
            IList<CfcDef> normalCfcs = CfcDef.GetAll();
            foreach (CfcDef cdef in normalCfcs)
            {
                // The key is the vendor id and CFC value joined as text. Vendor 1 with CFC 23 and
                // vendor 12 with CFC 3 both give "123", and only the first such entry is kept.
                string key = cdef.VendorId + cdef.CfcValue.ToString();
                if (!cfcHash.Contains(key))
                {
                    cfcHash.Add(key, cdef);
                }
            }
        }
        /// <summary>
        /// Leaves the cache untouched, so IsNormalCFC and GetCFC on this instance work only if a
        /// parameterless instance has already filled cfcHash.
        /// </summary>
        public Criterion(bool isIcriterion)
        {
 
        }
        public static Criterion Create()
        {
            return new Criterion();
        }
        #region 判断cfc是否为正常cfc
        private static Hashtable cfcHash;
        /// <summary>
        /// 判断cfc是否为正常cfc
        /// </summary>
        /// <param name="vendorId"></param>
        /// <param name="cfcValue"></param>
        /// <returns></returns>
        public bool IsNormalCFC(int vendorId, int cfcValue)
        {
            // Uses the same joined key as the constructor. Returns false when the key is absent or
            // the stored entry is not a CfcDef.
            if (cfcHash.Contains(vendorId + cfcValue.ToString()))
            {
                CfcDef cfcDef = cfcHash[vendorId + cfcValue.ToString()] as CfcDef;
                if (cfcDef != null)
                {
                    return cfcDef.IsNormal;
                }
            }
            return false;
        }
        #endregion

        #region normal cfc relation
        public IList<CFC> GetNormalCFC(int vendorId)
        {

            // Queries the session directly, not the cache, for CFCs of this vendor that are marked
            // normal.
            return GlobalVariable.CurrentSession.RetrieveCustom<CFC>(
     new QueryStruct(QueryStruct.QueryOp.EQ,"VendorId",vendorId),
     new QueryStruct(QueryStruct.QueryOp.EQ,"IsNormal",1));

           
        }
        #endregion
        #region Get CFC By VendorId And CFCValue
        public CFC GetCFC(int vendorId, int cfcValue)
        {
            // Looks up the same joined key as IsNormalCFC and returns null when it is absent.
            if (cfcHash.Contains(vendorId + cfcValue.ToString()))
            {
                CFC cfc = cfcHash[vendorId + cfcValue.ToString()] as CFC;
                return cfc;
            }
            else
                return null;

        }
        #endregion

        #region CFC Query
        public MDataTable CFCQuery(int? vendorId, int? cfcValue, String enMeaning)
        {
            List<QueryStruct> queryParam = new List<QueryStruct>();

            // A filter is added only for each argument that is supplied. With all three null or
            // empty, every CFC row is returned.
            if (vendorId != null)
                queryParam.Add(new QueryStruct(QueryStruct.QueryOp.EQ, "VendorId", vendorId));

            if (cfcValue != null)
                queryParam.Add(new QueryStruct(QueryStruct.QueryOp.EQ, "CFCValue", cfcValue));

            if (!String.IsNullOrEmpty(enMeaning))
                queryParam.Add(new QueryStruct(QueryStruct.QueryOp.LIKE, "EnMeaning", enMeaning));

            MDataTable table = GlobalVariable.CurrentSession.RetrieveCustomTable<CFC>(queryParam.ToArray());               
            table.TableName = "DTCFCQuery";
            // Formatting is applied after the table name is set, and captions are set up last, on
            // the formatted table.
            table = TablesManager.TableFormat(table);
            table.SetupCaptions();

            return table;
        }
        #endregion CFC Query

        public IList<CFC> CFCObjectQuery(int? vendorId, int? cfcValue, String enMeaning)
        {
            List<QueryStruct> queryParam = new List<QueryStruct>();
            if (vendorId != null)
                queryParam.Add(new QueryStruct(QueryStruct.QueryOp.EQ, "VendorId", vendorId));

            if (cfcValue != null)
                queryParam.Add(new QueryStruct(QueryStruct.QueryOp.EQ, "CFCValue", cfcValue));

            if (!String.IsNullOrEmpty(enMeaning))
                queryParam.Add(new QueryStruct(QueryStruct.QueryOp.LIKE, "EnMeaning", enMeaning));

            return GlobalVariable.CurrentSession.RetrieveCustom<CFC>(queryParam.ToArray());
        }

        #region CFCQ Query
        public MDataTable CFCQQuery(int? vendorId, int? qualValue, string enQualifier)
        {
            return RNOP.UIDS.CDMA.DAL.Utils.Criterion.CFCQQuery(vendorId, qualValue, enQualifier);
        }
        #endregion CFCQ Query

        #region MIN Query
        public CMin MINQuery(string number)
        {
            return RNOP.UIDS.CDMA.DAL.Utils.Criterion.MINQuery(number);
        }
        public MDataTable MINQuery()
        {
            // Loads every MIN row with no filter.
            MDataTable table = GlobalVariable.CurrentSession.RetrieveCustomTable<CMin>();
            table.TableName = "DTMINQuery";
            table.SetupCaptions();
            return table;
        }
        #endregion MIN Query

        #region IMSI to MIN
        public string IMSIToMin(string strImsi)
        {
            return RNOP.UIDS.CDMA.DAL.Utils.Criterion.IMSIToMin(strImsi);
        }
        #endregion IMSI to MIN

        #region QualifierQuery
        public MDataTable CFCQQuery(int? vendorId)
        {
            // Qualifiers are filtered by vendor only, so the value and name filters stay null.
            return RNOP.UIDS.CDMA.DAL.Utils.Criterion.CFCQQuery(vendorId, null, null);
        }
        #endregion QualifierQuery

        //CFC Define Query
        #region CFC Define Query
        public DataSet GetCfcDetail(int? vendorId, int? cfcValue, string enMeaning)
        {
            // Fetches CFC rows and qualifier rows. Each qualifier row holds a list of CFC values
            // separated by '$' or ','.
            MDataTable mdtCFC = CFCQuery(vendorId, cfcValue, enMeaning);
            MDataTable mdtQualifier = CFCQQuery(vendorId);
            DataRow[] dataRows = new DataRow[mdtQualifier.Rows.Count];
            // The rows are copied to an array, so the loop below walks a fixed snapshot of the
            // qualifier rows.
            mdtQualifier.Rows.CopyTo(dataRows, 0);
            MDataTable mdt = mdtQualifier.Clone();
            // The column types are changed on the still-empty clone. A DataRelation needs its
            // parent and child columns to be of the same type as the CFCValue and VendorId
            // columns.
            mdt.Columns["cfcValues"].DataType = typeof(double);
            mdt.Columns["VendorId"].DataType = typeof(string);
            Array.ForEach(dataRows, row =>
            {
                if (row["cfcValues"] != null && row["cfcValues"].ToString().Trim().Length > 0)
                {
                    // A value such as "1,5$7" yields three rows with cfcValues 1, 5 and 7. Empty
                    // pieces are dropped, and rows with a blank cfcValues add nothing.
                    string[] values = row["cfcValues"].ToString().Split(new char[] { '$', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    Array.ForEach(values, value =>
                    {
                        // The source row's cell is overwritten before its values are copied, so
                        // the qualifier table itself ends up holding the last split value.
                        row["cfcValues"] = value;
                        mdt.Rows.Add(row.ItemArray);
                    });
                }
            });
            mdt = TablesManager.TableFormat(mdt);
            DataSet ds = new DataSet();
            ds.Tables.AddRange(new MDataTable[] { mdtCFC, mdt });
            // The final false creates no constraints, so qualifier rows whose CFC value has no
            // matching CFC row are still allowed.
            ds.Relations.Add("cfcRelation", new DataColumn[] { mdtCFC.Columns["CFCValue"], mdtCFC.Columns["VendorId"] },
                                            new DataColumn[] { mdt.Columns["cfcValues"], mdt.Columns["VendorId"] }, false);
            return ds;
        }
        #endregion CFC Define Query
    }
}
