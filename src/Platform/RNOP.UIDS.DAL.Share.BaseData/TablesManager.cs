/*
 * Static facade that resolves the registered ITablesManager from ServiceLocator on every call,
 * then forwards table formatting and field-code naming to it.
 */
using RNOP.Framework;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Utils;

namespace RNOP.UIDS.DAL.Share.BaseData
{
    /// <summary>
    /// 表管理：转给注册的ITablesManager实现
    /// </summary>
    public static class TablesManager
    {
        public static MDataTable TableFormat(MDataTable table)
        {
            return ServiceLocator.GetInstance<ITablesManager>().TableFormat(table);
        }

        public static string FieldCodeToName(string fieldCode)
        {
            return ServiceLocator.GetInstance<ITablesManager>().FieldCodeToName(fieldCode);
        }
    }
}
