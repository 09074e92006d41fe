/*
 * Holds pilot pollution analysis settings in static, process-wide lists loaded from
 * PilotPollution.xml in the configuration folder. There is one list of user settings and one of
 * default settings, each mapping a key to text and sorted by key. The static constructor loads
 * both on first use of the class. Typed properties parse or format the user values on every
 * access, and changes stay in memory until SaveConfigFile writes the user values back into the
 * same file.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;

namespace RNOP.UIDS.CDMA.BLL.Theme.PilotPollution
{
    /// <summary>
    /// 导频污染分析参数
    /// </summary>
    public class PilotPollutionParams
    {
        /// <summary>
        /// Built by plain concatenation, so GlobalVariable.ConfigFilePath has to end with a
        /// directory separator.
        /// </summary>
        static readonly string path;

        private static SortedList<string, string> userSettings;
        private static SortedList<string, string> defaultSettings;

        /// <summary>
        /// 保存配置文件
        /// </summary>
        public static void SaveConfigFile()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader does not fetch external entities or DTDs referenced by
            // the file.
            doc.XmlResolver = null;
            doc.Load(path);

            // Each user value replaces the text of the item node with the same key. Reloading the
            // file first keeps the rest of it, including the default settings, as it was.
            for (int i = 0; i < userSettings.Count; i++)
            {
                XmlNode node = doc.SelectSingleNode("/Settings/UserSettings/item[@key='" + userSettings.Keys[i] + "']");
                node.InnerText = userSettings.Values[i];
            }

            doc.Save(path);
        }

        static PilotPollutionParams()
        {
            path = GlobalVariable.ConfigFilePath + "PilotPollution.xml";

            LoadConfigData();
        }

        private static void LoadConfigData()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);

            XmlNodeList nodes = doc.SelectNodes("/Settings/UserSettings/item");
            // A repeated key in either section makes Add throw, and because this runs from the
            // static constructor, the class then fails to initialise.
            userSettings = new SortedList<string, string>(nodes.Count);
            XmlNode xNode = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                xNode = nodes[i];
                userSettings.Add(xNode.Attributes["key"].Value, xNode.InnerText);
            }

            nodes = doc.SelectNodes("/Settings/DefaultSettings/item");
            defaultSettings = new SortedList<string, string>(nodes.Count);
            xNode = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                xNode = nodes[i];
                defaultSettings.Add(xNode.Attributes["key"].Value, xNode.InnerText);
            }
        }

        /// <summary>
        /// 一组键值对,表示用户的设定,如果没有则用DefautlValues的值
        /// </summary>
        public static SortedList<string, string> UserSettings
        {
            get
            {
                return userSettings;
            }
        }

        /// <summary>
        /// 根据Key获取相应的默认值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        static public string GetDefaultValue(string key)
        {
            // Returns null for an unknown key, whereas the user-setting path of GetValue throws
            // for one.
            if (defaultSettings.ContainsKey(key))
                return defaultSettings[key];
            else
                return null;
        }

        /// <summary>
        /// 根据预定义的键值对和是否使用默认参数, 获得相应的值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isDefaultSetting"></param>
        /// <returns></returns>
        static public string GetValue(string key, bool isDefaultSetting)
        {
            if (isDefaultSetting)
            {
                return GetDefaultValue(key);
            }
            else
            {
                // SortedList's indexer throws KeyNotFoundException when the key is missing.
                return UserSettings[key];
            }
        }

      
        /// <summary>
        /// 测试数据统计位置
        /// </summary>
        public static PSMMSamplingPos PSMMSamplingPos
        {
            // Enum.Parse accepts either the member name or its number as text; the setter stores
            // the member name.
            get { return (PSMMSamplingPos)Enum.Parse(typeof(PSMMSamplingPos), UserSettings["PSMMSamplingPos"]); }
            set { UserSettings["PSMMSamplingPos"] = value.ToString(); }
        }

        /// <summary>
        /// 栅格宽度(m)
        /// </summary>
        public static int GridWidth
        {
            // int.Parse uses the current culture and throws on text that is not an integer, as do
            // the other typed getters.
            get { return int.Parse(UserSettings["GridWidth"]); }
            set { UserSettings["GridWidth"] = value.ToString(); }
        }


        /// <summary>
        /// 导频污染采样点最小采样点CDL统计值
        /// </summary>
        public static int MinCdlCount
        {
            get { return int.Parse(UserSettings["MinCdlCount"]); }
            set { UserSettings["MinCdlCount"] = value.ToString(); }
        }
    }
}
