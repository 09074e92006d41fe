/*
 * Converts a dictionary-code column value to its name through PlatDict.GetDictVal, using a
 * dictionary type number and a code.
 */
using System;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.Share.Utils
{
    /// <summary>
    /// 字典编号列的转换：按字典类型和编号取plat_dict中的名称
    /// </summary>
    public class DictTrans : IElementData
    {
        /// <param name="identifiers">字典类型编号、字典编号</param>
        public object GetName(params object[] identifiers)
        {
            int dictId;
            // Needs at least two identifiers. (5, "12") looks up type 5, code 12. (5, "abc") or
            // (5, null) returns null without a lookup, because Convert.ToString turns null into an
            // empty string.
            if (!int.TryParse(Convert.ToString(identifiers[1]), out dictId))
                return null;
            return PlatDict.GetDictVal(Convert.ToInt32(identifiers[0]), dictId);
        }
    }
}
