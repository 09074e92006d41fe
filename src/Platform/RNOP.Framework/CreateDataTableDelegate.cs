using System.Data;

namespace RNOP.Framework
{
    /// <summary>
    /// 创建查询结果表的方法，例如MDataTable.CreateMDataTable
    /// </summary>
    public delegate DataTable CreateDataTableDelegate();
}
