/*
 * Post-processes query results for display: formats a table, formats filter text with a prefix
 * character, and maps field codes to names.
 */
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.Share.Utils
{
    /// <summary>
    /// 查询结果表的整理：按转换配置把编号列转为名称、格式化数值列
    /// </summary>
    public interface ITablesManager
    {
        MDataTable TableFormat(MDataTable table);

        string FormatFilter(string input, char prefix);

        string FieldCodeToName(string fieldCode);
    }
}
