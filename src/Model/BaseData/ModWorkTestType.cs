/*
 * Maps rows of the test-type table to objects through the FieldMap attributes and offers static
 * lookups that all restrict CategoryId to 1. The list lookups sort by OrderId, returning either
 * every such type or the children of one parent. Lookup by name may return several rows, while
 * lookup by id returns an object only when exactly one row matches.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.Model.BaseData
{
    /// <summary>
    /// 表 mod_work_test_type 的实体类;
    /// 测试计划中的各种热点类型与属性;
    /// 该类依赖 UIDS 框架。
    /// </summary>
    [TableMap("mod_work_test_type", CacheScope.System)]
    public class ModWorkTestType
    {
 		private int categoryId;
		[FieldMap("CATEGORY_ID")]
		public int CategoryId
		{
			get { return categoryId; }
			set
			{
				categoryId = value;
			}
		}
		private int typeId;
		[FieldMap("TYPE_ID")]
		public int TypeId
		{
			get { return typeId; }
			set
			{
				typeId = value;
			}
		}
		private string typeCode;
		[FieldMap("TYPE_CODE")]
		public string TypeCode
		{
			get { return typeCode; }
			set
			{
				typeCode = value;
			}
		}
		private string typeName;
		[FieldMap("TYPE_NAME")]
		public string TypeName
		{
			get { return typeName; }
			set
			{
				typeName = value;
			}
		}
		private int parentId;
		[FieldMap("PARENT_ID")]
		public int ParentId
		{
			get { return parentId; }
			set
			{
				parentId = value;
			}
		}
		private int orderId;
		[FieldMap("ORDER_ID")]
		public int OrderId
		{
			get { return orderId; }
			set
			{
				orderId = value;
			}
		}
		private string remark;
		[FieldMap("REMARK")]
		public string Remark
		{
			get { return remark; }
			set
			{
				remark = value;
			}
		}

        #region 静态方法
        /// <summary>
        /// Resolved once from the service locator when the type is initialized, then shared by
        /// every static query.
        /// </summary>
        private static readonly IEntityBuilder Builder = Framework.ServiceLocator.GetInstance<IEntityBuilder>();

        public static IList<ModWorkTestType> GetHotPointTypesList()
        {
            QueryCondition condition = QueryCondition.Create<ModWorkTestType>();
            // Category 1 is fixed in every lookup, so rows of other categories are never returned.
            condition.AddAndElement("CategoryId", ConditionOp.Equal, 1);
            SortSpec sortSpec = SortSpec.Create<ModWorkTestType>("OrderId");

            return Builder.GetList<ModWorkTestType>(condition, sortSpec);
        }

        public static IList<ModWorkTestType> GetHotPointTypesList(int parentTypeId)
        {
            QueryCondition condition = QueryCondition.Create<ModWorkTestType>();
            condition.AddAndElement("CategoryId", ConditionOp.Equal, 1);
            condition.AddAndElement("ParentId", ConditionOp.Equal, parentTypeId);
            SortSpec sortSpec = SortSpec.Create<ModWorkTestType>("OrderId");

            return Builder.GetList<ModWorkTestType>(condition, sortSpec);
        }

        /// <summary>
        /// Returns a list because nothing here makes type names unique; no sort order is applied.
        /// </summary>
        public static IList<ModWorkTestType> GetHotPointType(string typeName)
        {
            QueryCondition condition = QueryCondition.Create<ModWorkTestType>();
            condition.AddAndElement("CategoryId", ConditionOp.Equal, 1);
    		condition.AddAndElement("TypeName", ConditionOp.Equal, typeName);
    		
            return Builder.GetList<ModWorkTestType>(condition);
        }

        public static ModWorkTestType GetHotPointType(int typeId)
        {
            QueryCondition condition = QueryCondition.Create<ModWorkTestType>();
            condition.AddAndElement("CategoryId", ConditionOp.Equal, 1);
            condition.AddAndElement("TypeId", ConditionOp.Equal, typeId);
            IList<ModWorkTestType> queryResult = Builder.GetList<ModWorkTestType>(condition);
            // Zero matches and duplicate matches both give null.
            if (queryResult.Count == 1) { return queryResult[0]; }
            return null;
        }
        #endregion

        #region 覆盖的重载 与转型 
        public override string ToString()
        {
            // Returns typeName directly, so a null name makes ToString throw
            // NullReferenceException.
            return typeName.ToString();
        }

        public override int GetHashCode()
        {
            // The hash code is the type id alone, so instances with the same id hash alike.
            return typeId;
        }
        #endregion
    }
}
