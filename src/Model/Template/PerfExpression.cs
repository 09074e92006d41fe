/*
 * Serializable wrapper around a public ExpressionStruct array, null until assigned.
 */
using System;
namespace RNOP.UIDS.CDMA.Model.Template
{
    [Serializable]
    public class PerfExpression
    {
        public ExpressionStruct[] expressionStruct;
        public PerfExpression()
        { }
    }

   
}
