/*
 * Builds, for each city the current login user can see, a snapshot of the platform state: the
 * city's vendor and version, and the latest data times for each parameter, performance and
 * call-data table of that vendor/version. GetInfo is the only producer. It reads the user's
 * cities, resolves the first city-vendor binding of each city, matches it against every
 * PlatVendorTable row, and asks PlatCurrent for the last time stored in each matching table. The
 * static IsReset flag is shared by all instances. It is true only while GetInfo is running, so
 * other code can see that a refresh is in progress.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.DAL.Utils;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Model.Share;

namespace RNOP.UIDS.CDMA.BLL.Utils
{
    /// <summary>
    /// 平台当前状态信息
    /// </summary>
    public class PlatCurrentInfo
    {
        private int _cityId;
        private string _cityName;
        private int _vendorId;
        private int _versionId;
        private string _vendorName;
        private string _versionName;
        /// <summary>
        /// Keyed by "LevelId$ServiceType" of each matching PlatVendorTable row, with the value
        /// being the latest time found in that row's parameter table. PerfLastTime uses the same
        /// keys for the performance tables.
        /// </summary>
        private IDictionary<string, DateTime> _paraLastTime;
        private IDictionary<string, DateTime> _perfLastTime;
        private DateTime _cdlLastTime1x;
        private DateTime _cdlLastTimeDo;
        /// <summary>
        /// Static, so it is one flag for the whole process rather than per city snapshot. GetInfo
        /// raises it on entry and its finally block always lowers it.
        /// </summary>
        private static bool _isReset;

        /// <summary>
        /// Both dictionaries stay null and both call-data times stay DateTime.MinValue until
        /// GetInfo fills them, so a fresh instance carries no times at all.
        /// </summary>
        public PlatCurrentInfo()
        {
            CityId = 0;
            CityName = "";
            VendorId = 0;
            VersionId = 0;
            VersionName = "";
            VendorName = "";
            PerfLastTime = null;
            ParaLastTime = null;
            CdlLastTime1x = DateTime.MinValue;
            CdlLastTimeDo = DateTime.MinValue;
        }
        public int CityId
        {
            get { return _cityId; }
            set { _cityId = value; }
        }

        public int VendorId
        {
            get { return _vendorId; }
            set { _vendorId = value; }
        }

        public int VersionId
        {
            get { return _versionId; }
            set { _versionId = value; }
        }

        /// <summary>
        /// 平台当前厂家名称
        /// </summary>
        public string VendorName
        {
            get { return _vendorName; }
            set { _vendorName = value; }
        }

        /// <summary>
        /// 平台当前版本名称
        /// </summary>
        public string VersionName
        {
            get { return _versionName; }
            set { _versionName = value; }
        }

        public string CityName
        {
            get { return _cityName; }
            set { _cityName = value; }
        }

        public DateTime CdlLastTime1x
        {
            get { return _cdlLastTime1x; }
            set { _cdlLastTime1x = value; }
        }
        
        /// <summary>
        /// 参数表最晚时间数据集合
        /// </summary>
        public IDictionary<string, DateTime> ParaLastTime
        {
            get { return _paraLastTime; }
            set { _paraLastTime = value; }
        }

        /// <summary>
        /// 性能表最晚时间数据集合
        /// </summary>
        public IDictionary<string, DateTime> PerfLastTime
        {
            get { return _perfLastTime; }
            set { _perfLastTime = value; }
        }

        /// <summary>
        /// 标识是否正在重置
        /// </summary>
        public static bool IsReset {
            get { return _isReset; }
            set { _isReset = value; }
        }

        /// <summary>
        /// 呼叫集数据表最近时间
        /// </summary>
        public DateTime CdlLastTimeDo
        {
            get { return _cdlLastTimeDo; }
            set { _cdlLastTimeDo = value; }
        }

        /// <summary>
        /// 取得当前平台版本状态信息
        /// </summary>
        public static IList<PlatCurrentInfo> GetInfo()
        {
            try
            {
                // The flag is raised before any data access, so readers see a refresh in progress
                // even if the first query then fails.
                _isReset = true;
                // Only the logged-in user's cities are scanned. A city the user cannot see gets no
                // entry in the result.
                IList<City> cityList = RunTime.CurrentLoginUser.Cities;
                PlatCurrentInfo info;
                IList<PlatCurrentInfo> rst = new List<PlatCurrentInfo>();
                // The vendor/table mapping is loaded once and reused for every city in the loop.
                IList<PlatVendorTable> platVendorTableList = PlatVendorTable.GetAll();
                foreach (City city in cityList)
                {
                    info = new PlatCurrentInfo();
                    info.CityId = city.CityId;
                    info.CityName = city.CityName;

                    // Cities with no vendor binding are dropped from the result, even though an
                    // info object was already created for them. The binding list is fetched again
                    // on the following lines rather than cached.
                    if (CityVendor.GetCityVendorList(city.CityId) == null
                        || CityVendor.GetCityVendorList(city.CityId).Count <= 0
                        )
                    {
                        continue;
                    }
                    // Only the first binding is used when a city has several, so its vendor and
                    // version decide which tables are read.
                    CityVendor vendor = CityVendor.GetCityVendorList(city.CityId)[0];
                    info.VendorId = vendor.VendorId;
                    info.VendorName = Vendor.GetById(vendor.VendorId).LcName;

                    info.VersionId = vendor.VersionId;
                    info.VersionName = RNOP.UIDS.Model.Share.BaseData.Version.GetOne(vendor.VendorId, vendor.VersionId).VersionName;

                    // Fresh dictionaries are made per city, so the times of one city never leak
                    // into another.
                    info.ParaLastTime = new Dictionary<string, DateTime>();
                    info.PerfLastTime = new Dictionary<string, DateTime>();
                    foreach (PlatVendorTable table in platVendorTableList)
                    {
                        if (table.VendorId == vendor.VendorId && table.VersionId == vendor.VersionId)
                        {
                            // The key joins LevelId and ServiceType with "$". For example, level 2
                            // and service type 1 give "2$1". If two matching table rows share that
                            // pair, Add throws and the whole call ends in the catch block,
                            // returning null.
                            info.ParaLastTime.Add(
                                table.LevelId + "$" + table.ServiceType,
                                PlatCurrent.GetParaLastTime(city.CityId, table.ParaTable)
                                );
                            info.PerfLastTime.Add(
                                table.LevelId + "$" + table.ServiceType,
                                PlatCurrent.GetPerfLastTime(city.CityId, table.PerfTable)
                                );
                        }
                    }
                    // GetCdlTableName may return a comma-separated list. Empty entries are removed
                    // and only the first name is read. The argument 0 feeds CdlLastTime1x and the
                    // argument 1 feeds CdlLastTimeDo.
                    info.CdlLastTime1x = PlatCurrent.GetCdlLastTime(city.CityId, PlatVendorTable.GetCdlTableName(info.VendorId, info.VersionId, 0).Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries)[0]);
                    info.CdlLastTimeDo = PlatCurrent.GetCdlLastTime(city.CityId, PlatVendorTable.GetCdlTableName(info.VendorId, info.VersionId, 1).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)[0]);
                    rst.Add(info);
                }
                _isReset = false;
                return rst;
            }
            catch (Exception ex)
            {
                // Any failure for any city discards the whole list. The caller gets null, not a
                // partial result, and only the message is logged.
                LogHandle.Error(ex.Message);
                return null;
            }
            finally
            {
                // Runs on both the success path and the failure path, so the flag can never stay
                // raised after GetInfo returns.
                _isReset = false;
            }
        }
    }
}
