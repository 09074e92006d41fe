/*
 * Caches the names of the parameter and performance tables for each vendor and version pair, taken
 * from the PlatVendorTable list, and hands out copies tagged with city, vendor name and ids. On
 * first use, checkAndInitDictionary fills a static dictionary keyed "vendorId_versionId", merging
 * the rows for the different levels of one pair into a single object. Each public static lookup
 * calls it before reading the cache. The GetVendorInfoList overloads pick pairs either from a
 * filter's cities and vendors or from a sector's vendor, and Clone each cached entry so that
 * callers can set city and vendor details without changing the shared cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Share.Model;
using RNOP.UIDS.Share.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Objects
{
    public class VendorTableInfo
    {
        //property reference
        private static Dictionary<string, VendorTableInfo> vendorTableRelation = null;
        /// <summary>
        /// These identity fields stay at their default values on the cached templates and are given
        /// values only on clones.
        /// </summary>
        private uint cityId;
        private string vendorName;
        private int vendorId;
        private int versionId;

        //protected reference
        protected string cellTableName;
        protected string trxTableName;
        protected string adjTableName;
        protected string extCellTableName;
        protected string perfAdjTable;

        protected string paraBtsTableName;
        protected string paraBscTableName;
        protected string paraChanTableName;
        protected string paraMscTableName;
        protected string paraFhsyTableName;

        /// <summary>
        /// Set together with cellTableName, from the same level row.
        /// </summary>
        protected string cdlTable;
        protected string cdlTableJoinKeys;

        //获得厂家列表
        public static VendorTableInfo Get(int vendorId, int versionId)
        {
            // Returns the shared cached instance itself, not a clone. A change made to it, for
            // example through the CdlTableName setter, is seen by every later lookup for that
            // pair.
            checkAndInitDictionary();
            string key = buildKey(vendorId, versionId);
            if (!vendorTableRelation.ContainsKey(key))
                return null;
            else
                return vendorTableRelation[key];

        }

        /// <summary>
        /// Returns null when the filter has neither cities nor cell ids, or when the first cell id
        /// matches no sector. Otherwise it returns a list, which may be empty.
        /// </summary>
        public static IList<VendorTableInfo> GetVendorInfoList(ObjFilterShare objFilter)
        {

            List<VendorTableInfo> reVal = new List<VendorTableInfo>();
            checkAndInitDictionary();


            //保存当前选择小区所配置的厂家ID
            List<uint> mVendors = null;
            // A null or empty VendorID array means vendors are not filtered.
            if (objFilter.VendorID != null && objFilter.VendorID.Length > 0)
            {
                mVendors = new List<uint>(objFilter.VendorID);
            }

            //尝试获取当前城市的CityID
            if (objFilter.CityID == null && objFilter.CellOid == null)
                return null;

            // When no cities are given, only the city of the first cell id is used. It is written
            // back into objFilter.CityID, so the caller's filter object is changed.
            if (objFilter.CityID == null)
            {
                CSector s = CSector.GetById(objFilter.CellOid[0]);
                if (s == null)
                    return null;
                uint cityId = (uint)s.CityId;
                objFilter.CityID = new uint[] { cityId };
            }

            //获取城市相关的厂家
            IList<CityVendor> cityVendors;
            // Each city yields one clone for every configured vendor/version pair that passes the
            // vendor filter and has a cached entry. For example, two cities sharing one pair give
            // two entries that differ in CityId.
            foreach (uint mcityId in objFilter.CityID)
            {
                cityVendors = RNOP.UIDS.Model.Share.BaseData.CityVendor.GetCityVendorList((int)mcityId);
                foreach (CityVendor cv in cityVendors)
                {
                    //如果该厂家不包含在mVendors中，则跳到下一个循环
                    if (mVendors != null && !mVendors.Contains((uint)cv.VendorId))
                        continue;
                    string key = buildKey(cv.VendorId, cv.VersionId);
                    if (!vendorTableRelation.ContainsKey(key))
                        continue;
                    VendorTableInfo mvti = vendorTableRelation[key].Clone();
                    mvti.CityId = mcityId;
                    Vendor v = Vendor.GetById(cv.VendorId);
                    mvti.VendorName = v.LcName;
                    mvti.VendorId = cv.VendorId;
                    mvti.VersionId = cv.VersionId;
                    reVal.Add(mvti);
                }
            }
            return reVal;
        }

        /// <summary>
        /// Lists one clone for every version of the sector's vendor that has a cached entry. CityId
        /// stays 0 in these clones, and an unknown cell id gives an empty list.
        /// </summary>
        public static IList<VendorTableInfo> GetVendorInfoList(string cellOid)
        {
            List<VendorTableInfo> reVal = new List<VendorTableInfo>();
            checkAndInitDictionary();
            CSector s = CSector.GetById(cellOid);
            if (s != null)
            {
                int vendorId = s.VendorId;
                Vendor v = Vendor.GetById(vendorId);
                foreach (RNOP.UIDS.Model.Share.BaseData.Version vv in v.Versions)
                {
                    string key = buildKey(vendorId, vv.VersionId);
                    if (!vendorTableRelation.ContainsKey(key))
                        continue;
                    VendorTableInfo mvti = vendorTableRelation[key].Clone();
                    mvti.vendorName = v.LcName;
                    mvti.vendorId = v.VendorId;
                    mvti.versionId = vv.VersionId;
                    reVal.Add(mvti);

                }
            }
            return reVal;
        }


        public virtual string ParaCellTableName
        {
            get { return cellTableName; }
        }

        public virtual string PerfAdjTable
        {
            get { return perfAdjTable; }
        }

        public virtual string ParaTrxTableName
        {
            get { return trxTableName; }
        }


        public virtual string ParaAdjTableName
        {
            get { return adjTableName; }
        }



        public virtual string ParaExtCellTableName
        {
            get { return extCellTableName; }
        }


        public string ParaMscTableName { get { return paraMscTableName; } }

        public string ParaBscTableName { get { return paraBscTableName; } }

        public string ParaBtsTableName { get { return paraBtsTableName; } }

        public string ParaChanTableName { get { return paraChanTableName; } }

        public string ParaFhsyTableName { get { return paraFhsyTableName; } }

        public string CdlTableName
        {
            get { return cdlTable; }
            set { cdlTable = value; }
        }

        public string CdlTableJoinKeys
        {
            get { return cdlTableJoinKeys; }
        }

        public uint CityId
        {
            get
            {
                return cityId;
            }
            set
            {
                cityId = value;
            }
        }
        public string VendorName
        {
            get
            {
                return vendorName;
            }
            set
            {
                vendorName = value;
            }
        }
        public int VendorId
        {
            get
            {
                return vendorId;
            }
            set
            {
                vendorId = value;
            }
        }
        public int VersionId
        {
            get
            {
                return versionId;
            }
            set
            {
                versionId = value;
            }
        }

        /// <summary>
        /// Joins the two ids with an underscore, so vendor 3 and version 12 give "3_12". The cache
        /// fill and every lookup must build keys this same way.
        /// </summary>
        public static string buildKey(int vendorId, int versionId)
        {
            return vendorId + "_" + versionId;
        }

        /// <summary>
        /// Compares the ids as strings and collects the LevelId of each matching row whose
        /// ParaTable is non-empty. It reloads the PlatVendorTable list on every call instead of
        /// using the cache.
        /// </summary>
        public static List<string> GetParaLevels(string vendorID, string versionID)
        {
            List<string> data = new List<string>();
            IList<RNOP.UIDS.CDMA.Model.BaseData.PlatVendorTable> dataList = RNOP.UIDS.CDMA.Model.BaseData.PlatVendorTable.GetPlatVendorTableList();
            foreach (RNOP.UIDS.CDMA.Model.BaseData.PlatVendorTable mode in dataList)
            {
                if (mode.VendorId.ToString() == vendorID && mode.VersionId.ToString() == versionID)
                {
                    if (!string.IsNullOrEmpty(mode.ParaTable))
                        data.Add(mode.LevelId);
                }
            }
            return data;
        }


        /// <summary>
        /// Builds the cache only once per process, so later changes to the PlatVendorTable list are
        /// not picked up. Several rows can share one key, one per level, and each row fills its own
        /// fields on the same instance.
        /// </summary>
        public static void checkAndInitDictionary()
        {
            if (vendorTableRelation != null)
                return;

            //小区参数转为Dictionary
            vendorTableRelation = new Dictionary<string, VendorTableInfo>();
            IList<RNOP.UIDS.CDMA.Model.BaseData.PlatVendorTable> ptvl = RNOP.UIDS.CDMA.Model.BaseData.PlatVendorTable.GetPlatVendorTableList();
            foreach (RNOP.UIDS.CDMA.Model.BaseData.PlatVendorTable ptv in ptvl)
            {

                short vendorId = (short)ptv.VendorId;
                short versionId = (short)ptv.VersionId;
                string levelId = ptv.LevelId;
                string paratable = ptv.ParaTable;
                string perTable = ptv.PerfTable;

                string key = VendorTableInfo.buildKey((int)vendorId, versionId);
                VendorTableInfo vti;
                if (!vendorTableRelation.ContainsKey(key))
                {
                    vti = new VendorTableInfo();
                    vendorTableRelation.Add(key, vti);
                }
                else
                {
                    vti = vendorTableRelation[key];
                }

                // Each level code fills only its own fields, and codes not listed here are
                // skipped. Both the L00607 and L00609 cases write perfAdjTable, so the last of
                // those rows processed decides its value.
                switch (levelId)
                {
                    case "L00601": //MSC
                        vti.paraMscTableName = paratable;
                        break;
                  
                    case "L00602": //BSC
                        vti.paraBscTableName = paratable;
                        break;

                    case "L00603": //BTS
                        vti.paraBtsTableName = paratable;
                        break;
                  
                    case "L00604": //PLAT_DEFAULT
                        vti.cellTableName = paratable;
                        vti.cdlTable = ptv.CdlTable;
                        vti.cdlTableJoinKeys = ptv.CdlTableRelation;
                        break;
                  
                    case "L00605": //TRX   
                        vti.trxTableName = paratable;
                        break;
                  
                    case "L00606": //SBS_FREQUENCY
                        vti.paraChanTableName = paratable;
                        break;
                  
                    case "L00607": //CELL_ADUCENCE
                        vti.adjTableName = paratable;
                        vti.perfAdjTable = perTable;
                        break;
                  
                    case "L00608": //CELL_EXT
                        vti.extCellTableName = paratable;
                        break;

                    //邻区特殊设备的临区性能表
                    case "L00609": 
                        vti.perfAdjTable = perTable;
                        break;
                     case "L00624": //FHSY
                        vti.paraFhsyTableName = paratable;
                        break;

                }
            }

        }

        /// <summary>
        /// Copies every field into a new instance so that each caller's city and vendor settings
        /// stay off the cached template. The string values are shared, but strings cannot be
        /// changed in place.
        /// </summary>
        public VendorTableInfo Clone()
        {
            VendorTableInfo vti = new VendorTableInfo();
            vti.cityId = cityId;
            vti.vendorName = vendorName;
            vti.cellTableName = cellTableName;
            vti.trxTableName = trxTableName;
            vti.adjTableName = adjTableName;
            vti.extCellTableName = extCellTableName;
            vti.perfAdjTable = perfAdjTable;
            vti.paraBtsTableName = paraBtsTableName;
            vti.paraBscTableName = paraBscTableName;
            vti.paraChanTableName = paraChanTableName;
            vti.paraMscTableName = paraMscTableName;
            vti.paraFhsyTableName = paraFhsyTableName;
            vti.cdlTable = cdlTable;
            vti.cdlTableJoinKeys = cdlTableJoinKeys;
            vti.vendorId = vendorId;
            vti.versionId = versionId;
            return vti;


        }



    }
}
