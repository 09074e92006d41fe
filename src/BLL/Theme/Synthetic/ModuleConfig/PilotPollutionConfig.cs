/*
 * Supplies the settings description for the pilot pollution module. The class is marked as an
 * IModuleConfig implementation named "PilotPollution" and passes the same name to AbstractConfig.
 * Its override of GetPropertyDescriptors builds a new list of ConfigProperty entries on every
 * call. Each entry pairs one of the Key_ constants with a Chinese display name, a hint text, a
 * value kind and a default. The thirteen entries come in a fixed order: the service type selector
 * first, then eight 1X and Top-N settings, then four EVDO settings. Most defaults are read from
 * the PilotPollutionParams, PilotPollutionParams1X and PilotPollutionParamsDO classes.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.BLL.Theme.PilotPollution;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Model.Enums;
namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.ModuleConfig
{
    [ServiceImplementationAttribute(typeof(IModuleConfig), Name = "PilotPollution")]
    public class PilotPollutionConfig : AbstractConfig, IModuleConfig
    {

        /// <summary>
        /// Keys for the service type, 1X and Top-N settings, each used once as the first
        /// ConfigProperty argument; the string values keep the spellings shown, such as Threhold
        /// and Acitve.
        /// </summary>
        public const string Key_StrengthDeltaThrehold = "StrengthDeltaThrehold";
        public const string Key_ActiveSetRatioWeight = "ActiveSetRatioWeight";
        public const string Key_IsPollutedThreshold = "IsPollutedThreshold";
        public const string Key_AcitveSetThrehold = "AcitveSetThrehold";
        public const string Key_PSMMSamplingPos = "PSMMSamplingPos";
        public const string Key_TAddDefaultValue = "TAddDefaultValue";
        public const string Key_TopNCount = "TopNCount";
        public const string Key_MinCdlCount = "MinCdlCount";
        public const string Key_ServiceType = "ServiceType";
        //EVDO 预置
        public const string Key_MinSINR = "MinSINR";
        /// <summary>
        /// Key_MinSINR above and these three keys name the EVDO strong-pilot settings, which are
        /// added at the end of the descriptor list.
        /// </summary>
        public const string Key_MinRxPower = "MinRxPower";
        public const string Key_MinStrongPilotCount = "MinStrongPilotCount";
        public const string Key_MaxStrongWeakSINRDiffer = "MaxStrongWeakSINRDiffer";
        //1x预置
        public float Default_StrengthDeltaThreshold = 5;
        public float Default_ActiveSetRatioWeight = 0.5f;
        public float Default_IsPollutedThreshold = 0.5f;
        public float Default_AcitveSetThrehold = 4;
        public PSMMSamplingPos Default_PSMMSamplingPos = PSMMSamplingPos.Last;
        public float Default_TAddDefaultValue = -13;
        //TOP-N预置
        public int Default_TopNCount = 20;
        public int Default_MinCdlCount = 10;

        /// <summary>
        /// Passes the module name to AbstractConfig; it matches the Name given in the class
        /// attribute.
        /// </summary>
        public PilotPollutionConfig()
            : base("PilotPollution")
        {
        }
        /// <summary>
        /// A new list is created on every call, so the caller owns the result, and the order of the
        /// Add calls sets the order of the descriptors.
        /// </summary>
        protected override IList<ConfigProperty> GetPropertyDescriptors()
        {
            IList<ConfigProperty> list = new List<ConfigProperty>();
            // Service type comes first as an Enum property whose allowed values are the
            // ServiceTypes names, with OneX as the default; its hint text reads 1X or EVDO.
            ConfigProperty cp = new ConfigProperty(
                Key_ServiceType,
                "业务类型",
                "1X或EVDO",
                ConfigPropertyTypes.Enum, false,
                Enum.GetNames(typeof(ServiceTypes)),
                ServiceTypes.OneX
                );
            list.Add(cp);
            //以下是1X的配置
            cp = new ConfigProperty(
                Key_StrengthDeltaThrehold,
                "导频污染强度偏差最大门限(dB)",
                "判断条件：<=",
                ConfigPropertyTypes.Float, false,
                PilotPollutionParams1X.StrengthDeltaThreshold
                );
            // The 1X thresholds take their defaults from PilotPollutionParams1X; the units (dB, %)
            // and the comparison hints (<=, =, >=) are display text only and are not enforced
            // here.
            list.Add(cp);
            cp = new ConfigProperty(
                Key_ActiveSetRatioWeight,
                "数量判断门限权重(%)",
                "判断条件：=",
                ConfigPropertyTypes.Percent, false,
                PilotPollutionParams1X.ActiveSetRatioWeight
                );
            list.Add(cp);
            cp = new ConfigProperty(
                Key_IsPollutedThreshold,
                "是否存在导频污染指数最小值门限(%)",
                "判断条件：>=",
                ConfigPropertyTypes.Percent, false,
                PilotPollutionParams1X.IsPollutedThreshold
                );
            list.Add(cp);
            cp = new ConfigProperty(
                Key_AcitveSetThrehold,
                "导频污染数量判断门限(个)",
                "判断条件：=",
                ConfigPropertyTypes.Float, false,
                PilotPollutionParams1X.ActiveSetCountThreshold
                );
            list.Add(cp);

            // PSMM sampling position is an Enum property offering the PSMMSamplingPos names, with
            // its default taken from PilotPollutionParams.
            cp = new ConfigProperty(
                Key_PSMMSamplingPos,
                "PSMM采样位置",
                "判断条件：=",
                ConfigPropertyTypes.Enum, false,
                Enum.GetNames(typeof(PSMMSamplingPos)),
                PilotPollutionParams.PSMMSamplingPos
                );
            list.Add(cp);
            cp = new ConfigProperty(
                Key_TAddDefaultValue,
                "T_ADD缺省值",
                "判断条件：=",
                ConfigPropertyTypes.Float, false,
                PilotPollutionParams1X.T_AddDefaultValue
                );
            list.Add(cp);
            // TopN count is the only descriptor whose default comes from an instance field,
            // Default_TopNCount, which starts at 20.
            cp = new ConfigProperty(
                Key_TopNCount,
                "污染最严重小区TopN数量",
                "该模块分析结果将会呈现污染最严重的部分小区，本参数决定了输出的TOP数量",
                ConfigPropertyTypes.Float, false,
                Default_TopNCount
                );
            list.Add(cp);
            // Minimum record count is an Integer property defaulting to
            // PilotPollutionParams.MinCdlCount; its hint says the count may refer to one sector or
            // one grid cell.
            cp = new ConfigProperty(
                Key_MinCdlCount,
                "参与污染指数统计的最小话单数",
                "该模块分析结果将会呈现污染最严重的部分小区，本参数决定了参与污染指数统计的最小话单数（指的可能是一个扇区或者一个栅格内的话单数）",
                ConfigPropertyTypes.Integer, false,
                PilotPollutionParams.MinCdlCount
                );
            list.Add(cp);

            //EVDO预置
            cp = new ConfigProperty(
                Key_MinSINR,
                "DO SINR阀值",
                "判定是否强导频时用到的SINR阀值",
                ConfigPropertyTypes.Float, false,
                PilotPollutionParamsDO.MinSINR
                );
            list.Add(cp);
            // The EVDO descriptors, starting with MinSINR above, take their defaults from
            // PilotPollutionParamsDO: SINR and Rx power thresholds, a strong-pilot count, and the
            // strongest-to-weakest SINR ratio.
            cp = new ConfigProperty(
                Key_MinRxPower,
                "DO Rx_power阀值",
                "判定是否强导频时用到的Rx_power阀值",
                ConfigPropertyTypes.Float, false,
                PilotPollutionParamsDO.MinRxPower
                );
            list.Add(cp);
            cp = new ConfigProperty(
                Key_MinStrongPilotCount,
                "DO 强导频数量",
                "强导频数量",
                ConfigPropertyTypes.Integer, false,
                PilotPollutionParamsDO.MinStrongPilotCount
                );
            list.Add(cp);
            cp = new ConfigProperty(
                Key_MaxStrongWeakSINRDiffer,
                "DO 最强导频与最弱导频 SINR 比值",
                "在强导频中，最强导频与最弱导频 SINR 比值",
                ConfigPropertyTypes.Float, false,
                PilotPollutionParamsDO.MaxStrongWeakSINRDiffer
                );
            list.Add(cp);
            return list;
        }
    }
}
