/*
 * Decides, one data row at a time, whether a record counts as weak coverage for this vendor
 * variant. IsHaveWeakOvered runs a fixed chain of checks. The pilot-increase count must be at
 * least 3, and the average and maximum forward power must each be at least 190. The forward frame
 * error rate must exceed a configured limit. The strongest pilot in both the last and the first
 * pilot-strength measurement must be below the weak-coverage threshold. The first failed check or
 * missing field returns false, so a row is weak only when every check passes.
 */
using RNOP.UIDS.CustomObjects;
using System.Data;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.CDMA.BLL.Theme.WeakOver;

namespace RNOP.UIDS.CDMA.BLL.Theme.WeakOver
{
    /// <summary>
    /// 按厂商的弱覆盖分析类
    /// </summary>
    public class WeakOverAnalysisTORTAVIA : WeakOverAnalysisOnVendor
    {
        public WeakOverAnalysisTORTAVIA(
            ObjFilter filter,
            AlysTime time,
            int vendorId, int versionID, WeakOverParms weakOverParms)
            : base(filter, time, vendorId, versionID, weakOverParms)
        {

        }

        /// <summary>
        /// Each field is read through GetFloatValue, and a null result means the field is missing,
        /// which fails that check.
        /// </summary>
        protected override bool IsHaveWeakOvered(DataRow row)
        {
            const string fieldTempl = "DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str{0}";
            string name = string.Empty;
            // name and nIndex are reused by both pilot-strength scans below and reset before each
            // one.
            int nIndex = 0;

            // 非导频源增加导频的条数大于等于3
            string fName = "DSPM.atCECReportData.dwIncreaseFPCCnt";
            // pilot is reused later as the scratch value inside both scans.
            float? pilot = GetFloatValue(row, fName);
            if (!pilot.HasValue || pilot.Value < 3)
            {
                return false;
            }

            //前向前有效导频功率总和均值 >= 190,
            fName = "DSPM.atCECReportData.ucFTCHAveragePower";
            float? forwardPilotAvgV = GetFloatValue(row, fName);
            if (!forwardPilotAvgV.HasValue || forwardPilotAvgV.Value < 190)
            {
                return false;
            }

            //前向前有效导频功率总和最大 >= 190
            fName = "DSPM.atCECReportData.ucFTCHMaxPower";
            float? forwardPilotMaxV = GetFloatValue(row, fName);
            if (!forwardPilotMaxV.HasValue || forwardPilotMaxV.Value < 190)
            {
                return false;
            }

            //前向帧错误率
            fName = "DSPM.tLast_PMRMRec.ucFCH_Errors_Detected";
            float? forwardFramErrorV = GetFloatValue(row, fName);
            if (!forwardFramErrorV.HasValue)
            {
                return false;
            }
            float forwardFramError = forwardFramErrorV.Value;

            fName = "DSPM.tLast_PMRMRec.wFCH_Pwr_Meas_Frames";
            float? forwardFramCountV = GetFloatValue(row, fName);
            if (!forwardFramCountV.HasValue)
            {
                return false;
            }
            float forwardFramCount = forwardFramCountV.Value;
            // A zero frame count returns false before the division, so no rate is ever computed
            // from an empty frame count.
            if (forwardFramCount == 0)
            {
                return false;
            }

            // For example, 12 errors over 400 frames gives 0.03, which passes only if it is
            // strictly above TORTAVIA_ForwardWrongFps; a rate equal to the limit returns false.
            float forwardFramErrorRate = forwardFramError / forwardFramCount;
            if (forwardFramErrorRate <= parms.TORTAVIA_ForwardWrongFps)
            {
                return false;
            }

            //最后一次导频强度测量中最强导频 < 弱覆盖阈值
            float? firstMax = null;
            name = fieldTempl;
            nIndex = 0;
            // Indexes 0 to 5 fill the template, which gives six fields. Missing values are skipped
            // and the largest value present is kept.
            while (nIndex <= 5)
            {
                fName = string.Format(name, nIndex);
                pilot = GetFloatValue(row, fName);
                if (pilot.HasValue)
                {
                    if (!firstMax.HasValue || pilot.Value > firstMax.Value)
                    {
                        firstMax = pilot;
                    }
                }
                nIndex++;
            }

            // The strongest pilot must be strictly below the threshold, and if none of the six
            // fields has a value the row is rejected.
            if (!firstMax.HasValue || firstMax.Value >= parms.TORTAVIA_WeakOverThreshold)
            {
                return false;
            }
            //第一次导频强度测量中最强导频 < 弱覆盖阈值
            float? secondMax = null;
            // This scan repeats the same six-field maximum on the first measurement record, so
            // weakness must hold at both the start and the end.
            name = "DSPM.tFirst_PSMMRec.aucAct_Str.aucAct_Str{0}";
            nIndex = 0;
            while (nIndex <= 5)
            {
                fName = string.Format(name, nIndex);
                pilot = GetFloatValue(row, fName);
                if (pilot.HasValue)
                {
                    if (!secondMax.HasValue || pilot.Value > secondMax.Value)
                    {
                        secondMax = pilot;
                    }
                }
                nIndex++;
            }

            if (!secondMax.HasValue || secondMax.Value >= parms.TORTAVIA_WeakOverThreshold)
            {
                return false;
            }

            return true;
        }
    }
}
