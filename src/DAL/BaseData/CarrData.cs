/*
 * Looks up carrier (CCarr) records, either a single one by id through CCarr.GetById or as filtered
 * tables. Every list query goes through GetCarrList, which turns a text filter into a query
 * condition for the shared entity builder and wraps the result as an MDataTable.
 */
using System;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model;


namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    public class CarrData
    {
        /// <summary>
        /// 实体构造器
        /// </summary>
        static IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();


        public static object GetName(string carrOid)
        {
            CCarr carr = CCarr.GetById(carrOid);
            // Example: LcName "A" and CarrFreq 283 give "A-283"; an unknown id is returned
            // unchanged.
            if (carr != null) return carr.LcName + "-" + carr.CarrFreq;
            return carrOid;
        }

        public static object GetNameForNeSelect(string carrOid)
        {
            CCarr carr = CCarr.GetById(carrOid);
            if (carr != null)
            {
                return "载频" + carr.CarrId + "-" + carr.CarrFreq;
            }
            return carrOid;
        }

        public static string[] getOid(string strRelatedCell)
        {
            // Single quotes are doubled so the value stays inside the SQL literal, and null is
            // treated as an empty string.
            MDataTable mdt = GetCarrList("related_cell='" + (strRelatedCell ?? "").Replace("'", "''") + "'");
            string[] value=new string[mdt.Rows.Count];
            int index=-1;
            foreach (System.Data.DataRow dr in mdt.Rows)
            {
                index++;
                value[index]=dr["oid"].ToString();
            }
            return value;
        }

        public static MDataTable GetCarrList(string filterString)
        {
            QueryCondition condition = QueryCondition.CreateFromText(filterString);

            System.Data.DataTable dt = Builder.GetSourceDataTable<CCarr>(condition);
            MDataTable mdt = MDataTable.TableToMTable(dt);
            return mdt;
        }

        /// <summary>
        /// 查找载频
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static MDataTable FindCarr(string oid)
        {
            return GetCarrList("oid='" + (oid ?? "").Replace("'", "''") + "'");
        }

        public static MDataTable FindCarrs(string lcName,int city)
        {
            string str = " city_id={1} and (lc_name like '%{0}%' or oid like '%{0}%')";
            // {0} is the escaped text matched as a substring of lc_name or oid, and {1} is the
            // city id; an empty lcName matches every carrier of the city.
            str = string.Format(str, (lcName ?? "").Replace("'", "''"),city);
            return GetCarrList(str);
        }

        public static bool Exists(string oid)
        {
            CCarr carr = CCarr.GetById(oid);
            return !(carr == null);
        }
    }
}
