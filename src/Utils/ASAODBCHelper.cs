/*
 * Registers a Sybase IQ ODBC data source in the machine-wide registry. The parameterless
 * CreateSqlODBC reads "key:value" pairs from the SYBASEIQ_SERVER app setting, returns at once when
 * the DSN is already listed, and otherwise writes the DSN key and its entry under "ODBC Data
 * Sources". The driver DLL path is taken from the driver's own ODBCINST.INI key. A static flag
 * keeps later calls from touching the registry once creation has succeeded.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Configuration;
using RNOP;

namespace RNOP.UIDS.CDMA.Utils
{
    public class ASAODBCHelper
    {
        /// <summary>
        /// The installed ODBC driver name; it is used both to find the driver DLL and as the driver
        /// label in the DSN list.
        /// </summary>
        private const string DRIVERNAME = "Adaptive Server IQ";
        /// <summary>
        /// Static, so one successful creation counts for every instance in the process.
        /// </summary>
        private static bool DSNValid = false;
        /// <summary>
        /// 创建Sybase IQ ODBC数据源
        /// </summary>
        /// <returns></returns>
        public bool CreateSqlODBC()
        {
            if (DSNValid)
                return true;
            // A missing setting leaves cfgStr null, and the Split below then throws; this happens
            // before the try, so the caller sees the exception.
            string cfgStr = ConfigurationSettings.AppSettings["SYBASEIQ_SERVER"];
            Dictionary<string, string> cfgDict = new Dictionary<string, string>(7);
            // Entries are split on ';' and only those containing ':' are kept. Each entry is cut
            // at every colon and only the first two pieces are used, so "a:b:c" stores "b" under
            // "a". A repeated key makes Dictionary.Add throw.
            string[] cfgs = cfgStr.Split(new char[] { ';' });
            foreach (string item in cfgs)
            {
                if (item.Contains(":"))
                {
                    string[] ca = item.Split(new char[] { ':' });
                    cfgDict.Add(ca[0], ca[1]);
                }
            }
            // Runs outside the try, so a missing DSN entry throws KeyNotFoundException to the
            // caller. An existing DSN returns true without setting DSNValid, so the registry is
            // checked again on the next call.
            if (IsExistsDSN(cfgDict["DSN"]))
                return true;
            try
            {
                // Description, ServerName, ServerIP, Port, UID and PWD must all be present; a
                // missing one throws here, and the catch logs it and returns false.
                bool isSuccess = CreateSqlODBC(cfgDict["DSN"], cfgDict["Description"], cfgDict["ServerName"],
                   cfgDict["ServerIP"], cfgDict["Port"], cfgDict["UID"], cfgDict["PWD"]);
                LogHandle.Info("创建Sybase IQ ODBC数据源" + cfgDict["DSN"] + "成功.");
                DSNValid = isSuccess;
                return isSuccess;
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// 创建Sybase IQ ODBC数据源
        /// </summary>
        /// <param name="dsn"></param>
        /// <param name="description"></param>
        /// <param name="server"></param>
        /// <param name="serverIP"></param>
        /// <param name="port"></param>
        /// <param name="userId"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public bool CreateSqlODBC(string dsn, string description, string server,
            string serverIP, string port, string userId, string pwd)
        {
            try
            {
                // Writes under HKEY_LOCAL_MACHINE, which normally needs administrator rights; any
                // registry error is caught and reported as false.
                RegistryKey hkdn = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("ODBC")
                    .OpenSubKey("ODBC.INI", true).CreateSubKey(dsn);
                string dllPath = GetDriverDllPath();
                // Without the driver's DLL path the data source cannot be registered, so the
                // method stops and returns false.
                if (string.IsNullOrEmpty(dllPath))
                    return false;

                // Gives, for a host H and port P, CommLinks "TCPIP{host=H;port=P}".
                string commLinks = string.Format("host={0};port={1}", serverIP, port);
                hkdn.SetValue("AutoStop", "YES");
                hkdn.SetValue("Driver", dllPath);
                hkdn.SetValue("CommLinks", "TCPIP{" + commLinks + "}");
                hkdn.SetValue("Debug", "No");
                hkdn.SetValue("Compress", "No");
                hkdn.SetValue("DisableMultiRowFetch", "No");
                hkdn.SetValue("Description", description);
                hkdn.SetValue("EngineName", server);
                hkdn.SetValue("Integrated", "NO");
                hkdn.SetValue("UID", userId);
                hkdn.SetValue("PWD", pwd);

                // The DSN only shows up in the ODBC data source list once its name is also added
                // here with the driver name as the value.
                hkdn = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("ODBC")
                    .OpenSubKey("ODBC.INI", true).OpenSubKey("ODBC Data Sources", true);
                hkdn.SetValue(dsn, DRIVERNAME);

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 获取Sybase IQ ODBC驱动的DLL文件路径
        /// </summary>
        /// <returns></returns>
        private string GetDriverDllPath()
        {
            // A missing driver key returns null and a missing Driver value returns an empty
            // string; the caller handles both the same way.
            RegistryKey sqlkey = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("ODBC")
                     .OpenSubKey("ODBCINST.INI").OpenSubKey(DRIVERNAME);
            if (sqlkey == null)
                return null;
            object driver = sqlkey.GetValue("Driver") ?? string.Empty;
            return driver.ToString();
        }
        /// <summary>
        /// 判断指定ODBC数据源名是否存在
        /// </summary>
        /// <param name="dsn"></param>
        /// <returns></returns>
        private bool IsExistsDSN(string dsn)
        {
            RegistryKey odbcReg = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("ODBC")
                .OpenSubKey("ODBC.INI", true);

            // When the list key is absent it is created so that CreateSqlODBC can later write the
            // DSN name into it, and no DSN can exist yet, so false is returned.
            if (odbcReg.OpenSubKey("ODBC Data Sources") == null)
            {
                odbcReg.CreateSubKey("ODBC Data Sources");
                return false;
            }

            string[] dsnNames = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("ODBC")
                .OpenSubKey("ODBC.INI").OpenSubKey("ODBC Data Sources").GetValueNames();
            foreach (string name in dsnNames)
            {
                // Matches the value name exactly as written, including letter case.
                if (name == dsn)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Undoes CreateSqlODBC by removing both the DSN key and its entry in the data source list.
        /// Errors are logged and not rethrown, so the caller cannot tell whether it succeeded.
        /// </summary>
        private void DeleteDsn(string dsn) {
            try
            {
                Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("ODBC")
                    .OpenSubKey("ODBC.INI", true).DeleteSubKeyTree(dsn);
                Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("ODBC")
                    .OpenSubKey("ODBC.INI").OpenSubKey("ODBC Data Sources", true).DeleteValue(dsn);
            }
            catch (Exception ex) { LogHandle.Error(ex); }
        }
    }
}
