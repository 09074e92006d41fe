namespace RNOP.UIDS.CDMA.BLL.CDL
{
    /// <summary>
    /// Answers only yes/no permission questions, either for the current user or for a given user
    /// ID.
    /// </summary>
    public interface ISubscriberIdProtection
    {
        /// <summary>
        /// 识别当前咨询清除的用户，当前用户是否具有权限
        /// </summary>
        /// <returns>具有权限返回TRUE，否则FALSE</returns>
        bool IsCurrentUserAllowed();

        /// <summary>
        /// 识别USER用户，是否具有权限
        /// </summary>
        /// <param name="userId">用户ＩＤ</param>
        /// <returns>具有权限返回TRUE，否则FALSE</returns>
        bool IsUserAllowed(string userId);
    }

}
