/*
 * Creates a new EntityBuilder on each call. The builder drops the time of day, so any moment
 * within a date selects the same history.
 */
using System;
using RNOP.Framework.Attributes;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 创建按日期查询网元历史数据的实体生成器
    /// </summary>
    [ServiceImplementation(typeof(IEntityBuilderWithDateFactory))]
    public class EntityBuilderWithDateFactory : IEntityBuilderWithDateFactory
    {
        /// <summary>
        /// 生成器读网元表时读ne_前缀的历史表中time_stamp为该日的数据；其他表照常读
        /// </summary>
        public IEntityBuilder GetBuilderWithDate(DateTime date)
        {
            return new EntityBuilder(date);
        }
    }
}
