/*
 * Carries the outcome of an operation back to its caller as four values fixed at construction:
 * success, whether to prompt the user, a message, and an optional returned object.
 */
namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 操作结果：是否成功、是否提示用户、提示信息和返回的对象
    /// </summary>
    public class ActionResult
    {
        /// <summary>
        /// ReturnObject is left null.
        /// </summary>
        public ActionResult(bool isSuccess, bool isPrompt, string message)
            : this(isSuccess, isPrompt, message, null)
        {
        }

        public ActionResult(bool isSuccess, bool isPrompt, string message, object returnObject)
        {
            IsSuccess = isSuccess;
            IsPrompt = isPrompt;
            Message = message;
            ReturnObject = returnObject;
        }

        /// <summary>操作是否成功</summary>
        public bool IsSuccess { get; private set; }

        /// <summary>是否需要提示用户</summary>
        public bool IsPrompt { get; private set; }

        /// <summary>提示信息</summary>
        public string Message { get; private set; }

        /// <summary>操作返回的对象</summary>
        public object ReturnObject { get; private set; }
    }
}
