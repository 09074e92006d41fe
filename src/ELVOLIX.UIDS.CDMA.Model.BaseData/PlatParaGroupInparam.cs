/*
 * Maps rows of the plat_para_group_inparam table to objects with group, parameter and order
 * values, and reads them through an entity builder taken from the service locator. GetList narrows
 * the query only by the filters it is given and returns the rows ordered.
 */
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
using System.Collections.Generic;

namespace ELVOLIX.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    ///参数组输入参数
    /// </summary>
    [TableMap("plat_para_group_inparam", CacheScope.None)]
    public class PlatParaGroupInparam
    {
        /// <summary>
        /// Resolved once, when the type is first used, and then shared by every GetList call.
        /// </summary>
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        /// <summary>
        /// 获取参数列表
        /// </summary>
        /// <param name="group">参数组ID</param>
        /// <param name="counter">参数ID</param>
        /// <returns></returns>
        public static IList<PlatParaGroupInparam> GetList(int? group, string counter)
        {
            QueryCondition qc = QueryCondition.Create<PlatParaGroupInparam>();
            // A null group adds no filter. If both arguments are null or empty, every row is
            // returned.
            if (group != null)
            {
                qc.AddAndElement("GroupId", ConditionOp.Eq, group);
            }
            if (!string.IsNullOrEmpty(counter))
            {
                qc.AddAndElement("ParaId", ConditionOp.Eq, counter);
            }
            // Sorting by OrderId returns rows in their order_id sequence.
            SortSpec ss = SortSpec.Create<PlatParaGroupInparam>("OrderId");
            return Builder.GetList<PlatParaGroupInparam>(qc, ss);
        }

        private int groupId;
        [FieldMap("group_id")]
        public int GroupId
        {
            get { return groupId; }
            set { this.groupId = value; }
        }
        private string paraId;
        [FieldMap("para_id")]
        public string ParaId
        {
            get { return paraId; }
            set { this.paraId = value; }
        }
        private int orderId;
        [FieldMap("order_id")]
        public int OrderId
        {
            get { return orderId; }
            set { this.orderId = value; }
        }

        /// <summary>
        /// Read-only, and always the same value as ParaId.
        /// </summary>
        public string Key
        {
            get { return paraId; }
        }
    }


}
