/*
 * Builds a lazily expanded selection tree of network objects from ModCustomTree configuration
 * rows. GetObjectGroupSelect normalises the level code, loads the configurations for the group
 * type and wraps each one in a root NeSelectObject. When a node is expanded, InitChildList loads
 * the child configurations under that node's configuration id. It fetches rows for each one by its
 * data source type, then filters, sorts and deduplicates them into child nodes. AddNeGroupFolder
 * then nests rows recursively through ParentKey. The static tmpTable caches one data source's full
 * table across nodes and is reset whenever GetObjectGroupSelect builds a new tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.NeGroupData;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Share.BLL.BaseData;
using RNOP.UIDS.BLL.Share.Utils;

namespace RNOP.UIDS.CDMA.BLL.AdvancePackage
{
    /// <summary>
    /// Each node carries its configuration row, the selected cities and the vendor down to every
    /// child, because FilterFormat reads them when that child is expanded in turn.
    /// </summary>
    public class ObjectGroupSelect : TreeNodeObject
    {
        private string cityId;

        public string CityId
        {
            get { return cityId; }
            set { cityId = value; }
        }
        private List<string> cityIds;

        public List<string> CityIds
        {
            get { return cityIds; }
            set { cityIds = value; }
        }
        private string vendor;

        public string Vendor
        {
            get { return vendor; }
            set { vendor = value; }
        }
        private ModCustomTree customTree;

        public ModCustomTree CustomTree
        {
            get { return customTree; }
            set { customTree = value; }
        }

        /// <summary>
        /// Kept as a string and read with int.Parse in InitChildList. Roots get the object count
        /// minus one, and children get the parent's value plus one. A child falls back to its
        /// parent's value when it receives no folder children.
        /// </summary>
        private string selectedLevel = "0";

        public string SelectedLevel
        {
            get { return selectedLevel; }
            set { selectedLevel = value; }
        }

        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Depth counter. A normal child gets parent + 1. A folder child copies its parent's value
        /// and is incremented only when it has no folder children of its own.
        /// </summary>
        private int levelCount;

        public int LevelCount
        {
            get { return levelCount; }
            set { levelCount = value; }
        }

        /// <summary>
        /// Wraps the single city into a one-element list, so both overloads share one path.
        /// </summary>
        public static List<ObjectGroupSelect> GetObjectGroupSelect(string cityId, string groupType, string pmqLevel, string theVendor)
        {
            return GetObjectGroupSelect(new List<string>() { cityId }, groupType, pmqLevel, theVendor);
        }

        /// <summary>
        /// Maps the level code by the two digits at index 4. For example, "L00611" gives 11 and
        /// becomes "L00604", and "L00607" gives 7 and becomes "L00605". Other numbers keep the code
        /// as given. A code shorter than six characters, or one with non-numeric digits, throws;
        /// the error is printed and the code stays unchanged.
        /// </summary>
        public static List<ObjectGroupSelect> GetObjectGroupSelect(List<string> cityIds, string groupType, string pmqLevel, string theVendor)
        {
            try
            {
                if (string.IsNullOrEmpty(pmqLevel))
                {
                    pmqLevel = "L00604";
                }
                else
                {
                    int levelNo = Convert.ToInt32(pmqLevel.Substring(4, 2));
                    if (levelNo == 11 || levelNo == 8)
                    {
                        pmqLevel = "L00604";
                    }
                    else if (levelNo == 7 || levelNo == 41 || levelNo == 5)
                    {
                        pmqLevel = "L00605";
                    }
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }

            // Clears the shared folder cache, so AddNeGroupFolder reloads its source for the new
            // tree.
            tmpTable = null;
            List<ObjectGroupSelect> result = new List<ObjectGroupSelect>();
            // Passes -1 in the position where InitChildList passes the parent configuration id.
            IList<ModCustomTree> trees = ModCustomTree.GetModCustomTreeList(groupType, pmqLevel, null, -1);
            if (trees != null && trees.Count > 0)
            {
                foreach (ModCustomTree tree in trees)
                {
                    ObjectGroupSelect selectObject = SetObjectGroupSelect(tree, cityIds, theVendor);
                    // For example, if GetObjectCount returns 3, the root's selectedLevel becomes
                    // "2".
                    selectObject.selectedLevel = (ModCustomTree.GetObjectCount(groupType, pmqLevel, tree.Caption) - 1).ToString();
                    result.Add(selectObject);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a root node as a NeSelectObject keyed by the configuration id, so ObjectKey of a
        /// root is that id. It logs and returns null if construction throws.
        /// </summary>
        private static ObjectGroupSelect SetObjectGroupSelect(ModCustomTree customTree, List<string> cityIds, string theVendor)
        {
            try
            {
                ObjectGroupSelect selectObject = new NeSelectObject(customTree.Caption, customTree.Id);
                selectObject.vendor = theVendor;
                // An empty city list leaves cityId null, and FilterFormat then drops single-city
                // conditions.
                if (cityIds.Count > 0)
                    selectObject.cityId = cityIds[0];
                selectObject.cityIds = cityIds;
                selectObject.CustomTree = customTree;
                selectObject.id = customTree.Id;
                selectObject.NodeTag = customTree;
                return selectObject;
            }
            catch (Exception err)
            {
                LogHandle.Error("加载网元树级别时出现错误：" + err.Message, err);
                return null;
            }
        }

        public ObjectGroupSelect(string name, object key)
            : base(name, key)
        {

        }
        /// <summary>
        /// Expands this node once, guarded by ChildInited. For each child configuration it fetches
        /// a table, applies level-specific rows and filters, sorts, then creates one child per
        /// distinct key and lets AddNeGroupFolder nest further rows under each child.
        /// </summary>
        public override void InitChildList()
        {
            if (this.ChildInited)
                return;
            IList<ModCustomTree> list = ModCustomTree.GetModCustomTreeList(customTree.TypeName, customTree.LevelId, null, customTree.Id);
            IGroupData groupData = null;
            System.Data.DataTable table = null;
            bool needTable = true;
            IElementData element = null;

            foreach (ModCustomTree tree in list)
            {
                // Keeps the original filter, so the parent condition appended below can be removed
                // from the configuration object at the end of the iteration.
                string fls = tree.FilterString;
                if (!string.IsNullOrEmpty(customTree.KeyField) && customTree.DataSourceType != 3)
                {
                    // Restricts children to rows belonging to this node. For example, KeyField
                    // "bsc_id" and ObjectKey "12" append "$$bsc_id='12'", which FilterFormat turns
                    // into " and bsc_id='12'". It is skipped when the parent's source is a fixed
                    // id list (type 3).
                    tree.FilterString += "$$" + customTree.KeyField + "='" + ObjectKey + "'";
                }

                try
                {
                    //类型一
                    if (tree.DataSourceType == 1)
                    {
                        groupData = new GroupData();
                        needTable = true;
                        // Type 1 queries the named data source through GroupData with the
                        // formatted filter.
                        table = groupData.GetNeData(tree.DataSource, FilterFormat(tree.FilterString), needTable);
                    }
                    //类型二
                    else if (tree.DataSourceType == 2)
                    {
                        // Type 2 treats DataSource as a type name, creates it by reflection and
                        // asks that IGroupData for rows.
                        Type type = Type.GetType(tree.DataSource.Trim());
                        groupData = (IGroupData)Activator.CreateInstance(type);
                        table = groupData.GetNeData(FilterFormat(tree.FilterString));
                    }
                    //类型三
                    else if (tree.DataSourceType == 3)
                    {
                        // Type 3 treats DataSource as a comma-separated key list. For example,
                        // "7,9" yields two rows that have only the KeyField column.
                        string[] strOids = tree.DataSource.Split(',');
                        table = new System.Data.DataTable();
                        table.Columns.Add(tree.KeyField);
                        foreach (string oid in strOids)
                        {
                            System.Data.DataRow row = table.NewRow();
                            row[tree.KeyField] = oid;
                            table.Rows.Add(row);
                        }
                    }

                    // Returning here ends the whole expansion. Remaining configurations are
                    // skipped, and ChildInited is not set by this iteration.
                    if (table == null)
                    {
                        return;
                    }

                    //对象实例化
                    if (!string.IsNullOrEmpty(tree.TransInstance))
                    {
                        Type type = Type.GetType(tree.TransInstance);
                        element = (IElementData)Activator.CreateInstance(type);
                    }

                    // At level L00600, a row of {0, "全网", 1} is inserted first, so the table must
                    // have at least three columns in a compatible order.
                    if (customTree.LevelId == "L00600")
                    {
                        System.Data.DataRow row = table.NewRow();                       
                        row.ItemArray = new object[] { 0, "全网", 1 };
                        table.Rows.InsertAt(row,0);
                    }

                    // Keeps only rows whose city_list contains a selected city as a whole number.
                    // The lookarounds stop "1" from matching "12" or "21". Rows are walked
                    // backwards, so RemoveAt does not shift rows not yet checked. An empty city
                    // list removes every row.
                    if (customTree.LevelId == "L00601")
                    {
                        for (int i = table.Rows.Count - 1; i >= 0; i--)
                        {
                            bool iscon = false;
                            foreach (string cityid in cityIds)
                            {
                                if (System.Text.RegularExpressions.Regex.IsMatch(table.Rows[i]["city_list"].ToString(), @"(?<!\d)" + cityid + @"(?!\d)"))
                                {
                                    iscon = true;
                                    break;
                                }
                            }
                            if (!iscon)
                                table.Rows.RemoveAt(i);
                        }

                    }
                
                    if (!string.IsNullOrEmpty(tree.OrderField))
                    {
                        // Sorts through the default view and copies the result, because the loop
                        // below reads table.Rows in stored order.
                        table.DefaultView.Sort = tree.OrderField;
                        table = table.DefaultView.ToTable();
                    }

                    // Deduplicates keys only within this configuration's table. The same key can
                    // still appear under another child configuration.
                    List<string> oidList = new List<string>();
                    // Childs stays null when no configuration yields rows.
                    if (table.Rows.Count > 0 && this.Childs == null)
                    {
                        this.Childs = new List<TreeNodeObject>();
                    }
                    
                    foreach (System.Data.DataRow row in table.Rows)
                    {
                        string oidKey = row[tree.KeyField].ToString();
                        if (oidList.Contains(oidKey))
                        {
                            continue;
                        }

                        // The caption comes from the TransInstance element's GetName when one
                        // exists. Otherwise it comes from the CaptionField column. If CaptionField
                        // is empty, that empty value is used as the caption.
                        string caption = tree.CaptionField;
                        if (element != null)
                        {
                            caption = element.GetName(oidKey).ToString();
                        }
                        else if (!string.IsNullOrEmpty(caption))
                        {
                            caption = row[tree.CaptionField].ToString();
                        }

                        // For example, a parent at "2" gives its children "3".
                        int selLevel = int.Parse(selectedLevel) + 1;
                        ObjectGroupSelect selectObject = new ObjectGroupSelect(caption, oidKey);
                        selectObject.customTree = tree;
                        selectObject.SelectedLevel = selLevel.ToString();
                        selectObject.levelCount = this.levelCount + 1;
                        selectObject.NodeTag = tree;
                        selectObject.Parent = this;
                        selectObject.Id = tree.Id;
                        selectObject.vendor = vendor;
                        selectObject.cityId = cityId;
                        selectObject.cityIds = cityIds;

                        this.Childs.Add(selectObject);

                        AddNeGroupFolder(selectObject);

                        // A child that received no folder rows keeps the parent's level instead of
                        // parent + 1.
                        if (selectObject.Childs == null || selectObject.Childs.Count == 0)
                        {
                            selectObject.selectedLevel = selectedLevel;
                        }

                        oidList.Add(oidKey);

                    }

                    // Set after each configuration that completes. A later failing configuration
                    // does not clear it.
                    this.ChildInited = true;
                }
                catch (Exception e)
                {
                    LogHandle.Error("获取网元树数据时出错" + e.Message, e);
                }
                // Runs even after an exception is logged, so the appended parent condition never
                // stays on the configuration.
                tree.FilterString = fls;

            }
        }

        /// <summary>
        /// Shared by all nodes. It holds the complete, unfiltered table of the most recently used
        /// folder data source, and tmpTableSource records which source that is.
        /// </summary>
        public static MDataTable tmpTable = null;

        private static string tmpTableSource = null;

        /// <summary>
        /// Nests rows of the child's own configuration whose ParentKey column equals the node's
        /// key, recursing for each new child. It returns true when any row matched. For example,
        /// with parent levelCount 2, a leaf folder child ends at 3, while a child that has
        /// subfolders stays at 2.
        /// </summary>
        private bool AddNeGroupFolder(ObjectGroupSelect selectObject)
        {
            ModCustomTree customTree = selectObject.customTree;
            if (!string.IsNullOrEmpty(selectObject.customTree.ParentKey))
            {
                bool needTable = true;
                IGroupData groupData = new GroupData();
                // Reloads only when the cache is empty or belongs to another source. Nodes of the
                // same source then filter one in-memory table.
                if (tmpTable == null || tmpTableSource != customTree.DataSource)
                {
                    tmpTable = MDataTable.TableToMTable(groupData.GetNeData(customTree.DataSource, "", needTable));
                    tmpTableSource = customTree.DataSource;
                }
                // The key is inserted unquoted, as in "parent_id=5".
                System.Data.DataTable tmp2 = tmpTable.Filter(customTree.ParentKey + "=" + selectObject.ObjectKey);

                List<String> hascount = new List<string>();
                foreach (System.Data.DataRow drRow in tmp2.Rows)
                {
                    string oidKey = drRow[customTree.KeyField].ToString();
                    if (hascount.Contains(oidKey))
                    {
                        continue;
                    }

                    string caption = drRow[customTree.CaptionField].ToString();
                    ObjectGroupSelect novoObjectSelect = new ObjectGroupSelect(caption, oidKey);
                    novoObjectSelect.customTree = customTree;
                    novoObjectSelect.SelectedLevel = selectObject.selectedLevel;
                    novoObjectSelect.levelCount = selectObject.levelCount;                    
                    novoObjectSelect.NodeTag = customTree;
                    novoObjectSelect.Parent = selectObject;
                    novoObjectSelect.Id = customTree.Id;
                    novoObjectSelect.vendor = this.vendor;
                    novoObjectSelect.cityId = cityId;
                    novoObjectSelect.cityIds = cityIds;
                    // Marks the node as initialised, so a later InitChildList on it returns at
                    // once instead of reloading.
                    selectObject.ChildInited = true;

                    selectObject.Childs.Add(novoObjectSelect);

                    if (!AddNeGroupFolder(novoObjectSelect))                     
                    {
                        novoObjectSelect.levelCount++;
                    }

                    hascount.Add(oidKey);
                }

                if (tmp2.Rows.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        private string FilterFormat(string filter)
        {
            if (string.IsNullOrEmpty(filter))
                return "";

            string result = "";

            try
            {
                if (string.IsNullOrEmpty(filter))
                {
                    return result;
                }
                // Splits on each '$' character, so "$$" leaves empty pieces, which are skipped
                // below.
                string[] filters = filter.Split("$$".ToCharArray());

                foreach (string fls in filters)
                {
                    if (string.IsNullOrEmpty(fls))
                    {
                        continue;
                    }

                    result += " and " + fls;
                    if (fls.IndexOf("@") != -1)
                    {
                        string keyWord = fls.Split('@')[1];
                        string keyValue = "";

                        if (keyWord.ToUpper() == "CITYID")
                        {
                            if (fls.Contains(" in "))
                            {
                                if (cityIds != null && cityIds.Count > 0)
                                {
                                    keyValue = "(";
                                    foreach (string thecityId in cityIds)
                                    {
                                        keyValue += thecityId + ",";
                                    }
                                    if(keyValue.EndsWith(","))
                                        keyValue = keyValue.Substring(0,keyValue.Length-1);
                                    keyValue += ")";
                                }
                                else
                                    result = result.Replace(" and " + fls, "");
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(cityId))
                                {
                                    keyValue = cityId;
                                }
                                else
                                {
                                    result = result.Replace(" and " + fls, "");
                                }
                            }
                        }
                        else if (keyWord.ToUpper() == "VENDOR")
                        {
                            if (!string.IsNullOrEmpty(vendor))
                            {
                                keyValue = vendor;
                            }
                            else
                            {
                                result = result.Replace(" and " + fls, "");
                            }
                        }

                        result = result.Replace("@" + keyWord, keyValue).Replace("@", "");
                    }
                }

            }
            catch (Exception err)
            {
                LogHandle.Error("Format网元树过滤条件时出现错误：" + err.Message + "。过滤条件：" + filter, err);
            }
            
            return result;
        }
    }
}
