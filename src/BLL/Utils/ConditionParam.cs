/*
 * Pairs an alarm filter value with an AlarmParamCondition. The condition is Contains unless the
 * two-argument constructor or the setter changes it, and the value starts as default(T).
 */
namespace RNOP.UIDS.CDMA.BLL.Utils
{
    [System.Serializable]
    public class ConditionParam<T>
    {
        public ConditionParam()
        {
        }

        public ConditionParam(AlarmParamCondition condition, T value)
        {
            m_condition = condition;
            m_value = value;
        }
        public ConditionParam(T value)
        {
            m_value = value;

        }

        public AlarmParamCondition Condition
        {
            get { return m_condition; }
            set { m_condition = value; }
        }

        private AlarmParamCondition m_condition = AlarmParamCondition.Contains;
        private T m_value = default(T);
        public T Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
