// Stand-in for the client's message box (Ralvitor.RNOP.Common.UI): the console shows the message on stderr.
using System;

namespace Ralvitor.RNOP.Common.UI
{
    public static class MsgBox
    {
        /// <summary>显示错误信息</summary>
        public static void Error(string message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
