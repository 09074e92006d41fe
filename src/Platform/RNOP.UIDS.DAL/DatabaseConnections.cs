namespace RNOP.UIDS.DAL
{
    /// <summary>
    /// 主库之外的数据库连接
    /// </summary>
    public enum DatabaseConnections
    {
        /// <summary>Sybase IQ库</summary>
        SybaseIQ
    }
}
