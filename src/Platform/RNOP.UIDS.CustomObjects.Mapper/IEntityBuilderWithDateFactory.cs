/*
 * Single-method factory; each date yields a builder bound to that day.
 */
using System;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 创建按日期查询网元历史数据的实体生成器
    /// </summary>
    public interface IEntityBuilderWithDateFactory
    {
        IEntityBuilder GetBuilderWithDate(DateTime date);
    }
}
