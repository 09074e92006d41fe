/*
 * Command-line host. Main calls Start to register services and open the database, then runs one of
 * two commands. "call" binds text arguments to a method by reflection and prints the result
 * through Printer. "flow" fills an analysis context and runs a module flow, printing it with
 * PrintFlow. Call resolves the type through ServiceLocator or the assembly and builds unregistered
 * classes from leading arguments. It then follows "--then" segments to chain calls onto returned
 * objects. Errors go to standard error with exit code 1.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using Ralvitor.RNOP.Common.Jobs;
using Ralvitor.RNOP.Common.Security;
using RNOP.Framework;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.Host
{
    /// <summary>
    /// 程序入口：注册服务、连接数据库，然后执行命令行给出的命令
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// This help text is printed when there are no arguments and after an unrecognized command.
        /// </summary>
        public const string Usage =
@"用法: RNOP.UIDS.CDMA.exe <命令> [参数...]
  (无参数)                         显示本帮助和注册的服务数
  call <服务> <方法> [参数...]     调用服务的方法并输出结果
        <服务>: 接口名或类名（如 INeClusetMgr）；参数按方法的参数顺序给出：
        没有注册的类（如报告）: call <类> <构造参数...> <方法> [参数...]，构造参数的写法与方法参数相同
        -          null
        1,2,3      数组或列表（[] 为空）
        2010-06-01 / 2010-06-01T08:00   日期时间
        文件名     表或行的列表（制表符分隔，如call输出的表）
        名称或数值 枚举
        属性=值;属性=值   对象（如 CityID=1;CluetName=簇1），属性名不区分大小写；字典为 键=值;键=值
                         没有无参构造函数的类用构造函数的参数名（如 CounterId=ML0060000800016;Op=EqualTo;Value=1）
                         列表中或作为值的对象可写在{}中（如 {a=1;b={c=2;d=3}},{a=2;b={c=4;d=5}}）
        参数之后可接 --then <方法、属性或字段> [参数...]（可接多个）：在返回的对象上再调用该方法，输出最后的结果；
                         返回值没有这个方法时在上一个方法所在的对象上调用
  flow <模块>[,<模块>...] [--<上下文属性> <值>]... [--set <模块>.<参数>=<值>]...
        在同一个分析上下文上依次执行模块，结果分类不是第一个分类时停止。上下文属性：
        --ObjectFilter 'CityID=1;CellOid=S1,S2'   --AnalysisTime 'StartDate=2010-06-01;EndDate=2010-06-07;Hours=8,9'
        --CarrFreq 283   --DataTimeStamp 2010-06-07；--set 按参数页声明的输入类型转换（百分比、小数参数可取小数，如 0.95）";

        public static int Main(string[] args)
        {
            // Start runs before any argument check, so even the help output can report the
            // registered count.
            int count = Start();
            if (args.Length == 0)
            {
                Console.WriteLine(Usage);
                Console.WriteLine("已注册 {0} 个服务实现", count);
                return 0;
            }
            try
            {
                switch (args[0])
                {
                    case "call":
                        // A call without a method name falls through to the usage message instead
                        // of throwing.
                        if (args.Length < 3)
                            break;
                        Printer.Print(Call(args[1], args[2], args.Skip(3).ToArray()), Console.Out);
                        return 0;
                    case "flow":
                        // Beyond the command, flow needs the module list plus name/value option
                        // pairs, so the total must be even; for example, "flow A,B --CarrFreq 283"
                        // has four arguments.
                        if (args.Length < 2 || args.Length % 2 != 0)
                            break;
                        PrintFlow(Flow(args[1].Split(','), args.Skip(2).ToArray()), Console.Out);
                        return 0;
                }
            }
            catch (Exception ex)
            {
                // Methods invoked by reflection wrap their exceptions in
                // TargetInvocationException, so this unwraps to show the real message.
                while (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                Console.Error.WriteLine("错误: " + ex.Message);
                return 1;
            }
            // Reached for unknown commands and for call or flow with the wrong number of
            // arguments.
            Console.Error.WriteLine("命令不正确: " + string.Join(" ", args));
            Console.WriteLine(Usage);
            return 1;
        }

        /// <summary>
        /// 注册进度监听器和程序集中的全部服务实现，按App.config连接数据库；返回注册的实现个数
        /// </summary>
        public static int Start()
        {
            // UTF-8 without a byte-order mark, so no BOM bytes are written ahead of the output.
            Console.OutputEncoding = new System.Text.UTF8Encoding(false);
            // log4net is configured only when App.config contains its section.
            if (ConfigurationManager.GetSection("log4net") != null)
                log4net.Config.XmlConfigurator.Configure();
            // Explicit instances go into ServiceLocator's instance cache, which GetInstance(Type)
            // checks before any attribute registration.
            ServiceLocator.RegisterInstance<IJobProgressListener>(new JobProgressListenerToConsole());
            ServiceLocator.RegisterInstance<IAuthentication>(new OsUserAuthentication());
            int count = ServiceLocator.Register(typeof(Program).Assembly);
            // Without a connection string named RNOP, no database is opened.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["RNOP"];
            if (settings != null)
                OpenDatabase(DbProviderFactories.GetFactory(settings.ProviderName), settings.ConnectionString);
            return count;
        }

        /// <summary>
        /// 连接数据库；数据库文件不存在时用Database/schema.sql和seed.sql创建
        /// </summary>
        public static void OpenDatabase(DbProviderFactory factory, string connectionString)
        {
            // AdoNetHelper is configured before the file check, so an existing database file is
            // simply reused.
            AdoNetHelper.Configure(factory, connectionString);
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // The connection string must contain Data Source, because reading a missing key from
            // the builder throws; the value is treated as a file path.
            string file = (string)builder["Data Source"];
            if (File.Exists(file))
                return;
            // Scripts come from the Database folder beside the executable, and the schema runs
            // first so the seed data has tables to fill.
            string scripts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database");
            AdoNetHelper.Instance.DoExecute(File.ReadAllText(Path.Combine(scripts, "schema.sql")));
            AdoNetHelper.Instance.DoExecute(File.ReadAllText(Path.Combine(scripts, "seed.sql")));
        }

        /// <summary>
        /// 调用服务（注册的接口名或类名，或程序集中的类名）的方法；没有注册的类可在方法名之前给出构造函数的参数；参数中有 --then 时，在返回的对象上再调用其后的方法（或属性），
        /// 可以有多个 --then；返回值没有这个方法时在上一个方法所在的对象上调用；返回值的公共字段取其值。返回最后一个方法的返回值
        /// </summary>
        public static object Call(string service, string method, string[] args)
        {
            // Registered service names are tried before plain assembly types; a name or full name
            // matches either.
            Type serviceType = ServiceLocator.FindService(service)
                ?? typeof(Program).Assembly.GetTypes().FirstOrDefault(t => t.Name == service || t.FullName == service);
            if (serviceType == null)
                throw new ArgumentException("找不到服务" + service);
            // When a registered implementation exists, its concrete class is the one searched for
            // methods and constructors.
            Type type = ServiceLocator.GetImplementation(serviceType, null) ?? serviceType;
            object instance = null;
            // This path is taken only by unregistered types that have no method with the given
            // name, because that "method" is really the first constructor argument.
            if (ServiceLocator.FindService(service) == null && !type.GetMethods().Any(m => m.Name == method))
            {
                // 没有注册的类（如报告）：方法名之前的参数是构造函数的参数
                args = new[] { method }.Concat(args).ToArray();
                // The first argument that matches a method name splits constructor arguments from
                // the call. For example, "call Report 1 2010-06-01 Run x" gives at=2 after
                // prepending, constructor arguments [1, 2010-06-01], method Run and arguments [x].
                int at = Array.FindIndex(args, a => type.GetMethods().Any(m => m.Name == a));
                object[] parameters;
                ConstructorInfo constructor = Arguments.Bind(type.GetConstructors(), at < 0 ? args : args.Take(at).ToArray(), out parameters);
                // at < 0 means no method name appeared at all; in both failure cases the available
                // constructors are listed.
                if (at < 0 || constructor == null)
                    throw new ArgumentException(string.Format("{0}没有这个方法或能接受这些参数的构造函数，可用的有:\n{1}", type.Name,
                        string.Join("\n", type.GetConstructors().Select(c => "  " + c))));
                instance = constructor.Invoke(parameters);
                method = args[at];
                args = args.Skip(at + 1).ToArray();
            }
            while (true)
            {
                // Each loop pass handles one step: the arguments before the next "--then" belong
                // to the current method, and the rest describe later steps.
                int next = Array.IndexOf(args, "--then");
                object[] values;
                // Overloads are first filtered by name, then Arguments.Bind picks the one matching
                // this segment and fills values.
                MethodInfo target = Arguments.Bind(type.GetMethods().Where(m => m.Name == method), next < 0 ? args : args.Take(next).ToArray(), out values);
                if (target == null)
                    throw new ArgumentException(string.Format("{0}没有能接受这些参数的方法{1}，可用的有:\n{2}", type.Name, method,
                        string.Join("\n", type.GetMethods().Where(m => m.Name == method).Select(m => "  " + m))));
                // The service is resolved lazily, and only for instance methods, so static methods
                // run without creating it.
                if (instance == null && !target.IsStatic)
                    instance = ServiceLocator.GetInstance(serviceType);
                object result = target.Invoke(instance, values);
                // Invoke writes ref and out results back into values, so they are appended after
                // the return value with nulls dropped, and Printer prints each part.
                if (target.GetParameters().Any(p => p.ParameterType.IsByRef))   // ref参数带回的值接在返回值之后
                    result = new[] { result }.Concat(values.Where((v, i) => target.GetParameters()[i].ParameterType.IsByRef)).Where(v => v != null).ToList();
                else if (target.ReturnType == typeof(void))   // 没有返回值的方法：输出调用后它得到的对象参数（方法填写的结果）
                    result = values.Where((v, i) => Arguments.IsObject(target.GetParameters()[i].ParameterType) && v != null).ToList();
                FieldInfo field;
                // A following name that is a public field of the result is read directly,
                // repeatedly, and only while a name actually follows "--then".
                while (next >= 0 && next < args.Length - 1 && result != null
                    && (field = result.GetType().GetField(args[next + 1], BindingFlags.Public | BindingFlags.Instance)) != null)
                {
                    result = field.GetValue(result);
                    args = args.Skip(next + 2).ToArray();
                    next = Array.IndexOf(args, "--then");
                }
                // The chain ends when no "--then" remains or a trailing "--then" has no name after
                // it.
                if (next < 0 || next == args.Length - 1)
                    return result;
                method = args[next + 1];
                args = args.Skip(next + 2).ToArray();
                // If the returned object has the method or a getter of that name, the chain moves
                // onto it; otherwise the next call runs on the same object as before.
                if (result != null && result.GetType().GetMethods().Any(m => m.Name == method || m.Name == "get_" + method))
                {
                    instance = result;
                    type = result.GetType();
                }
                // A name that is not a method is treated as a property through its accessor; for
                // example, "--then Count" becomes get_Count.
                if (!type.GetMethods().Any(m => m.Name == method))
                    method = "get_" + method;
            }
        }

        /// <summary>
        /// 在一个分析上下文（AnalysisContext）上执行模块流程。options为成对的 --上下文属性 值 或 --set 模块.参数=值
        /// </summary>
        public static ResultsCollection Flow(string[] moduleKeys, string[] options)
        {
            // The context type is looked up by name in this assembly, and throwOnError makes a
            // missing type an exception instead of null.
            Type contextType = typeof(Program).Assembly.GetType("RNOP.UIDS.CDMA.BLL.Theme.Synthetic.AnalysisContext", true);
            AbstractContext context = (AbstractContext)Activator.CreateInstance(contextType);
            ModuleFlow flow = new ModuleFlow(moduleKeys);
            // Options are consumed in pairs; Main has already checked that their count is even.
            for (int i = 0; i < options.Length; i += 2)
            {
                string name = options[i].TrimStart('-');
                string value = options[i + 1];
                if (name == "set")
                {
                    // The module is the text before the first dot and the parameter the text
                    // between it and the first "="; for example, "M1.Threshold=0.95" gives M1,
                    // Threshold and 0.95. eq < dot also catches a missing "=" (eq = -1).
                    int dot = value.IndexOf('.'), eq = value.IndexOf('=');
                    if (dot < 0 || eq < dot)
                        throw new ArgumentException("--set 应为 模块.参数=值: " + value);
                    flow.SetConfigValue(value.Substring(0, dot), value.Substring(dot + 1, eq - dot - 1), value.Substring(eq + 1));
                    continue;
                }
                // Property names match case-insensitively, so --objectfilter works like
                // --ObjectFilter.
                PropertyInfo property = contextType.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                    throw new ArgumentException("分析上下文没有属性" + name);
                property.SetValue(context, Arguments.Convert(value, property.PropertyType), null);
            }
            return flow.Execute(context);
        }

        /// <summary>
        /// 输出每个已执行模块的结果分类、结果说明和结果内容
        /// </summary>
        public static void PrintFlow(ResultsCollection results, TextWriter writer)
        {
            foreach (IModule module in results.ExecutedModules)
            {
                ResultUnit result = results[module];
                // The category from GetCategory is treated as one-based, hence the -1 when
                // indexing ResultCategories.
                writer.WriteLine("== {0} ({1}): {2}", module.Info.Key, module.Info.DisplayName,
                    module.Info.ResultCategories[ModuleFlow.GetCategory(result) - 1]);
                if (!string.IsNullOrEmpty(result.ResultDescription))
                    writer.WriteLine(result.ResultDescription);
                // Only data-set and key/value results have their content printed; any other result
                // shows just its heading and description.
                if (result is DataSetResultUnit)
                    Printer.Print(((DataSetResultUnit)result).Content, writer);
                else if (result is KeyValueResultUnit)
                    Printer.Print(((KeyValueResultUnit)result).Content, writer);
            }
        }
    }
}
