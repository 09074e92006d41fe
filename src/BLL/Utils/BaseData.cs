/*
 * Answers CDMA network-element lookups for the shared BaseData service, mostly by delegating to
 * DAL data classes. The search methods build raw SQL WHERE fragments: free text is split on
 * spaces, each word goes through EscapeSql and is OR-ed into LIKE tests on name and OID columns,
 * and a city test is AND-ed in front. Integer arguments are concatenated straight into the
 * condition, and FindSector turns a failed build into null.
 */
namespace RNOP.UIDS.CDMA.BLL.Utils
{
    using System;
	using System.Collections.Generic;
    using System.Runtime.Remoting;
	using System.Text;
    using RNOP.Framework.Attributes;
    using RNOP.UIDS.CDMA.BLL.AdvancePackage;
    using RNOP.UIDS.CDMA.BLL.BaseData;
    using RNOP.UIDS.CDMA.BLL.Objects;
    using RNOP.UIDS.CDMA.DAL.BaseData;
    using RNOP.UIDS.CDMA.DAL.Utils;
    using RNOP.UIDS.CDMA.Model;
    using RNOP.UIDS.CustomObjects;
	using RNOP.UIDS.DAL.Share.BaseData;

    [ServiceImplementation]
	public class BaseData : RNOP.UIDS.BLL.Share.Utils.BaseData, IBaseData
    {
        /// <summary>
        /// Doubles each single quote so the value stays one SQL string literal, e.g. it's becomes
        /// it''s; null comes back as null, and no other character is changed, so % and _ still act
        /// as LIKE wildcards.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public List<ObjectGroupSelect> GetNeSelectedObject(string cityId, string groupType, string pmqLevel, string vendorId)
        {
            return NeSelectObject.GetNeSelectedObject(cityId, groupType, pmqLevel, vendorId);
        }

        public List<ObjectGroupSelect> GetNeSelectedObject(List<string> cityIds, string groupType, string pmqLevel, string theVendor)
        {
            return NeSelectObject.GetNeSelectedObject(cityIds, groupType, pmqLevel, theVendor);
        }

        /// <summary>
        /// 返回所有MSC
        /// </summary>
        /// <returns></returns>
        public override MDataTable FindMsces()
        {
            return MscData.FindMsces();
        }

        /// <summary>
        /// A new SectorProc is filled by SectorData.BuildSector; when that reports false the object
        /// is dropped and null is returned, so callers must check for null.
        /// </summary>
        public SectorProc FindSector(string oid)
        {
            SectorProc sector = new SectorProc();

            if (SectorData.BuildSector(oid, sector))
                return sector;
            else
                return null;
        }

        /// <summary>
        /// 根据MSC名字查找匹配的MSC
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override MDataTable FindMsces(string name)
        {
            // Substring match on lc_name; a null name escapes to null, which concatenates as
            // empty, giving lc_name like '%%', so any non-null name matches.
            string condition = "lc_name like '%" + EscapeSql(name) + "%'";
            MDataTable vt = MscData.FindMsces(condition);

            return vt;
        }

        /// <summary>
        /// 根据匹配的BSC名字搜索所有匹配
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override MDataTable FindBsces(string name, int cityId)
        {
            // Same substring match plus a city_id test; cityId is an int, so it needs no escaping.
            MDataTable vt = BscData.FindBsces("lc_name like '%" + EscapeSql(name) + "%' and city_id=" + cityId);
            return vt;
        }

        public override MDataTable FindBsces(string name)
        {
            return BscData.MatchingBsces(name);
        }

        /// <summary>
        /// 查找匹配的BTS
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override MDataTable FindBtses(string name)
        {
            return BtsData.FindBtses(name);
        }

        /// <summary>
        /// 按城市查找匹配的BTS
        /// </summary>
        /// <param name="name"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public override MDataTable FindBtses(string name, int cityId)
        {
            // Opening the group with the always-false 1=2 lets each word be appended with a
            // leading " or"; for name "A B" and cityId 5 the text is city_id=5 and (1=2 or lc_name
            // like '%A%' or oid like '%A%' or lc_name like '%B%' or oid like '%B%'). A name of
            // only spaces leaves (1=2), which matches nothing, and a null name throws at Split.
            StringBuilder condition = new StringBuilder("city_id=" + cityId + " and (1=2");
            string item;
            string[] subItems = name.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < subItems.Length; i++)
            {
                item = subItems[i];

                condition.AppendFormat(" or lc_name like '%{0}%' or oid like '%{0}%'", EscapeSql(item));
            }

