/*
 * Builds the counter-id-to-name lookup tables for a code-name translator by filling an English and
 * a localized dictionary from all performance counter definitions when the translator is
 * constructed. It is registered as a singleton ICodeNameTranslator under the name "MC".
 */
using System;
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.BLL.Share;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// 性能计数器代号到名字的转换。
    /// </summary>
    [ServiceImplementation(new Type[] { typeof(ICodeNameTranslator) }, Name = "MC", ResolveLifetime = Lifetime.Singleton)]
    class PerfCodeNameTranslator : CodeNameTranslator, ICodeNameTranslator
    {
        public PerfCodeNameTranslator()
        {
            CheckAndInitPerfDict();
        }

        /// <summary>
        /// 检查是否已从PerfCounter中初始化了转换词典，若尚没初始化，则进行初始化。
        /// </summary>
        private void CheckAndInitPerfDict()
        {
            // The localized dictionary serves as the "already loaded" flag, because both
            // dictionaries are assigned before any counters are read.
            if (_lcNameDict != null)
            {
                return;
            }

            _enNameDict = new Dictionary<string, string>();
            _lcNameDict = new Dictionary<string, string>();
            IList<PlatPmCounterDef> allPerCounters = PlatPmCounterDef.GetAll();
            string counterId, enName, lcName;
            foreach (PlatPmCounterDef counter in allPerCounters)
            {
                counterId = counter.CounterId;
                enName = counter.EnName;
                lcName = counter.LcName;
                // A null name falls back to the counter id itself, so id "X" with no English name
                // translates to "X". A repeated id keeps the last definition's names.
                _enNameDict[counterId] = enName == null ? counterId : enName;
                _lcNameDict[counterId] = lcName == null ? counterId : lcName;
            }
        }
    }
}
