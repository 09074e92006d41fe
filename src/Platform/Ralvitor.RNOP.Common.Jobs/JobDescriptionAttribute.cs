/*
 * Marks a method as a named background job with an optional free-text description. The name is set
 * only in the constructor and can't be changed afterwards.
 */
using System;

namespace Ralvitor.RNOP.Common.Jobs
{
    /// <summary>
    /// 标记作为后台任务执行的方法及其任务名称
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class JobDescriptionAttribute : Attribute
    {
        public JobDescriptionAttribute(string name)
        {
            Name = name;
        }

        /// <summary>任务名称</summary>
        public string Name { get; private set; }

        /// <summary>任务说明</summary>
        public string Description { get; set; }
    }
}
