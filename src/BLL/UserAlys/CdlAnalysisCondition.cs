/*
 * Immutable condition on a CDL analysis counter: a counter, a comparison operator and one or two
 * operands, set in the constructors and exposed through read-only properties.
 */
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    public class CdlAnalysisCondition
    {
        private readonly CdlAnalysisQueryCounter item;
        private readonly ConditionOp op;
        private readonly object value, value2;

        public CdlAnalysisCondition(CdlAnalysisQueryCounter item, ConditionOp op, object value)
        {
            this.item = item;
            this.value = value;
            this.op = op;
        }

        public CdlAnalysisCondition(CdlAnalysisQueryCounter item, ConditionOp op, object value1, object value2)
            : this(item, op, value1)
        {
            // This constructor chains to the one-operand constructor first; when the
            // three-argument form is used, Value2 stays null.
            this.value2 = value2;
        }

        public CdlAnalysisQueryCounter QueryItem
        {
            get { return item; }
        }
        public ConditionOp Op
        {
            get { return op; }
        }

        public object Value
        {
            get { return value; }
        }

        public object Value2
        {
            get { return value2; }
        }
    }
}
