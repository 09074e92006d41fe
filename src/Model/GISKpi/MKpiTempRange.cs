/*
 * Plain data holder for one KPI template range: the template and range ids, the counter it applies
 * to by id and name, and float minimum and maximum bounds. Each property reads or writes its
 * backing field with no checks.
 */
namespace RNOP.UIDS.CDMA.Model.GISKpi
{
    public class MKpiTempRange
    {
        /// <summary>
        /// KPI模板ID 
        /// </summary>
        private int templateID;

        /// <summary>
        /// KPI模板ID 
        /// </summary>
        public int TemplateID
        {
            set { templateID = value; }
            get { return templateID; }
        }
        /// <summary>
        /// 范围ID
        /// </summary>
        private int rangeID;

        /// <summary>
        /// 范围ID
        /// </summary>
        public int RangeID
        {
            set { rangeID = value; }
            get { return rangeID; }
        }

        /// <summary>
        /// Counter identifier of the range; null until set.
        /// </summary>
        private string counterID;

        public string CounterID
        {
            get { return counterID; }
            set { counterID = value; }
        }

        /// <summary>
        /// Display name paired with CounterID; nothing here keeps the two in step.
        /// </summary>
        private string counterName;

        public string CounterName
        {
            get { return counterName; }
            set { counterName = value; }
        }

        /// <summary>
        /// 最小值 
        /// </summary>
        private float minValue;

        /// <summary>
        /// 最小值 
        /// </summary>
        public float MinValue
        {
            set { minValue = value; }
            get { return minValue; }
        }
        /// <summary>
        /// 最大值 
        /// </summary>
        private float maxValue;

        /// <summary>
        /// 最大值 
        /// </summary>
        public float MaxValue
        {
            set { maxValue = value; }
            get { return maxValue; }
        }
        
        
    }
}