            condition.Append(")");

            return BtsData.GetBTSList(condition.ToString());
        }

        public MDataTable FindBtses(CBsc bsc)
        {
            return BtsData.FindBtses(bsc);
        }

        /// <summary>
        /// 查找匹配的小区
        /// </summary>
        /// <param name="nameOrOid"></param>
        /// <returns></returns>
        public MDataTable FindSectors(string nameOrOid)
        {
            return SectorData.FindSectors(nameOrOid);
        }

		/// <summary>
		/// 小区搜索
		/// </summary>
		/// <param name="nameOrOid">小区名称或者OID</param>
		/// <param name="city">城市id</param>
		/// <returns></returns>
        public MDataTable FindSectors(string nameOrOid, int city)
        {
            // Same pattern as the city-based FindBtses, except each word is also matched against
            // the ci_1x and ci_do columns.
            StringBuilder condition = new StringBuilder("city_id=" + city + " and (1=2");
            string item;
            string[] subItems = nameOrOid.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < subItems.Length; i++ )
            {
                item = subItems[i];

                condition.AppendFormat(" or lc_name like '%{0}%' or oid like '%{0}%' or ci_1x like '%{0}%' or ci_do like '%{0}%'", EscapeSql(item));
            }
            
            condition.Append(")");

            return SectorData.GetSectorList(condition.ToString());
        }

		/// <summary>
        /// 载频搜索
		/// </summary>
		/// <param name="nameOrOid">载频名称或者OID</param>
		/// <param name="city">城市id</param>
		/// <returns></returns>
		public MDataTable FindCarrs(string nameOrOid, int city)
		{
			// Carrier search follows the BTS pattern: any word in lc_name or oid, inside the given
			// city.
			StringBuilder condition = new StringBuilder("city_id=" + city + " and (1=2");
			string item;
			string[] subItems = nameOrOid.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			for(int i = 0; i < subItems.Length; i++)
			{
				item = subItems[i];

                condition.AppendFormat(" or lc_name like '%{0}%' or oid like '%{0}%'", EscapeSql(item));
			}
			
			condition.Append(")");

            return CarrData.GetCarrList(condition.ToString());
		}
        
        /// <summary>
        /// 获取某个BTS下的小区
        /// </summary>
        /// <param name="bts">选中的BTS对象</param>
        /// <returns></returns>
        public MDataTable FindSectors(CBts bts)
        {
            return SectorData.FindSectors(bts);
        }

		/// <summary>
		///查某个pn小区
		/// </summary>
		/// <param name="pn">物理PN</param>
		/// <param name="cityID">城市id</param>
		/// <returns></returns>
		public MDataTable FindSectors(int pn,int cityID)
		{
            // Exact match on the physical PN and city; both are ints and go straight into the
            // condition.
            return SectorData.GetSectorList("pn=" + pn + " and city_id=" + cityID); 
		}

        /// <summary>
        /// 查找匹配的WLAN AP，并根据对象所属的城市进行过滤
        /// </summary>
        /// <param name="nameOrOid"></param>
        /// <param name="city"></param>
        /// <returns></returns>
        public MDataTable FindWlanAps(string nameOrOid, int city) {
            // Same word-OR pattern as the sector and BTS searches, sent to WlanApData.
            StringBuilder condition = new StringBuilder(@"city_id=" + city + 
                " and (1=2");
            string item;
            string[] subItems = nameOrOid.Split(new char[] { ' ' }, 
                StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < subItems.Length; i++)
            {
                item = subItems[i];

                condition.AppendFormat(" or lc_name like '%{0}%' or oid like '%{0}%'", EscapeSql(item));
            }

            condition.Append(")");

            return WlanApData.GetWlanApList(condition.ToString());
        }

        /// <summary>
        /// 查找匹配的WLAN热点
        /// </summary>
        /// <param name="nameOrOid"></param>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public MDataTable FindWlanHps(string nameOrOid, int cityId) {
            // Same pattern for hotspots, sent to WlanHpData.
            StringBuilder condition = new StringBuilder("city_id=" + cityId +
                " and (1=2");
            string item;
            string[] subItems = nameOrOid.Split(new char[] { ' ' },
                StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < subItems.Length; i++)
            {
                item = subItems[i];

                condition.AppendFormat(" or lc_name like '%{0}%' or oid like '%{0}%'", EscapeSql(item));
            }

            condition.Append(")");

            return WlanHpData.GetWlanHpList(condition.ToString());
        }
    }
}
