using System;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Host
{
    /// <summary>
    /// 程序入口：注册服务，然后执行命令行给出的命令
    /// </summary>
    public static class Program
    {
        public const string Usage =
@"用法: RNOP.UIDS.CDMA.exe <命令> [参数...]
  (无参数)        显示本帮助和注册的服务数";

        public static int Main(string[] args)
        {
            int count = Start();
            if (args.Length == 0)
            {
                Console.WriteLine(Usage);
                Console.WriteLine("已注册 {0} 个服务实现", count);
                return 0;
            }
            Console.Error.WriteLine("未知命令: " + args[0]);
            Console.WriteLine(Usage);
            return 1;
        }

        /// <summary>
        /// 注册进度监听器和程序集中的全部服务实现，返回注册的实现个数
        /// </summary>
        public static int Start()
        {
            Console.OutputEncoding = new System.Text.UTF8Encoding(false);
            ServiceLocator.RegisterInstance<IJobProgressListener>(new JobProgressListenerToConsole());
            return ServiceLocator.Register(typeof(Program).Assembly);
        }
    }
}
