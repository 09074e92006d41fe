/*
 * Maps rows of plat_pm_group_incounter, each linking a group id to a counter id with an order
 * value, using a globally scoped cache. GetList filters by whichever argument is given and sorts
 * by OrderId.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
	/// <summary>
	/// PlatPmGroupIncounter数据实体类
	/// </summary>
	[Serializable]
	[TableMap("plat_pm_group_incounter", CacheScope.Global)]
	public class PlatPmGroupIncounter : IEntityWithKey
	{
		#region Query
		private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();
        public static IList<PlatPmGroupIncounter> GetList(int? group, string counter)
        {
            QueryCondition condition = QueryCondition.Create<PlatPmGroupIncounter>();
            // A null group or an empty counter adds no condition; with neither, only the OrderId
            // sort applies.
            if (group != null)
                condition.AddAndElement("GroupId", ConditionOp.Equal, group);
            if (!string.IsNullOrEmpty(counter))
                condition.AddAndElement("CounterId", ConditionOp.Equal, counter);
            SortSpec ss = SortSpec.Create<PlatPmGroupIncounter>("OrderId");
            return Builder.GetList<PlatPmGroupIncounter>(condition, ss);
        }		
		#endregion


        public PlatPmGroupIncounter() { }


        #region  Entity Members
        private int groupId;
        /// <summary>
        /// GroupId属性
        /// </summary>
        [FieldMap("group_id")]
        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        private string counterId;
        /// <summary>
        /// CounterId属性
        /// </summary>
        [FieldMap("counter_id")]
        public string CounterId
        {
            get { return counterId; }
            set { counterId = value; }
        }

        private int orderId;
        /// <summary>
        /// OrderId属性
        /// </summary>
        [FieldMap("order_id")]
        public int OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }
        #endregion
        /// <summary>
        /// Key is the counter id alone, so two rows for the same counter in different groups report
        /// the same Key.
        /// </summary>
        public string Key
        {
            get { return counterId; }
        }
    }
}
