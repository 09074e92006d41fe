/*
 * Holds plain data only. SKpiTemplate carries a KPI evaluation template's id, name, counter, range
 * count, creating user and system flag, and KpiRange carries one range's id and float bounds.
 * Neither class validates or links its values.
 */
namespace RNOP.UIDS.CDMA.Model.GISKpi
{
    public class SKpiTemplate
    {
        private int templateID;//评估模板ID

        public int TemplateID
        {
            get { return templateID; }
            set { templateID = value; }
        }
        private string templateName;//评估模板名称

        public string TemplateName
        {
            get { return templateName; }
            set { templateName = value; }
        }
        private string counterID;//KPI counterID

        public string CounterID
        {
            get { return counterID; }
            set { counterID = value; }
        }
        private string counterName;//KPI名称

        public string CounterName
        {
            get { return counterName; }
            set { counterName = value; }
        }
        /// <summary>
        /// Stored as given. Nothing here checks it against the number of KpiRange objects.
        /// </summary>
        private int rangeNum;//KPI的区间数
        public int RangeNum
        {
            get { return rangeNum; }
            set { rangeNum = value; }
        }
        private string userID;//创建评估模板的用户ID

        public string UserID
        {
            get { return userID; }
            set { userID = value; }
        }
        /// <summary>
        /// Kept as an int rather than a bool, so any integer value is stored unchanged.
        /// </summary>
        private int isSystem;//是否是系统模板

        public int IsSystem
        {
            get { return isSystem; }
            set { isSystem = value; }
        }
    }

    public class KpiRange
    {
        private int rangeID;//区间对应的ID

        public int RangeID
        {
            get { return rangeID; }
            set { rangeID = value; }
        }
        /// <summary>
        /// Both bounds are single-precision and set separately; the class does not keep them in
        /// order.
        /// </summary>
        private float minValue;

        public float MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }
        private float maxValue;

        public float MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }
    }
}
