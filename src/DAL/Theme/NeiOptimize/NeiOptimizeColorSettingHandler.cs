/*
 * Reads neighbour-optimisation colour settings from an XML file into two sorted key/value lists,
 * one for user values and one for defaults, and turns user values into Color objects for the named
 * colour properties. A single shared XmlDocument holds the loaded file. LoadConfigData fills both
 * lists from it, and SaveConfigFile writes the user list back into that same document before
 * saving, so a load must come first. The list properties and GetColorFromKey load lazily on first
 * access, and each colour property looks up its own name as the key.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    /// <summary>
    /// 邻区优化颜色配置，保存在 AdjOptimizeColorSettings.xml
    /// </summary>
    public class NeiOptimizeColorSettingHandler
    {
        /// <summary>
        /// Both lists are built together by LoadConfigData, so a null here means the file has not
        /// been read yet.
        /// </summary>
        private static SortedList<string, string> userSettings;
        private static SortedList<string, string> defaultSettings;
        /// <summary>
        /// 用户存储的属性列表
        /// </summary>
        public static SortedList<string, string> UserSettings
        {
            get 
            {
                // Lazy load on first access; this rereads the file and replaces both lists, not
                // only this one.
                if (userSettings == null)
                {
                    LoadConfigData();
                }
                return NeiOptimizeColorSettingHandler.userSettings; 
            }
        }

        /// <summary>
        /// 默认属性列表
        /// </summary>
        public static SortedList<string, string> DefaultSettings
        {
            get 
            {
                if (defaultSettings == null)
                {
                    LoadConfigData();
                }
                return NeiOptimizeColorSettingHandler.defaultSettings;
            }
        }

        private static readonly string ConfigFileName = GlobalVariable.ConfigFilePath + "AdjOptimizeColorSettings.xml";
        /// <summary>
        /// Kept after loading so SaveConfigFile can edit the same nodes in place and save them; it
        /// is the only link between load and save.
        /// </summary>
        private static XmlDocument document = new XmlDocument();

        /// <summary>
        /// 将一个颜色表达式转化为对应的颜色。
        /// </summary>
        /// <param name="colorString">原始的颜色表达式。</param>
        /// <returns></returns>
        private static Color GetColorFromText(string colorString)
        {
            int colorValue = 0;
            // A value that parses as a whole number is taken as a packed 32-bit ARGB value, e.g.
            // "-65536" is 0xFFFF0000, opaque red; anything else, such as "Red", is looked up as a
            // known colour name.
            if (Int32.TryParse(colorString, out colorValue))
            {
                return Color.FromArgb(colorValue);
            }
            else
            {
                return Color.FromName(colorString);
            }
        }

        /// <summary>
        /// 读取属性文件
        /// </summary>
        public static void LoadConfigData()
        {
            // Clearing the resolver stops the loader from fetching external DTDs or entities that
            // the file references.
            document.XmlResolver = null;
            document.Load(ConfigFileName);
            XmlNodeList nodes = document.SelectNodes("/Settings/UserSettings/item");
            // Keys come from each item's key attribute and values from its inner text; a duplicate
            // key makes SortedList.Add throw, and an item without the attribute fails with a null
            // reference.
            userSettings = new SortedList<string, string>(nodes.Count);
            XmlNode node = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                node = nodes[i];
                userSettings.Add(node.Attributes["key"].Value, node.InnerText);
            }

            // The same document is reused for the defaults section, which SaveConfigFile reads
            // from memory but never writes back.
            nodes = document.SelectNodes("/Settings/DefaultSettings/item");
            defaultSettings = new SortedList<string, string>(nodes.Count);
            node = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                node = nodes[i];
                defaultSettings.Add(node.Attributes["key"].Value, node.InnerText);
            }
        }

        /// <summary>
        /// 保存属性文件
        /// </summary>
        public static void SaveConfigFile()
        {
            // Requires LoadConfigData to have run, since both userSettings and the document come
            // from it; each user key must still have a matching item node, otherwise node is null
            // and the assignment throws; keys are placed inside the XPath quotes as they are.
            for (int i = 0; i < userSettings.Count; i++)
            {
                XmlNode node = document.SelectSingleNode("/Settings/UserSettings/item[@key='" + userSettings.Keys[i] + "']");
                node.InnerText = userSettings.Values[i];
            }

            // Writes the whole document, including the untouched default section, over the
            // configuration file.
            document.Save(ConfigFileName);
        }

        /// <summary>
        /// 获取属性文件中指定的属性项的系统颜色
        /// </summary>
        /// <param name="key">配置文件中的属性名称</param>
        /// <returns></returns>
        public static Color GetColorFromKey(string key)
        {
            if (userSettings == null)
            {
                LoadConfigData();
            }

            // A key missing from the user list yields Color.Empty; the default list is not
            // consulted here.
            if (userSettings.ContainsKey(key))
            {
                return GetColorFromText(userSettings[key]);
            }
            else
            {
                return Color.Empty;
            }
        }

        /// <summary>
        /// 重要邻区颜色
        /// </summary>
        public static Color Color_ImpAdj
        {
            get
            {
                // Each colour property uses its own name as the key, so renaming one requires
                // changing the matching item key in the XML as well.
                return GetColorFromKey("Color_ImpAdj");
            }
        }

        /// <summary>
        /// 一般邻区颜色
        /// </summary>
        public static Color Color_Adj
        {
            get
            {
                return GetColorFromKey("Color_Adj");
            }
        }

        /// <summary>
        /// 新增邻区颜色
        /// </summary>
        public static Color Color_NewAdjCell
        {
            get
            {
                return GetColorFromKey("Color_NewAdjCell");
            }
        }

        /// <summary>
        /// 拆除邻区颜色
        /// </summary>
        public static Color Color_RemoveAdjCell
        {
            get
            {
                return GetColorFromKey("Color_RemoveAdjCell");
            }
        }

        /// <summary>
        /// 待调换邻区颜色
        /// </summary>
        public static Color Color_SwitchCell
        {
            get
            {
                return GetColorFromKey("Color_SwitchCell");
            }
        }
    }
}
