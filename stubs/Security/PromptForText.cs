// Stand-in for the client's text prompt dialog: the console asks on stderr and reads one line from stdin.
using System;

namespace RNOP.UIDS.CDMA.DAL.Security
{
    public static class PromptForText
    {
        /// <summary>显示提示并读入一行文本；输入结束时返回null</summary>
        public static string Ask(string title, string message, bool isPassword)
        {
            Console.Error.WriteLine("[" + title + "] " + message);
            return Console.In.ReadLine();
        }
    }
}
