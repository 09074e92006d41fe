/*
 * Holds two tiers of thresholds, severe and very severe, each as a count limit and a rate. The
 * defaults are 5 and 0.05 for severe, and 10 and 0.1 for very severe. Every property is a plain
 * get/set with no checks.
 */
namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    public class CFCSeverityParas
    {
        /// <summary>
        /// 严重差小区，百分点个数上限
        /// </summary>
        int cfcSeverityCount = 5;
        /// <summary>
        /// 非常严重差小区，百分点个数上限
        /// </summary>
        int cfcVerySeverityCount = 10;

        /// <summary>
        /// 严重差小区，百分比阈值
        /// </summary>
        float cfcSeverityRate = 0.05f;

        /// <summary>
        /// 非常严重差小区，百分比阈值
        /// </summary>
        float cfcVerySeverityRate = 0.1f;

        /// <summary>
        /// Setters accept any value; nothing ties the very-severe limits to the severe ones.
        /// </summary>
        public int CfcSeverityCount
        {
            get { return cfcSeverityCount; }
            set { cfcSeverityCount = value; }
        }

        public int CfcVerySeverityCount
        {
            get { return cfcVerySeverityCount; }
            set { cfcVerySeverityCount = value; }
        }

        public float CfcSeverityRate
        {
            get { return cfcSeverityRate; }
            set { cfcSeverityRate = value; }
        }

        public float CfcVerySeverityRate
        {
            get { return cfcVerySeverityRate; }
            set { cfcVerySeverityRate = value; }
        }
    }
}
