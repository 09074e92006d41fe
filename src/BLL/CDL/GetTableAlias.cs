/*
 * Callback type that returns a table alias string for a given counter definition.
 */
using RNOP.UIDS.CDMA.BLL.UserAlys;

namespace RNOP.UIDS.CDMA.BLL.CDL
{
    public delegate string GetTableAlias(CdlCounterDef counterDef);
}
