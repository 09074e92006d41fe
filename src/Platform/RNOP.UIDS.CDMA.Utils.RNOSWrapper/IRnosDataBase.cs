using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Utils.RNOSWrapper
{
    /// <summary>
    /// RNOS数据库：通过RNOS的通用SQL查询服务执行SQL（MySQL语法）
    /// </summary>
    public interface IRnosDataBase : IWorkComponent
    {
        /// <summary>创建结果表的方法，未设置时创建DataTable</summary>
        CreateDataTableDelegate CreateDataTable { get; set; }

        /// <summary>在城市、数据类型对应的RNOS库（dbName为空时为默认库）上执行查询</summary>
        DataTable ExecuteDataTable(string sql, string dbName, int cityId, RnosDataType dataType);
    }
}
