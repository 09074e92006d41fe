/*
 * Keeps the neighbour-optimisation settings from AdjOptiSetting.xml in static state shared by all
 * callers. The first read of either settings property loads the file and fills both key-to-text
 * lists, user and default. GetAdjOptimPara parses the user list into a cached AdjOptimPara.
 * SaveConfigFile writes user values back into the same loaded XmlDocument, saves it and rebuilds
 * the cached parameters, so settings are changed by editing UserSettings and then saving.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RNOP.UIDS.DAL;
using RNOP.UIDS.CDMA.BLL.Theme;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    public class GlobalNeiOptimizeSettingHandler
    {
        static string path = GlobalVariable.ConfigFilePath + "AdjOptiSetting.xml";
        /// <summary>
        /// The loaded document is kept for SaveConfigFile, which edits its nodes in place rather
        /// than rebuilding the XML.
        /// </summary>
        static XmlDocument document = new XmlDocument();

        static SortedList<string, string> userSettings;
        static SortedList<string, string> defaultSettings;

        public static SortedList<string, string> UserSettings
        {
            get
            {
                if (userSettings == null)
                {
                    LoadConfigData();
                }
                return userSettings;
            }
        }
        public static SortedList<string, string> DefaultSettings
        {
            get
            {
                if (defaultSettings == null)
                {
                    LoadConfigData();
                }
                return defaultSettings;
            }
        }
        static void LoadConfigData()
        {
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // file.
            document.XmlResolver = null;
            document.Load(path);
            XmlNodeList items = document.SelectNodes("/Settings/UserSettings/item");
            // Each item element contributes its key attribute and inner text; a repeated key makes
            // SortedList.Add throw, and an item without a key attribute fails on the null
            // attribute.
            userSettings = new SortedList<string, string>(items.Count);
            XmlNode item = null;
            for (int i = 0; i < items.Count; i++)
            {
                item = items[i];
                userSettings.Add(item.Attributes["key"].Value, item.InnerText);
            }
            items = document.SelectNodes("/Settings/DefaultSettings/item");
            defaultSettings = new SortedList<string, string>(items.Count);
            item = null;
            for (int i = 0; i < items.Count; i++)
            {
                item = items[i];
                defaultSettings.Add(item.Attributes["key"].Value, item.InnerText);
            }
        }

        static AdjOptimPara parms=null;
        static void CreateParmsObject()
        {
            if (userSettings == null)
            {
                LoadConfigData();
            }
            // Every key read below must exist in the user settings and parse as its type, or the
            // lookup or Parse throws.
            parms = new AdjOptimPara();
            parms.MaxAdjCount = int.Parse(userSettings["MaxAdjCount"]);
            parms.IsShareSiteAdj = bool.Parse(userSettings["IsShareSiteAdj"]);
            parms.IsShareSiteAdjFirst = bool.Parse(userSettings["IsShareSiteAdjFirst"]);
            parms.CheckReverseAdjPrior = bool.Parse(userSettings["CheckReverseAdjPrior"]);
            parms.MaxPriorityOnRemove = int.Parse(userSettings["MaxPriorityOnRemove"]);
            parms.MinAdjAddChance = float.Parse(userSettings["MinAdjAddChance"]);
            parms.MinAdjRemoveChance = float.Parse(userSettings["MinAdjRemoveChance"]);
            parms.SwitchWeight = float.Parse(userSettings["SwitchWeight"]);
            parms.DistanceWeight = float.Parse(userSettings["DistanceWeight"]);
            parms.ImpCellWeight = float.Parse(userSettings["ImpCellWeight"]);
            parms.CheckLatLonDistance = float.Parse(userSettings["CheckLatLonDistance"]);
            parms.CheckLatLonRank2 = int.Parse(userSettings["CheckLatLonRank2"]);
            parms.CheckLatLonRank1 = int.Parse(userSettings["CheckLatLonRank1"]);
            parms.MinPriorMargin = int.Parse(userSettings["MinPriorMargin"]);
            // The enum value comes from the key ATL_LevelStrategy, not from a key named after the
            // property.
            parms.ATL_PriorStrategy = (ATLPriorStrategy) int.Parse(userSettings["ATL_LevelStrategy"]);
            parms.ATL_L0Percent = float.Parse(userSettings["ATL_L0Percent"]);
            parms.ATL_L1Percent = float.Parse(userSettings["ATL_L1Percent"]);
            parms.ATL_L2Percent = float.Parse(userSettings["ATL_L2Percent"]);
            parms.ATL_L3Percent = float.Parse(userSettings["ATL_L3Percent"]);
            parms.ATL_L0SwitchPercent = float.Parse(userSettings["ATL_L0SwitchPercent"]);
            parms.ATL_L1SwitchPercent = float.Parse(userSettings["ATL_L1SwitchPercent"]);
            parms.ATL_L2SwitchPercent = float.Parse(userSettings["ATL_L2SwitchPercent"]);
        }

        public static AdjOptimPara GetAdjOptimPara()
        {
            if (parms == null)
            {
                CreateParmsObject();
            }
            return parms;
        }

        public static void SaveConfigFile()
        {
            // Requires userSettings to be loaded first, through a property or GetAdjOptimPara.
            // Keys[i] and Values[i] share an index, so each value goes to its own key, and every
            // key must already have a matching item node or item is null.
            for (int i = 0; i < userSettings.Count; i++)
             {
                 XmlNode item = document.SelectSingleNode("/Settings/UserSettings/item[@key='" + userSettings.Keys[i] + "']");
                 item.InnerText = userSettings.Values[i];
             }
            document.Save(path);
            // Rebuilding here makes later GetAdjOptimPara calls return the saved values instead of
            // the parameters cached before the edit.
            CreateParmsObject();//保存后也重新创建一次
        }
    }
}
