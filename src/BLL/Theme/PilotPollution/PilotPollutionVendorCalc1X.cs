/*
 * Scores pilot pollution per data row for 1X sectors. LoadConfigInfo first resolves, per vendor
 * and sampling position, which columns hold active-set flags, pilot strengths and neighbour site
 * and sector ids. PrepareDataForCalc then builds the TAdd lookup from a temp table of sector OIDs.
 * IsPolluted compares a weighted sum of an active-set score and a strength-proximity score with a
 * threshold. GetPilotPollutionSet resolves neighbour sectors. Vendor ids 1, 2 and 4 have their own
 * rules; any other vendor counts no active pilots, gets strength 0 and an empty neighbour set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.BLL;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    /// <summary>
    /// 对1x中厂家的抽象，用于获取 未配邻区 判定公式 源数据 ta_Add 公式 
    /// </summary>
    public class PilotPollutionVendorCalc1X : PilotPollutionVendorCalc
    {

        /// <summary>
        /// Alias of the first configured T_ADD row, set by LoadTAddField and passed to TAdd.
        /// </summary>
        private String tAddParaId;
        /// <summary>
        /// Null until PrepareDataForCalc runs, so scoring must come after it.
        /// </summary>
        private TAdd tAdd;

        public String[] ActiveSetFields = null;
        public String[] PilotStrengthFields = null;

        /// <summary>
        /// For vendors 1 and 4 the site and sector arrays are read by the same index i, so the
        /// sector list must be at least as long as the site list.
        /// </summary>
        public String[] _related_SiteIdFields = null;
        public String[] _related_SectorIdFields = null;

        internal override void PrepareDataForCalc(string tmpTableName)
        {
            this.InitTADDValue(tmpTableName);
        }

        public virtual void InitTADDValue(String sectorOidsTmpTable)
        {
            // The threshold lookup is built for the analysis end date and city, with a default
            // value for sectors that have none.
            this.tAdd = new TAdd(sectorOidsTmpTable, tAddParaId, this.Time.EndDate, PilotPollutionParams1X.T_AddDefaultValue, this.CityId);
        }

        private float GetTADDValue(String sectorOid)
        {
            return this.tAdd.GetTAddValue(sectorOid);

        }

        protected override void LoadConfigInfo()
        {
            // LoadActiveSetFields must run before LoadStrengthFields, which falls back to
            // ActiveSetFields when no strength columns are configured.
            LoadTAddField();
            LoadActiveSetFields();
            LoadStrengthFields();
            LoadRelatedSiteIdFields();
            LoadRelatedSectorIdFields();
        }
        protected void LoadTAddField()
        {
            IList<CdlCfgAlysData> configData = CdlCfgAlysData.GetCdlCfgAlysDataList("PoiltPollution_T_ADD", VendorID, null, null, null, null);
            // Requires at least one configured row; only the first row is used.
            this.tAddParaId = configData[0].Alias;
        }

        protected void LoadRelatedSiteIdFields()
        {
            // A sampling position of 0 selects the "Init" key; any other value selects "Last". The
            // loaders below follow the same pattern.
            String fieldName = (int)PilotPollutionParams.PSMMSamplingPos == 0 ? "PoiltPollution_R_Site_Init" : "PoiltPollution_R_Site_Last";
            IList<CdlCfgAlysData> configData = CdlCfgAlysData.GetCdlCfgAlysDataList(fieldName, VendorID, null, null, null, null);
            this._related_SiteIdFields = new String[configData.Count];
            for (int i = 0; i < this._related_SiteIdFields.Length; i++)
            {
                this._related_SiteIdFields[i] = configData[i].Alias;
            }
        }
        protected void LoadRelatedSectorIdFields()
        {
            String fieldName = (int)PilotPollutionParams.PSMMSamplingPos == 0 ? "PoiltPollution_R_Sector_Init" : "PoiltPollution_R_Sector_Last";
            IList<CdlCfgAlysData> configData = CdlCfgAlysData.GetCdlCfgAlysDataList(fieldName, VendorID, null, null, null, null);
            this._related_SectorIdFields = new String[configData.Count];
            for (int i = 0; i < this._related_SectorIdFields.Length; i++)
            {
                this._related_SectorIdFields[i] = configData[i].Alias;
            }
        }
        protected void LoadActiveSetFields()
        {
            String fieldName = (int)PilotPollutionParams.PSMMSamplingPos == 0 ? "PoiltPollution_AS" : "PoiltPollution_AS_Last";
            IList<CdlCfgAlysData> configData = CdlCfgAlysData.GetCdlCfgAlysDataList(fieldName, VendorID, null, null, null, null);
            this.ActiveSetFields = new String[configData.Count];
            for (int i = 0; i < this.ActiveSetFields.Length; i++)
            {
                this.ActiveSetFields[i] = configData[i].Alias;
            }
        }
        protected void LoadStrengthFields()
        {
            String fieldName = (int)PilotPollutionParams.PSMMSamplingPos == 0 ? "PoiltPollution_Strength" : "PoiltPollution_Strength_Last";
            // Unlike the other loaders, this one also passes VersionID, so the strength columns
            // can depend on the version.
            IList<CdlCfgAlysData> configData = CdlCfgAlysData.GetCdlCfgAlysDataList(fieldName, VendorID, VersionID, null, null, null);
            this.PilotStrengthFields = new String[configData.Count];
            // When no strength rows exist, the active-set columns are reused as strength columns.
            if (configData == null || configData.Count == 0)
            {
                this.PilotStrengthFields = this.ActiveSetFields;
            }
            else
            {
                for (int i = 0; i < this.PilotStrengthFields.Length; i++)
                {
                    this.PilotStrengthFields[i] = configData[i].Alias;
                }
            }
        }

        /// <summary>
        /// Vendor 2 treats any nonzero value as active. Vendors 4 and 1 treat only exactly 1 as
        /// active. Every other vendor returns false.
        /// </summary>
        private bool IsActiveSet(float value)
        {
            if (this.VendorID == 2)
            {
                if (value != 0)
                {
                    return true;
                }
            }
            else if (this.VendorID == 4)
            {
                if (value == 1)
                {
                    return true;
                }
            }
            else if (this.VendorID == 1)
            {
                if (value == 1)//1表示在激活集里面
                {
                    return true;
                }
            }
            return false;
        }

        internal override bool IsPolluted(DataRow row, String sectorOidField)
        {
            // The result is ActiveSetRatioWeight times the active-set score plus
            // StrengthProximityWeight times the proximity score.
            float pilotPollutionValue = this.GetPilotPollutionValue(row, sectorOidField);
            return pilotPollutionValue >= PilotPollutionParams1X.IsPollutedThreshold;
        }

        private float GetPilotPollutionValue(DataRow row, String sectorOidField)
        {
            // The T_ADD threshold is looked up by the sector OID held in the given column.
            float ta_add = this.GetTADDValue(row[sectorOidField].ToString());
            float result = 0;
            result += this.GetPilotPollutionValueByActiveSet(row) * PilotPollutionParams1X.ActiveSetRatioWeight;
            result += this.GetPilotPollutionValueByStrengthProximity(ta_add, row) * PilotPollutionParams1X.StrengthProximityWeight;
            return result;
        }

        /// <summary>
        /// Vendors 2 and 4 negate and halve the raw value, so 24 becomes -12. Vendor 1 first
        /// subtracts it from 63, so 39 gives (63-39)*-0.5 = -12. Other vendors get 0.
        /// </summary>
        private float CorrectStrength(float sourceValue)
        {
            if (this.VendorID == 2)
            {
                return sourceValue * (-1f / 2);
            }
            else if (this.VendorID == 4)
            {
                return sourceValue * (-1f / 2);
            }
            else if (this.VendorID == 1)
            {
                return (63f - sourceValue) * (-1f / 2);
            }
            return 0;
        } 

        /// <summary>
        /// Blank and zero raw values are skipped. The rest are corrected and dropped if below
        /// t_add. With fewer than two pilots left the score is 0. Otherwise it is the share of
        /// pilots within StrengthDeltaThreshold of their mean. Example: -8, -10 and -12 have a mean
        /// of -10; with a threshold of 2 all three qualify and the score is 1.0.
        /// </summary>
        protected virtual float GetPilotPollutionValueByStrengthProximity(float t_add, DataRow row)
        {
            float pilotStrengthenValue = 0;
            int pilotNum = 0;
            float avgValue = 0f;
            IList<float> strengths = new List<float>();
            foreach (String field in this.PilotStrengthFields)
            {
                if (row[field].ToString() == "")
                    continue;
                pilotStrengthenValue = float.Parse(row[field].ToString());
                if (pilotStrengthenValue == 0)
                    continue;
                pilotStrengthenValue = CorrectStrength(pilotStrengthenValue);
                // t_add is compared after correction, so both values are on the same scale.
                if (pilotStrengthenValue < t_add)
                {
                    continue;
                }
                strengths.Add(pilotStrengthenValue);
                avgValue += pilotStrengthenValue;
                pilotNum++;
            }
            // No pilot at or above t_add also gives 0.
            if (pilotNum == 0)
                return 0;
            else if (pilotNum == 1)
                return 0;//扇区与其他扇区相隔太远
            avgValue = avgValue / pilotNum;
            int nearlyNum = 0;
            foreach (var item in strengths)
            {
                float value = (float)item;
                if (Math.Abs(value - avgValue) <= PilotPollutionParams1X.StrengthDeltaThreshold)
                {
                    ++nearlyNum;
                }
            }

            return (float)nearlyNum / pilotNum;
        }

        /// <summary>
        /// Counts the columns whose value IsActiveSet accepts. A count of exactly 1 scores 0.
        /// Otherwise the count is divided by ActiveSetCountThreshold and capped at 1; with a
        /// threshold of 4, a count of 6 gives 1, and a count of 0 gives 0.
        /// </summary>
        protected virtual float GetPilotPollutionValueByActiveSet(DataRow row)
        {
            int ACTIVESET_COUNT = 0;
            float actveSet = 0f;
            foreach (String field in this.ActiveSetFields)
            {
                if (row[field].ToString() == "")
                    continue;
                actveSet = float.Parse(row[field].ToString());
                if (IsActiveSet(actveSet))
                {
                    ACTIVESET_COUNT++;
                }
            }
            if (ACTIVESET_COUNT == 1)
            {
                return 0f;
            }
            else
            {
                float result = ACTIVESET_COUNT / PilotPollutionParams1X.ActiveSetCountThreshold;
                result = result > 1f ? 1f : result;
                return result;
            }
        }

        /**
         * 搜索出 当前扇区的小区内的 配置好的邻区。
         */
        internal override IList<CSector> GetPilotPollutionSet(DataRow row)
        {
            IList<CSector> result = new List<CSector>();
            // The BSC column follows the same init/last choice as the configured fields.
            String sectorBscIdField = (int)PilotPollutionParams.PSMMSamplingPos == 0 ? "init_bsc_oid" : "last_bsc_oid";

            String currentBscId = row[sectorBscIdField].ToString();
            // Vendor 2 finds the current sector first and stops with an empty set if it is
            // unknown. Each nonblank, nonzero neighbour id is then resolved near that sector's
            // coordinates within the same city and BSC.
            if (VendorID == 2)
            {
                String secotrOidField = (int)PilotPollutionParams.PSMMSamplingPos == 0 ? "init_sector_oid" : "last_sector_oid";
                String currentSectorOid = row[secotrOidField].ToString();
                CSector currentSector = CSector.GetById(currentSectorOid);
                if (currentSector == null)
                {
                    return result;
                }
                CBts btsInfo = CBts.GetById(currentSector.RelatedBts);
                for (int i = 0; i < this._related_SectorIdFields.Length; ++i)
                {
                    String nearSectorid = row[this._related_SectorIdFields[i]].ToString();
                    if (nearSectorid == "0" || nearSectorid == "")
                        continue;
                    CSector nearSector = SectorData.FindSector(currentSector.CityId, currentBscId, currentSector.Lon, currentSector.Lat, int.Parse(nearSectorid));
                    if (nearSector != null && !result.Contains(nearSector))
                        result.Add(nearSector);
                }
            }
            else if (VendorID == 1)
            {
                // Vendor 1 pairs site and sector columns by index. A pair is skipped when either
                // value does not parse as an int.
                for (int i = 0; i < this._related_SiteIdFields.Length; i++)
                {
                    int ncellID, sectorID;
                    if (!int.TryParse(row[this._related_SiteIdFields[i]].ToString(), out ncellID) || !int.TryParse(row[this._related_SectorIdFields[i]].ToString(), out sectorID))
                        continue;
                    CSector sector = CSector.GetByCellIdAndSectorId(currentBscId, ncellID, sectorID);
                    if (sector != null && !result.Contains(sector))
                        result.Add(sector);
                }
            }
            else if (VendorID == 4)
            {
                // Vendor 4 rescans every site and sector pair once for each active-set column
                // equal to 1. Contains keeps repeated matches out. Site id 0 is skipped, but the
                // sector id is parsed with int.Parse and throws on non-numeric text.
                float floatValue = 0f;
                foreach (String field in this.ActiveSetFields)
                {
                    if (row[field].ToString() == "")
                        continue;
                    floatValue = float.Parse(row[field].ToString());
                    if (IsActiveSet(floatValue))
                    {
                        for (int i = 0; i < this._related_SiteIdFields.Length; i++)
                        {
                            int ncellID  =0;
                            if (!int.TryParse(row[this._related_SiteIdFields[i]].ToString(), out ncellID))
                                continue;
                            if (ncellID == 0) continue;
                            int sectorID = int.Parse(row[this._related_SectorIdFields[i]].ToString());
                            CSector sector = CSector.GetByBtsIdAndSectorId(currentBscId, ncellID, sectorID);
                            if (sector != null && !result.Contains(sector))
                            {
                                result.Add(sector);
                            }
                        }
                    }
                }
            }
            // The result holds distinct sectors only and is empty for vendors not handled above.
            return result;
        }


        internal override void FillQueryFields(CdlQueryColumns queryCols)
        {
            // Requires LoadConfigInfo to have filled all four arrays first.
            queryCols.AddByCounterIds(this.ActiveSetFields);
            queryCols.AddByCounterIds(this.PilotStrengthFields);
            queryCols.AddByCounterIds(this._related_SectorIdFields);
            queryCols.AddByCounterIds(this._related_SiteIdFields);
        }
    }
}
