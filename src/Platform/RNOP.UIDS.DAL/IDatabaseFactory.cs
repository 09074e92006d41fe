/*
 * Builds an IDatabase for a given DatabaseConnections value.
 */
namespace RNOP.UIDS.DAL
{
    /// <summary>
    /// 按连接创建数据库访问对象
    /// </summary>
    public interface IDatabaseFactory
    {
        IDatabase CreateDatabase(DatabaseConnections connection);
    }
}
