/*
 * Gives static access to the current LoginUser, reading LoginUser.Current on each call.
 */
namespace RNOP.UIDS.Model.Share.BaseData
{
    /// <summary>
    /// 运行时信息
    /// </summary>
    public static class RunTime
    {
        /// <summary>当前登录用户</summary>
        public static LoginUser CurrentLoginUser
        {
            get { return LoginUser.Current; }
        }
    }
}
