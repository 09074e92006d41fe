/*
 * Supplies one vendor's per-record weak-coverage test on top of WeakOverAnalysisOnVendor, which
 * calls IsHaveWeakOvered for every call record. A record counts only if it passes three checks in
 * turn: the strength of the three LAST_RF_CONN fields, then forward FER together with the three
 * HIGA counts, then the reverse frame-error ratio. The first failed check returns false.
 */
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using System.Data;

namespace RNOP.UIDS.CDMA.BLL.Theme.WeakOver
{
    public class WeakOverAnalysisHW : WeakOverAnalysisOnVendor
    {
        public WeakOverAnalysisHW(ObjFilter filter,
            AlysTime time,
            int vendorId,int versionID,WeakOverParms weakOverParms):
            base(filter,time,vendorId,versionID,weakOverParms){}

        /// <summary>
        /// Upper bound of the strength loop, so fields 1 to 3 are read.
        /// </summary>
        public const float LAST_RF_HIGA_COUNT_THRESHOLD = 3;

        protected override bool IsHaveWeakOvered(DataRow row)
        {
            //华为的特殊算法
            //1: (60-LAST_RF_CONN{0}_STR)*(-0.5)<=弱覆盖判据
            string connFormat = "LAST_RF_CONN{0}_STR";
            for (int i = 1; i <= LAST_RF_HIGA_COUNT_THRESHOLD; i++)
            {
                // Field names go through the base class alias map, so a name not configured for
                // the vendor throws KeyNotFoundException.
                float? p = GetFloatValue(row, string.Format(connFormat, i));
                if (p != null)
                {
                    // Example: with HW_WeakOverThreshold at -12, p = 40 gives (60-40)*-0.5 = -10 >
                    // -12 and rejects; p = 30 gives -15 and passes.
                    if ((60 - p.Value) * -0.5 > parms.HW_WeakOverThreshold)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;//空就判定为不满足
                }
            }
            // 2: FWD_FER{0} 在0到100之间时不能小于误帧率门限*100, LAST_RF_HIGA{0}_COUNT >= 3
            //FWD_FER{0} 表示主服务FWD子载波上的FER值
            string ferFormat = "FWD_FER{0}";
            // Ten FER fields, indexes 0 to 9; values that are missing, negative, or 100 or more
            // are skipped. With HW_WrongFps at 0.03 the limit is 3, so an FER of 2 rejects.
            for (int i = 0; i < 10; i++)
            {
                float? p = GetFloatValue(row, string.Format(ferFormat, i));
                if (p != null && p < 100 && p >= 0)
                { 
                    if (p < parms.HW_WrongFps * 100)
                    {
                        return false;
                    }
                }
            }
            string higaFormat = "LAST_RF_HIGA{0}_COUNT";
            for (int i = 1; i <= 3; i++)
            {
                float? p = GetFloatValue(row, string.Format(higaFormat, i));
                // Each of the three counts must be present and at least 3.
                if (p == null || p < 3)
                {
                    return false;
                }
            }

            // 3: REV_ERRFRAME/REV_TOTFRAME >= 误帧率门限
            float? errFrame = GetFloatValue(row, "REV_ERRFRAME");
            // Without an error-frame count the record is accepted.
            if (errFrame == null)
            {
                return true;
            }
            else
            {
                float errf = errFrame.Value;
                float? totalFrame = GetFloatValue(row, "REV_TOTFRAME");
                // A missing or zero total also accepts, which avoids dividing by zero.
                if (totalFrame == null || totalFrame.Value == 0)
                {
                    return true;//承认所有的样本点符合条件
                }
                else
                {
                    float totf = totalFrame.Value;
                    // Example: 5 error frames out of 100 gives 0.05, accepted when HW_WrongFps is
                    // 0.03.
                    if (errf / totf >= parms.HW_WrongFps)
                    {
                        return true;
                    }
                    else
                    { 
                        return false;
                    }
                }
            }
        }
    }
}
