/*
 * Decides for each CDL record whether DO pilot pollution occurred and which sectors caused it,
 * with one code path per vendor id. LoadConfigInfo fills the vendor's counter alias arrays from
 * configuration, and FillQueryFields adds those aliases to the query. PrepareDataForCalc fixes the
 * BSC and sector column names, IsPolluted counts the strong pilots in a row, and
 * GetPilotPollutionSet maps that row's pilots to sectors. The arrays and column names stay null
 * until the setup methods have run, so those must come before the per-row calls; any vendor id
 * outside the three handled throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.Share.Model.BaseData;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    class PilotPollutionVendorCalcDO:PilotPollutionVendorCalc
    {
        //导频的强度字段、相位字段
        string[] tortaviaStrengthFields;
        /// <summary>
        /// Per-vendor alias arrays, filled by LoadConfigInfo; one call assigns only the set for the
        /// current VendorID.
        /// </summary>
        string[] tortaviaPhaseFields;

        //导频字段，导频集字段，扇区ID字段，导频强度字段
        string[] hwCellIdFields;
        /// <summary>
        /// The HW arrays are read by index in parallel, so entry i of each describes the same
        /// pilot.
        /// </summary>
        string[] hwSectorIdFields;
        string[] hwStrengthFields;
        string[] hwPilotSetFields;

        //导频字段，
        string[] atlCellSiteNumberFields;
        string[] atlSectorNumberFields;
        string[] atlStrengthFields;

        /// <summary>
        /// Column names set by PrepareDataForCalc and read from each row by GetPilotPollutionSet.
        /// </summary>
        string bscOidField;
        string sectorOidField;

        protected override void LoadConfigInfo()
        {
            switch (VendorID)
            { 
                case VendorDictionary.TORTAVIA:
                    // The strength key is the same for every vendor, but the configuration lookup
                    // is filtered by VendorID, so each vendor gets its own alias list.
                    tortaviaStrengthFields = this.LoadConfigInfo("PoiltPollution_DO_Strength");
                    tortaviaPhaseFields = this.LoadConfigInfo("PoiltPollution_DO_tortaviaPhase");
                    break;
                case VendorDictionary.HUAWEI:
                    hwStrengthFields = this.LoadConfigInfo("PoiltPollution_DO_Strength");
                    hwCellIdFields = this.LoadConfigInfo("PoiltPollution_DO_hwCellId");
                    hwPilotSetFields = this.LoadConfigInfo("PoiltPollution_DO_hwPilotSet");
                    hwSectorIdFields = this.LoadConfigInfo("PoiltPollution_DO_hwSectorId");
                    break;
                case VendorDictionary.ALU:
                    atlStrengthFields = this.LoadConfigInfo("PoiltPollution_DO_Strength");
                    atlCellSiteNumberFields = this.LoadConfigInfo("PoiltPollution_DO_atlCellSiteNumber");
                    atlSectorNumberFields = this.LoadConfigInfo("PoiltPollution_DO_atlSectorNumber");
                    break;
                default:
                    throw new Exception(string.Format("当前厂商ID={0}不被识别",this.VendorID)) ;
            }
        }

        /// <summary>
        /// 根据模块名取得配置值数组
        /// </summary>
        /// <param name="moduleName"></param>
        /// <returns></returns>
        string[] LoadConfigInfo(string moduleName)
        {
            //最邻近扇区集导频污染，直接取第1个导频信号。第1个导频为扇区导频
            //主服务小区导频污染，取最后一次上报的导频信号。倒数第1个导频为扇区导频
            string keyName = (int)PilotPollutionParams.PSMMSamplingPos == 0 ?
                            moduleName + "_Init" :
                            moduleName + "_Last";

            // The key takes the suffix _Init when PSMMSamplingPos has value 0 and _Last otherwise,
            // e.g. PoiltPollution_DO_Strength_Init. Aliases keep the order the list returns them
            // in, and an empty list gives an empty array, so that vendor then checks no counters.
            IList<CdlCfgAlysData> list = CdlCfgAlysData.GetCdlCfgAlysDataList(keyName,this.VendorID);
            string[] retVal = new string[list.Count];
            for (int i = 0; i < retVal.Length; i++)
            {
                retVal[i] = list[i].Alias;
            }

            return retVal;
        }

        /// <summary>
        /// 根据当前的VendorID属性设置一次性初始化一些字段的内部缓存。例如BSC_OID字段和Sector_OID字段。
        /// </summary>
        /// <param name="tmpTableName"></param>
        internal override void PrepareDataForCalc(string tmpTableName)
        {
            // Fixed names regardless of VendorID and of the table name, so every vendor takes its
            // BSC and sector from the init columns.
            bscOidField = "init_bsc_oid";
            sectorOidField = "init_sector_oid";
        }

        /// <summary>
        /// Dispatches to the vendor-specific test. Each test skips strengths that do not parse or
        /// fall outside the range, then passes the strong-pilot count and the spread to the shared
        /// IsPolluted.
        /// </summary>
        internal override bool IsPolluted(System.Data.DataRow row, string sectorOidField)
        {
            bool b = false;
            switch (VendorID)
            {
                case VendorDictionary.HUAWEI:
                    b = IsPolluted_HW(row);
                    break;
                case VendorDictionary.TORTAVIA:
                    b = IsPolluted_TORTAVIA(row);
                    break;
                case VendorDictionary.ALU:
                    b = IsPolluted_ATL(row);
                    break;
                default:
                    throw new Exception(string.Format("当前厂商ID={0}不被识别", this.VendorID));
            }
            return b;
        }

        bool IsPolluted_TORTAVIA(DataRow row)
        {
            int pilotCount = 0;
            float maxStrength = float.MinValue, minStrength = float.MaxValue;
            float pilotStrength, diff;
            bool isStrong;

            foreach (string tortaviaStrengthField in tortaviaStrengthFields)
            {
                pilotStrength = 0;
                // Text that does not parse is skipped rather than counted.
                if (!float.TryParse(row[tortaviaStrengthField].ToString(), out pilotStrength)) continue;

                //SINR取值范围[0,63]。如果强度值异常，读下一条数据。
                if (pilotStrength < 0 || pilotStrength > 63) continue;

                //NOTE: SINR=-强度值/2，取值范围[-31.5,0]
                pilotStrength = pilotStrength * -0.5f;

                // Example: a raw value of 10 becomes -5 after scaling and counts as strong only if
                // it is above PilotPollutionParamsDO.MinSINR.
                isStrong = IsStrongPilot(pilotStrength);
                if (isStrong)
                {
                    pilotCount++;
                    if (pilotStrength < minStrength ) minStrength = pilotStrength;
                    if (pilotStrength > maxStrength) maxStrength = pilotStrength;
                }
            }
            
            // With no strong pilot, the spread is float.MinValue minus float.MaxValue, which
            // overflows to negative infinity, and the count of 0 is left to the count test. With
            // one strong pilot the spread is 0.
            diff = maxStrength - minStrength;

            return IsPolluted(pilotCount, diff);
        }

        bool IsPolluted_HW(DataRow row)
        {
            int pilotCount = 0;
            float maxStrength = float.MinValue, minStrength = float.MaxValue;
            float pilotStrength, diff;
            bool isStrong;

            // The pilot-set and strength arrays are walked by the same index, so their lengths
            // must match before the loop starts.
            if (hwStrengthFields.Length != hwPilotSetFields.Length)
            {
                throw new Exception("华为DO的导频集配置个数和导频强度配置个数不相等，不能进行正常的导频污染运算");
            }

            int i = -1;
            foreach (string hwStrengthField in hwStrengthFields)
            {
                i++;
                // Only pilots whose pilot-set value is "1" after trimming are considered.
                if (row[hwPilotSetFields[i]].ToString().Trim() != "1") continue;
                if (!float.TryParse(row[hwStrengthField].ToString(), out pilotStrength)) continue;

                //强度值异常，读下一条数据
                if (pilotStrength < 0 || pilotStrength > 63) continue;

                //SINR计算公式
                pilotStrength = (63 - pilotStrength) * -0.5f;

                // Here the raw value is inverted before scaling: raw 63 maps to 0 and raw 53 to
                // -5. The other two paths instead map raw 10 to -5.
                isStrong = IsStrongPilot(pilotStrength);
                if (isStrong)
                {
                    pilotCount++;
                    if (pilotStrength < minStrength) minStrength = pilotStrength;
                    if (pilotStrength > maxStrength) maxStrength = pilotStrength;
                }
            }
            diff = maxStrength - minStrength;

            return IsPolluted(pilotCount, diff);
        }

        bool IsPolluted_ATL(DataRow row)
        {
            int pilotCount = 0;
            float maxStrength = float.MinValue, minStrength = float.MaxValue;
            float pilotStrength, diff;
            bool isStrong;

            // Same range and scaling as the TORTAVIA path, with no pilot-set filter.
            foreach (string atlStrengthField in atlStrengthFields)
            {
                if (!float.TryParse(row[atlStrengthField].ToString(), out pilotStrength)) continue;

                //SINR取值范围[0,63]。如果强度值异常，读下一条数据。
                if (pilotStrength < 0 || pilotStrength > 63) continue;

                //NOTE: SINR=-强度值/2，取值范围[-31.5,0]
                pilotStrength = pilotStrength * -0.5f;

                isStrong = IsStrongPilot(pilotStrength);
                if (isStrong)
                {
                    pilotCount++;
                    if (pilotStrength < minStrength) minStrength = pilotStrength;
                    if (pilotStrength > maxStrength) maxStrength = pilotStrength;
                }
            }

            diff = maxStrength - minStrength;

            return IsPolluted(pilotCount, diff);
        }

        /// <summary>
        /// 根据强导频数量和最强最弱导频信噪比的差值判断是否导频污染
        /// </summary>
        /// <param name="strongPilotCount"></param>
        /// <param name="weakestStrongestDiffer"></param>
        /// <returns></returns>
        bool IsPolluted(int strongPilotCount, float weakestStrongestDiffer)
        {
            // The count must reach the minimum, and the spread must be strictly below the maximum.
            // Example: strong pilots at -4, -6 and -7 give a count of 3 and a spread of 3. That
            // row is polluted when the minimum count is at most 3 and the maximum spread is above
            // 3.
            return (strongPilotCount >= PilotPollutionParamsDO.MinStrongPilotCount)
                && (weakestStrongestDiffer < PilotPollutionParamsDO.MaxStrongWeakSINRDiffer);
        }

        /// <summary>
        /// 判断对应的导频是否为强导频，依据导频的SINR值
        /// </summary>
        /// <param name="pilotStrength"></param>
        /// <returns></returns>
        bool IsStrongPilot(float pilotStrength)
        {
            // The comparison is strict, so a pilot exactly at MinSINR is not strong.
            return pilotStrength > PilotPollutionParamsDO.MinSINR;
        }

        /// <summary>
        /// 能够引起导频污染的扇区列表
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        internal override IList<CSector> GetPilotPollutionSet(DataRow row)
        {
            List<CSector> sectors = new List<CSector>(3);
            // bscOidField is only set once PrepareDataForCalc has run, so that call must come
            // first.
            string bscOid = row[bscOidField].ToString();

            switch (this.VendorID)
            {
                case VendorDictionary.HUAWEI:
                    GetPilotPollutionSet_HW(bscOid, sectors, row);
                    break;
                case VendorDictionary.TORTAVIA:
                    GetPilotPollutionSet_TORTAVIA(bscOid, sectors, row);
                    break;
                case VendorDictionary.ALU:
                    GetPilotPollutionSet_ATL(bscOid, sectors, row);
                    break;
                default:
                    throw new Exception(string.Format("当前厂商ID={0}不被识别", this.VendorID));
            }

            return sectors;
        }

        //向后或向前偏移get PSMM中的导频信号，进行查找
        void GetPilotPollutionSet_TORTAVIA(string bscOid, List<CSector> sectors, DataRow row)
        {
            string sectorOid = row[sectorOidField].ToString();
            NeiOptimizeBase neiOptimize = NeiOptimizeBase.CreateInstance(this.VendorID);
            // If there is no PN increment for the sector at the analysis end date, no sector can
            // be resolved and the list stays empty.
            int? pnInc = neiOptimize.Query_PN_INC_BySectorOid(sectorOid, Time.EndDate);
            if (pnInc == null) return;

            CSector mainServingSector = CSector.GetById(sectorOid);
            if (mainServingSector == null) return;

            int seqIndex;
            float phase_float;
            CSector relatedSct;

            foreach (string tortaviaPhaseField in tortaviaPhaseFields)
            {
                phase_float = 0;
                if (!float.TryParse(row[tortaviaPhaseField].ToString(), out phase_float)) continue;

                // Phase divided by 64 gives the PN index. Adding half the increment and then
                // removing the remainder rounds it to the nearest multiple of pnInc. Example:
                // phase 1150 with pnInc 3 gives 17.97 + 1.5 = 19.47, truncated to 19, and 19 minus
                // 19 % 3 = 1 gives 18.
                float index = phase_float / 64;

                seqIndex = (int)(index + pnInc * 0.5f);
                seqIndex -= seqIndex % pnInc.Value;  //对导频进行取模操作
                // Results below 1 are skipped, including a rounded 0.
                if (seqIndex < 1) continue;

                // The sector is looked up by PN using the serving sector's city and coordinates
                // together with the BSC.
                relatedSct = SectorData.FindSector(mainServingSector.CityId, bscOid,
                   mainServingSector.Lon, mainServingSector.Lat, seqIndex);

                if (relatedSct != null && !sectors.Contains(relatedSct)) sectors.Add(relatedSct);
            }
        }

        //导频集为1的导频对应的扇区
        void GetPilotPollutionSet_HW(string bscOid, List<CSector> sectors, DataRow row)
        {
            //各扇区依次获取
            for (int i = 0; i < hwCellIdFields.Length; i++)
            {
                // The loop runs over hwCellIdFields, and the pilot-set and sector-id arrays are
                // read at the same index, so they need at least as many entries.
                if (row[hwPilotSetFields[i]].ToString().Trim() != "1") continue;
                int sectorId = 0;
                if (!int.TryParse(row[hwSectorIdFields[i]].ToString(), out sectorId)) continue;
                int cellId = 0;
                if (!int.TryParse(row[hwCellIdFields[i]].ToString(), out cellId)) continue;

                // Entries whose ids do not parse are skipped, and Contains keeps each sector only
                // once under CSector's equality.
                CSector relatedSct = CSector.GetByCellIdAndSectorId(bscOid, cellId, sectorId);
                if (relatedSct != null && !sectors.Contains(relatedSct))
                {
                    sectors.Add(relatedSct);
                }
            }
        }

        //根据基站号和扇区号获取扇区
        void GetPilotPollutionSet_ATL(string bscOid, List<CSector> sectors, DataRow row)
        {
            //注意，这里并没有使用  hwPilotSetFields字段
            for (int i = 0; i < atlSectorNumberFields.Length; i++)
            {
                int CellSiteNumber = 0;
                // The loop length comes from atlSectorNumberFields, and atlCellSiteNumberFields is
                // read at the same index.
                if (!int.TryParse(row[atlCellSiteNumberFields[i]].ToString(), out CellSiteNumber)) continue;
                int SectorNumber = 0;
                if (!int.TryParse(row[atlSectorNumberFields[i]].ToString(), out SectorNumber)) continue;

                CSector relatedSct = CSector.GetByBtsIdAndSectorId(bscOid, CellSiteNumber, SectorNumber);
                if (relatedSct != null && !sectors.Contains(relatedSct))
                {
                    sectors.Add(relatedSct);
                }
            }
        }

        internal override void FillQueryFields(CDL.CdlQueryColumns queryCols)
        {
            // Any failure, including the unknown-vendor exception below, is logged with its
            // details and replaced by a generic exception, so callers see only the fixed message.
            try
            {
                //根据不同厂商选择不同的字段来运算SINR
                switch (this.VendorID)
                {
                    case VendorDictionary.HUAWEI:
                        queryCols.AddByCounterIds(hwCellIdFields);
                        queryCols.AddByCounterIds(hwPilotSetFields);
                        queryCols.AddByCounterIds(hwSectorIdFields);
                        queryCols.AddByCounterIds(hwStrengthFields);
                        break;
                    case VendorDictionary.TORTAVIA:
                        // This path needs the phase fields to resolve sectors and the strength
                        // fields for the SINR test, but no id or pilot-set fields.
                        queryCols.AddByCounterIds(tortaviaPhaseFields);
                        queryCols.AddByCounterIds(tortaviaStrengthFields);
                        break;
                    case VendorDictionary.ALU:
                        queryCols.AddByCounterIds(atlCellSiteNumberFields);
                        queryCols.AddByCounterIds(atlStrengthFields);
                        queryCols.AddByCounterIds(atlSectorNumberFields);
                        break;
                    default:
                        throw new Exception(string.Format("当前厂商ID={0}不被识别", this.VendorID));
                }
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                throw new Exception("导频污染DO分析加载查询字段时出错！");
            }
        }
    }
}
