/*
 * Fills the base translator's two lookup tables, which turn counter ids into English and local
 * display names. It reads every counter definition, and when a name is missing it uses the id
 * itself.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.BLL.Share;
using RNOP.UIDS.CDMA.BLL.UserAlys;

namespace ELVOLIX.UIDS.CDMA.BLL.CDL
{
    [ServiceImplementation(typeof(ICodeNameTranslator), Name = "ML", ResolveLifetime = Lifetime.Singleton)]
    class CdlCodeNameTranslator : CodeNameTranslator
    {
        public CdlCodeNameTranslator()
        {
            // 初始化中英文字段名字典
            CheckAndInitDict();
        }

        private void CheckAndInitDict()
        {
            // Only the local-name table is checked, so once it is set, later constructions skip
            // the reload entirely.
            if (_lcNameDict != null)
                return;

            _enNameDict = new Dictionary<string, string>();
            _lcNameDict = new Dictionary<string, string>();

            IList<CdlCounterDef> counterDefs = CdlCounterDef.GetAll();
            foreach (CdlCounterDef def in counterDefs)
            {
                string key = def.CdlId;
                string en = def.EnName;
                string lc = def.LocalName;
                // Indexer assignment means a repeated id overwrites the earlier entry instead of
                // throwing; a null name maps the id to itself.
                _enNameDict[key] = en ?? key;
                _lcNameDict[key] = lc ?? key;
            }
        }
    }
}
