using System;
using RNOP.UIDS.CustomObjects.Persistence;

namespace RNOP.UIDS
{
    /// <summary>
    /// 全局设置
    /// </summary>
    public static class GlobalVariable
    {
        /// <summary>
        /// 配置文件（如AdjOptimizeColorSettings.xml）所在的目录，即程序目录，以目录分隔符结尾
        /// </summary>
        public static string ConfigFilePath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar; }
        }

        private static readonly PersistenceManager session = new PersistenceManager();

        /// <summary>
        /// 当前的持久化会话：按[TableEntity]实体查询
        /// </summary>
        public static PersistenceManager CurrentSession
        {
            get { return session; }
        }
    }
}
