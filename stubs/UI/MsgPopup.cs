// Stand-in for the client's message popup (Ralvitor.RNOP.Common.UI): the console shows the message on stderr.
using System;

namespace Ralvitor.RNOP.Common.UI
{
    public static class MsgPopup
    {
        /// <summary>显示提示信息</summary>
        public static void Info(string message)
        {
            Console.Error.WriteLine(message);
        }

        /// <summary>显示错误信息</summary>
        public static void Error(string message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
