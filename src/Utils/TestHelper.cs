/*
 * Logs in for tests through the registered IAuthentication, then loads the current user's data.
 */
using System.Windows.Forms;
using Ralvitor.RNOP.Common;
using Ralvitor.RNOP.Common.Security;
using Ralvitor.RNOP.Common.UI;
using RNOP.Framework;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.Utils
{
    /// <summary>
    /// 用于帮助测试帮助类
    /// </summary>
    public class TestHelper
    {

        /// <summary>
        /// 登陆系统
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool Login(string userName, string password)
        {
            //验证是否合法
            IAuthentication _auth = ServiceLocator.GetInstance<IAuthentication>();
            string errorMsg = null;
            bool flag = false;
            try
            {
                // Only AuthnException is caught; any other exception from Login reaches the
                // caller.
                _auth.Login(userName, password);
                flag = true;
            }
            catch (AuthnException ex)
            {
                errorMsg = ex.Message;
            }
            // An error box appears only when the failure carried a non-empty message.
            if (!flag && !string.IsNullOrEmpty(errorMsg)) MsgBox.Error(errorMsg);

            //用户认证失败
            if (!flag) return false;

            //初始化用户数据
            LoginUser.InitCurrentUser(CurrentUser.UserId);

            // Reached only after authentication has succeeded and the user data has been
            // initialized from CurrentUser.UserId.
            return true;
        }
    }
}
