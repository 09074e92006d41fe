using System;

namespace RNOP.UIDS.CustomObjects.Persistence.Attributes
{
    /// <summary>
    /// 主键列
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryColumnAttribute : ColumnAttribute
    {
    }
}
