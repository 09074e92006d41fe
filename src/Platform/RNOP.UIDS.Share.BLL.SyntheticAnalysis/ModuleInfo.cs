/*
 * Holds a module's registration key, display name and result category names. Only these three are
 * kept from the constructor arguments, and ResultCategories stays null when not given. Result
 * number n names ResultCategories[n - 1], so ModuleFlow's continue number 1 is the first category.
 */
using System.Collections.Generic;
using System.Drawing;

namespace RNOP.UIDS.Share.BLL.SyntheticAnalysis
{
    /// <summary>
    /// 模块信息：键、显示名称和结果分类；分组、描述、图标、颜色和展现样式供界面绘制流程图
    /// </summary>
    public class ModuleInfo
    {
        /// <param name="key">模块的键（注册名）</param>
        /// <param name="displayName">显示名称</param>
        /// <param name="groupName">分组</param>
        /// <param name="description">描述</param>
        /// <param name="icon">图标</param>
        /// <param name="resultCategories">结果分类，结果编号1对应第一个分类</param>
        /// <param name="resultColors">结果颜色</param>
        /// <param name="visualstyle">结果的展现样式</param>
        /// <param name="visualOrders">结果编号</param>
        /// <param name="fillColor">模块状态颜色</param>
        /// <param name="selectedColor">选中颜色</param>
        /// <param name="textColor">未选中颜色</param>
        public ModuleInfo(string key, string displayName, string groupName, string description, Image icon,
            IList<string> resultCategories = null, Color[] resultColors = null,
            ModuleVisualStyles visualstyle = ModuleVisualStyles.Default, byte[] visualOrders = null,
            Color fillColor = default(Color), Color selectedColor = default(Color), Color textColor = default(Color))
        {
            Key = key;
            DisplayName = displayName;
            ResultCategories = resultCategories;
        }

        /// <summary>模块的键（注册名）</summary>
        public string Key { get; private set; }

        /// <summary>显示名称</summary>
        public string DisplayName { get; private set; }

        /// <summary>结果分类，结果编号1对应第一个分类</summary>
        public IList<string> ResultCategories { get; private set; }
    }
}
