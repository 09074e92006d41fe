/*
 * Turns network element ids into display names and related data for the UI. DataTrans picks a
 * lookup by level code, using codes resolved through GlobalVariable.GetLevelCode or literal L006xx
 * codes, and infers a level code from an id by probing each element table. The IElementData
 * classes below each map one identifier to a name and hand back the raw identifier when they
 * cannot. Most lookup failures are swallowed and turned into an empty string, null or the input
 * value.
 */
using System;

using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.Model.Share.BaseData;

using RNOP.UIDS.CustomObjects;
using System.Data;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.CDMA.BLL.BaseData;

namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    /// <summary>
    /// 数据转换
    /// </summary>
    public class DataTrans
    {
        
        /// <summary>
        /// 获取 对象对应的 名字。需要对应界面配置文件与 这里的 逻辑
        /// </summary>
        /// <param name="levelID"></param>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static string GetName(string levelID, string oid)
        {
            // Branches are tested in order and the first matching level code wins; any exception,
            // such as one from a missing element, ends in the empty string at the end.
            try
            {
                if (levelID == GlobalVariable.GetLevelCode("MSCLEVEL"))
                {
                    return MscData.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode("BSCLEVEL"))
                {
                    return BscData.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode("BTSLEVEL"))
                {
                    return BtsData.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode("SECTORLEVEL"))
                {
                    return SectorData.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode("ADJSECTOR"))//2015-01-08 加载切换关系小区名称
                {
                    // Adjacent-sector codes use the same sector lookup as SECTORLEVEL.
                    return SectorData.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode("CARRLEVEL"))
                {
                    return CarrData.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode("ADJLEVEL"))//2015-01-08 加载切换关系小区名称
                {
                    // ADJLEVEL and EXTCARR both reuse the carrier name lookup.
                    return CarrData.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode("EXTCARR"))//邻区
                {
                    return CarrData.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode("WLANHPLEVEL"))//WLAN设备
                {
                    return CWlanHp.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode("WLANAPLEVEL"))//WLAN设备
                {
                    return CWlanAp.GetName(oid).ToString();
                }
                else if (levelID == GlobalVariable.GetLevelCode(""))
                {
                    // For the level whose key is empty, oid "0" stands for the whole province read
                    // from the province_id app setting; any other oid is treated as a city.
                    if (oid == "0")
                    {
                        string cityid = RNOP.UIDS.Model.Share.AppConfig.GetValue("province_id");//返回的是cityid
                        RNOP.UIDS.Model.Share.BaseData.Province _Province = RNOP.UIDS.Model.Share.BaseData.Province.GetById(int.Parse(cityid));
                        // If the province is not found, control falls through to the empty string.
                        if (_Province != null)
                        {
                            return _Province.Name;
                        }
                    }
                    else
                    {
                        return RNOP.UIDS.DAL.Share.BaseData.CityData.GetCity(oid).CityName;
                    }
                }
                else if (levelID == "L00690")
                {
                    // The remaining levels are matched on literal codes: L00690 is a city, L00691
                    // a district and L00692 a vendor, and the last two parse oid as an int.
                    return RNOP.UIDS.DAL.Share.BaseData.CityData.GetName(oid);
                }
                else if (levelID == "L00691")
                {
                    return RNOP.UIDS.Model.Share.BaseData.District.GetById(int.Parse(oid)).DistrictName;
                }
                else if (levelID == "L00692")
                {
                    return RNOP.UIDS.Model.Share.BaseData.Vendor.GetById(int.Parse(oid)).LcName;
                }
            }
            catch
            {
            }
            // Reached for an unknown level, a missing province or a swallowed exception.
            return "";
        }
        /// <summary>
        /// 根据数据层获取对应区域的指标面板数据
        /// </summary>
        /// <param name="levelID"></param>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static MDataTable GetNeInfo(string levelID, string oid)
        {
            try
            {
                // Names are matched case-insensitively and codes exactly; L00603 and L00604 are
                // the codes GetLevelCodeByOid returns for a BTS and a sector.
                if (levelID.ToUpper() == "BTS" || levelID == "L00603")
                {
                    return BtsData.FindBts(oid);
                }
                else if (levelID.ToUpper() == "SECTOR" || levelID == "L00604")
                {
                    return SectorData.FindSector(oid);
                }
            }
            catch
            {
            }
            // Any other level, or a failed lookup, gives null rather than an empty table.
            return null;
        }

        public static string GetDictVal(string type, object value)
        {
            try
            {
                // A value that does not convert to int, or a failed lookup, falls back to the
                // value's own text.
                return RNOP.UIDS.CDMA.Model.BaseData.PlatDict.GetDictVal(type, Convert.ToInt32(value));
            }
            catch
            {
                return value.ToString();
            }
        }

        public static string GetDictVal(int typeId, object value)
        {
            // 空值及 DBNull 返回空串
            if (value == null || value == DBNull.Value) return "";

            try
            {
                // Same fallback as the string overload, but null and DBNull have already been
                // turned into an empty string above.
                return RNOP.UIDS.CDMA.Model.BaseData.PlatDict.GetDictVal(typeId, Convert.ToInt32(value));
            }
            catch
            {
                return value.ToString();
            }
        }

        public static string GetLevelCodeByOid(string oid)
        {
            // Tables are probed in a fixed order (sector, BTS, BSC, MSC, carrier), so an id
            // present in several gets the first matching code; the district step parses oid as an
            // int without a guard, so a non-numeric id that reaches it throws FormatException.
            if (SectorData.Exists(oid))
            {
                return "L00604";
            }
            else if (BtsData.Exists(oid))
            {
                return "L00603";
            }
            else if (BscData.Exists(oid))
            {
                return "L00602";
            }
            else if (MscData.Exists(oid))
            {
                return "L00601";
            }
            else if (CarrData.Exists(oid))
            {
                return "L00605";
            }
            else if (District.GetById(int.Parse(oid)) != null)
            {
                return "L00691";//按区域查询
            }
            else
            {
                // An id found nowhere is treated as the province level.
                return "L00600";//省
            }
        }
    }

    /// <summary>
    /// BSC数据转换
    /// </summary>
    public class BscTrans : IElementData
    {
        /// <summary>
        /// Only a single identifier is looked up; with two or more, the first is returned as is,
        /// and with none, identifiers[0] throws IndexOutOfRangeException, as in every converter
        /// here except SectorTrans.
        /// </summary>
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length == 1)
                return BscData.GetName(identifiers[0].ToString()).ToString();
            else
                return identifiers[0];
        }
    }
    /// <summary>
    /// MSC数据转换
    /// </summary>
    public class MscTrans : IElementData
    {
        /// <summary>
        /// Same one-identifier rule as BscTrans, using the MSC name lookup.
        /// </summary>
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length == 1)
                return MscData.GetName(identifiers[0].ToString()).ToString();
            else
                return identifiers[0];
        }
    }
    /// <summary>
    /// 小区数据转换
    /// </summary>
    public class CarrTrans : IElementData
    {
        /// <summary>
        /// Same rule, using CarrData.GetName; CarrTransForNeSelect below uses the NE-select variant
        /// instead.
        /// </summary>
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length == 1)
            {
                return CarrData.GetName(identifiers[0].ToString()).ToString();
            }
            else
                return identifiers[0];
        }
    }
    /// <summary>
    /// WlanAp数据转换
    /// </summary>
    public class WlanApTrans : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length == 1)
            {
                return CWlanAp.GetName(identifiers[0].ToString()).ToString();
            }
            else
                return identifiers[0];
        }
    }
    /// <summary>
    /// WlanScene数据转换
    /// </summary>
    public class WlanSceneTrans : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length == 1)
            {
                try
                {
                    string tmp=identifiers[0].ToString();
                    int wlanSceneId = 0;
                    // A non-numeric identifier throws here and the catch returns the raw
                    // identifier; a numeric one is looked up in dictionary type 42.
                    wlanSceneId=int.Parse(tmp);
                    return RNOP.UIDS.CDMA.Model.BaseData.PlatDict.GetDictVal(42, wlanSceneId);
                }
                catch (Exception)
                {
                    return identifiers[0];
                }
            }
            else
                return identifiers[0];
        }
    }
    /// <summary>
    /// WlanHp数据转换
    /// </summary>
    public class WlanHpTrans : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length == 1)
            {
                // Same one-identifier rule, using CWlanHp.GetName.
                return CWlanHp.GetName(identifiers[0].ToString()).ToString();
            }
            else
                return identifiers[0];
        }
    }
    /// <summary>
    /// 小区数据转换
    /// </summary>
    public class CarrTransForNeSelect : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length == 1)
            {
                // Differs from CarrTrans only in calling CarrData.GetNameForNeSelect.
                return CarrData.GetNameForNeSelect(identifiers[0].ToString()).ToString();
            }
            else
                return identifiers[0];
        }
    }
    /// <summary>
    /// OMC数据转换
    /// </summary>
    public class OmcTrans : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            // Same one-identifier rule, using the OMC name lookup.
            if (identifiers.Length == 1)
                return OmcData.GetName(identifiers[0].ToString()).ToString();
            else
                return identifiers[0];
        }
    }
    /// <summary>
    /// 扇区数据转换
    /// </summary>
    public class SectorTrans : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            // The only converter here that handles a call with no identifiers, returning an empty
            // string.
            if (identifiers.Length == 0)
            {
                return string.Empty;
            }
            else if (identifiers.Length == 1)
            {
                return SectorData.GetName(identifiers[0].ToString());
            }
            else if (identifiers.Length == 2)
            {
                // With two identifiers, only the first is used for the sector lookup; three or
                // more return the first identifier unchanged.
                return SectorData.GetName(identifiers[0].ToString()); 
            }

            return identifiers[0];
        }
    }
    /// <summary>
    /// BTS数据转换
    /// 数据格式：0表示LAC CI等号码
    /// 1表示名称
    /// </summary>
    public class BtsTrans : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            // Same one-identifier rule, using the BTS name lookup.
            if (identifiers.Length == 1)
                return BtsData.GetName(identifiers[0].ToString()).ToString();
            else
                return identifiers[0];
        }
    }
    /// <summary>
    /// 站点类型数据转换
    /// 数据格式：1：宏蜂窝，2：微蜂窝
    /// </summary>
    public class SiteTypeTrans : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length == 1)
            {
                // For example, "2" gives the micro-cell label; any other code, or more than one
                // identifier, returns the first identifier unchanged.
                switch (identifiers[0].ToString())
                {
                    case "1": return "宏蜂窝";
                    case "2": return "微蜂窝";
                }
            }
            return identifiers[0];
        }
    }
    /// <summary>
    /// 频点分类数据转换
    /// 数据格式：1：900，2：1800，3：900\1800
    /// </summary>
    public class FreqTypeTrans : IElementData
    {
        public object GetName(params object[] identifiers)
        {
            if (identifiers.Length == 1)
            {
                switch (identifiers[0].ToString())
                {
                    case "1": return "900";
                    case "2": return "1800";
                    // For example, "3" gives both bands as 900\1800; unknown codes pass through
                    // unchanged.
                    case "3": return "900\\1800";
                }
            }
            return identifiers[0];
        }
    }
    /// <summary>
    /// 厂家数据转换
    /// </summary>
    public class VendorTrans : IElementData
    {
        public object GetName(params object[] paras)
        {
            if (paras.Length == 1)
            {
                // The vendor is found from the identifier through CityData.GetVendor; when it is
                // null, or more than one argument is passed, the first argument is returned.
                RNOP.UIDS.Model.Share.BaseData.Vendor v= CityData.GetVendor(paras[0].ToString());
                if (v != null)
                    return v.VendorName;
            }
            return paras[0];
        }
    }
   
}
