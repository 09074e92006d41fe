using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MetarExpression;
using RNOP.UIDS.CustomObjects.Persistence;
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.Share.BaseData;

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

        private static readonly IDictionary<string, string> LevelCodes = new Dictionary<string, string>
        {
            { "MSCLEVEL", "L00601" }, { "BSCLEVEL", "L00602" }, { "BTSLEVEL", "L00603" },
            { "SECTORLEVEL", "L00604" }, { "CELLLEVEL", "L00604" }, { "CARRLEVEL", "L00605" }, { "ADJLEVEL", "L00607" }
        };

        /// <summary>
        /// 网元级别名称（如SECTORLEVEL）对应的级别ID（如L00604，表plat_obj_level），未知的名称返回null
        /// </summary>
        public static string GetLevelCode(string levelName)
        {
            string code;
            return LevelCodes.TryGetValue(levelName, out code) ? code : null;
        }

        /// <summary>
        /// 是否GSM网络：本程序为CDMA
        /// </summary>
        public static bool IsGSM()
        {
            return false;
        }

        /// <summary>
        /// 级别ID（如L00604）的名称（表plat_obj_level），没有时返回级别ID
        /// </summary>
        public static string GetLevelName(string levelId)
        {
            PlatObjLevel level = PlatObjLevel.GetById(levelId);
            return level == null ? levelId : level.LeveLName;
        }

        /// <summary>
        /// 网络类型：CDMA
        /// </summary>
        public static readonly BaseObject netType = new BaseObject("CDMA", 6);

        /// <summary>
        /// 计算公式：公式中上下文里有的变量（字段名、计数器ID）代入其值后，按MetarExpression求值
        /// </summary>
        public static object ComputeExpress(string express, IMContext context)
        {
            string formula = Regex.Replace(express, @"[A-Za-z_][A-Za-z0-9_]*",
                m => context.Has(m.Value) ? "(" + context.Get(m.Value) + ")" : m.Value);
            return new Expression(new MFunctionManager()).Compute(formula);
        }
    }
}
