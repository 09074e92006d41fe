/*
 * Tree node with a name and a key, passed to BaseObject, plus a tag object, a parent link and a
 * child list. Childs and Parent are separate properties, and callers keep them consistent.
 * InitChildList is the hook for loading children when the node is expanded.
 */
using System.Collections.Generic;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.Share.BLL.BaseData
{
    /// <summary>
    /// 树节点：名称、键值和下级节点；下级节点可在展开时由InitChildList加载
    /// </summary>
    public class TreeNodeObject : BaseObject
    {
        public TreeNodeObject(string name, object key)
            : base(name, key)
        {
            // Never null after construction, so callers can enumerate it or add to it without a
            // check.
            Childs = new List<TreeNodeObject>();
        }

        /// <summary>下级节点</summary>
        public List<TreeNodeObject> Childs { get; set; }

        /// <summary>下级节点是否已加载</summary>
        public bool ChildInited { get; set; }

        /// <summary>节点附带的对象</summary>
        public object NodeTag { get; set; }

        /// <summary>上级节点</summary>
        public TreeNodeObject Parent { get; set; }

        /// <summary>
        /// 加载下级节点。普通节点的下级节点即已加入的节点。
        /// </summary>
        public virtual void InitChildList()
        {
            // The base version adds no children and only sets the flag, so callers can skip a
            // second load. Subclasses that load children lazily override this.
            ChildInited = true;
        }
    }
}
