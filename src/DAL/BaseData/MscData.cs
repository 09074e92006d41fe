/*
 * Looks up MSC records as tables or single rows, either from the current data through a shared
 * entity builder or as of a given time through a builder made for that date. Text filters are
 * parsed into a QueryCondition. A null or empty filter means no condition. The lookups by oid
 * build a quoted filter and reuse FindMsces(string).
 */
using System;
using System.Data;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Utils;
using RNOP.Framework;


namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    public class MscData
    {
        #region Static Methods
        /// <summary>
        /// Shared by the lookups without a date. The dated lookup asks the factory for a separate
        /// builder on each call.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        public static MDataTable FindMsces()
        {
            return FindMsces(null);
        }
        public static MDataTable FindMsces(string filter)
        {
            QueryCondition q = null;
            // The filter is query text, and oid lookups below pass text such as oid='x'.
            if (!string.IsNullOrEmpty(filter))
                q = QueryCondition.CreateFromText(filter);

            DataTable mdt = Builder.GetSourceDataTable<CMsc>(q);
            MDataTable dt = MDataTable.TableToMTable(mdt); 
            return dt;
        }

        public static MDataTable FindMsces(DateTime dateTime)
        {
            return FindMsces(null, dateTime);
        }

        private static MDataTable FindMsces(string filter, DateTime timeStamp)
        {
            QueryCondition q = null;
            if (!string.IsNullOrEmpty(filter))
                q = QueryCondition.CreateFromText(filter);
            // The builder is bound to timeStamp, so the rows reflect the data as of that time.
            IEntityBuilder builder = ServiceLocator.GetInstance<IEntityBuilderWithDateFactory>().GetBuilderWithDate(timeStamp);
            DataTable mdt = builder.GetSourceDataTable<CMsc>(q);
            MDataTable dt = MDataTable.TableToMTable(mdt);
          
            return dt;
        }

        /// <summary>
        /// 按OID获取MSC的记录，没有时返回null
        /// </summary>
        public static DataRow FindMsc(string oid)
        {
            // Doubling single quotes keeps the oid inside the literal, so O'B becomes 'O''B'. A
            // null oid throws here. Only the first matching row is returned.
            MDataTable table = FindMsces("oid='" + oid.Replace("'", "''") + "'");
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        [System.Obsolete("直接取CMsc对象的属性")]
        public static string GetName(string oid)
        {
            CMsc msc = Builder.GetOne<CMsc>(oid);
            // Falls back to the oid itself when no MSC is found.
            if (msc == null)
                return oid;
            return msc.LcName;
        }

        public static bool Exists(string oid)
        {
            // Unlike FindMsc, a null oid is allowed and becomes the filter oid=''.
            string safeOid = oid == null ? null : oid.Replace("'", "''");
            MDataTable mdt = FindMsces("oid='" + safeOid + "'");
            if (mdt != null && mdt.Rows.Count > 0)
                return true;
            else
                return false;
        }
        #endregion
    }
}
