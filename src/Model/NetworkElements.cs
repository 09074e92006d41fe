/*
 * Supplies the CDMA specifics the network-element base class asks for. It gives fixed table names
 * per element level and maps element names and level codes to entity types, transfer objects and
 * short type names. It also provides the hooks that stamp table dates and reload element caches.
 * DataSynchronization resolves a name through GetTypeOfNe and hands the type to the cache manager
 * taken from the service locator. SetupTableInfoObjects copies stored data dates into whatever
 * table info the caller's callback returns.
 */
using System;
using System.Collections.Generic;

using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.Model;
using RNOP.UIDS.Share.Model.NetworkElements;
using RNOP.UIDS.CDMA.DAL.BaseData;
using SectorTrans = RNOP.UIDS.CDMA.DAL.BaseData.SectorTrans;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.DAL.Model;

namespace RNOP.UIDS.CDMA.Model
{
    [ServiceImplementation(typeof(INetworkElements))]
    internal class NetworkElements : NetworkElementsBase
    {

        #region implementation of abstract methods
        /// <summary>
        /// This property and the table-name properties below each return a constant, so changing
        /// one changes the table every caller of that property is given.
        /// </summary>
        public override string NetworkTypeName
        {
            get
            {
                return "CDMA";
            }
        }

        public override string OmcTableName
        {
            get
            {
                return "omc_c";
            }
        }

        public override string MscTableName
        {
            get
            {
                return "msc_c";
            }
        }

        public override string BscTableName
        {
            get
            {
                return "bsc_c";
            }
        }

        public override string BtsTableName
        {
            get
            {
                return "bts_c";
            }
        }

        public override string CellTableName
        {
            get
            {
                return "sector_c";
            }
        }

        public override string CarrierTableName
        {
            get
            {
                return "carr_c";
            }
        }

        public override string RepeaterTableName
        {
            get
            {
                return "repeater_c";
            }
        }

        public override string SiteRoomTableName
        {
            get
            {
                return "siteroom";
            }
        }

        public override string CellPerfTableName
        {
            get
            {
                return "perf_sector_c_3";
            }
        }

        // 更新网元数据时间
        public override void SetupTableInfoObjects(GetTableInfoByName callback)
        {
            // Each stored date goes to the table info the callback returns for its key; keys with
            // no table info are skipped.
            IDictionary<string, DateTime?> neDataDates = NetworkElementDataDate.GetAll();
            GetTableInfoByName getter = callback;
            foreach (var pair in neDataDates)
            {
                DateTime? timestamp = pair.Value;
                TableInfo ti = getter(pair.Key);
                if (ti != null)
                {
                    // A missing date falls back to midnight of the previous day; for example, a
                    // null entry read during the 10th stamps the 9th at 00:00.
                    DateTime dataTime = timestamp.HasValue
                        ? timestamp.Value
                        : DateTime.Today.AddDays(-1);
                    ti.LastDateTime = dataTime;
                    // The date becomes the latest time and is also appended to the list of known
                    // times.
                    ti.ListDateTime.Add(dataTime);
                }
            }
        }
        public override void DataSynchronization(string neName, bool isForce)
        {
            // An unrecognised name throws ArgumentException before the cache manager is fetched.
            Type neType = GetTypeOfNe(neName);
            if (neType == null)
                throw new ArgumentException("Unknown NE class.", "neName");

            // 加载网元数据
            INetworkElementCacheManager cache = ServiceLocator.GetInstance<INetworkElementCacheManager>();
            // isForce is passed straight through, and the cache manager loads current data as the
            // default set.
            cache.LoadCurrentDataAsDefault(neType, isForce);
        }

        public override void DataSynchronization(string neName, DateTime timeStamp)
        {
            Type neType = GetTypeOfNe(neName);

            // 加载网元数据
            INetworkElementCacheManager cache
                = ServiceLocator.GetInstance<INetworkElementCacheManager>();
            // Loads the data of the given timestamp as the default set for the element type.
            cache.LoadDataAsDefault(neType, timeStamp);
        }

        private Type GetTypeOfNe(string neName)
        {
            Type neType = null;
            // Matching is case-insensitive through ToUpper. "CELL" maps to the sector class, and
            // any unlisted name leaves the result null.
            switch (neName.ToUpper())
            {
                case "CARR":
                    neType = typeof(CCarr);
                    break;
                case "CELL":
                    neType = typeof(CSector);
                    break;
                case "BTS":
                    neType = typeof(CBts);
                    break;
                case "PCF":
                    neType = typeof(CPcf);
                    break;
                case "BSC":
                    neType = typeof(CBsc);
                    break;
                case "MGW":
                    neType = typeof(CMgw);
                    break;
                case "MSC":
                    neType = typeof(CMsc);
                    break;
                case "OMC":
                    neType = typeof(COmc);
                    break;
                case "SITEROOM":
                    neType = typeof(SiteRoom);
                    break;
                case "REPEATER":
                    neType = typeof(CRepeater);
                    break;
            }
            return neType;
        }

        public override IElementData GetElementData(string levelName)
        {
            IElementData val = null;
            // Accepts either a level code or a name, case-insensitively: L00601/MSC, L00602/BSC,
            // L00603/BTS, and L00604/CELL/SECTOR. Any other level, including OMC or carrier, gives
            // null.
            switch (levelName.ToUpper())
            {
                case "L00602":
                case "BSC":
                    val = new BscTrans();
                    break;
                case "L00601":
                case "MSC":
                    val = new MscTrans();
                    break;
                case "L00603":
                case "BTS":
                    val = new BtsTrans();
                    break;
                case "L00604":
                case "CELL":
                case "SECTOR":
                    val = new SectorTrans();
                    break;
            }
            return val;
        }

        public override String GetNeTypeName(Type type)
        {
            // Matches the lower-cased type name by substring, and the first hit wins, so check
            // order settles ties. CSector gives "cell" and CBts gives "bts", while a name
            // containing both "msc" and "bsc" would give "msc". Types matching nothing give null.
            string attrVal = type.Name.ToLower();

            if (attrVal.Contains("omc"))
                return "omc";

            if (attrVal.Contains("msc"))
                return "msc";

            if (attrVal.Contains("mgw"))
                return "mgw";

            if (attrVal.Contains("bsc"))
                return "bsc";

            if (attrVal.Contains("pcf"))
                return "pcf";

            if (attrVal.Contains("bts"))
                return "bts";

            if (attrVal.Contains("sector"))
                return "cell";

            if (attrVal.Contains("carr"))
                return "carr";

            if (attrVal.Contains("repeater"))
                return "repeater";

            if (attrVal.Contains("siteroom"))
                return "siteroom";

            return null;
        }

        #endregion
    }
}
