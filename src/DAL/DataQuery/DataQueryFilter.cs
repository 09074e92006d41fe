using System;
using System.Collections.Generic;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.DAL.DataQuery
{
	/// <summary>
	/// Each constructor fills only one kind of criterion and leaves the other fields null.
	/// OperatorString stays null for the in-list, time and object filters.
	/// </summary>
	internal class DataQueryFilter
	{
		private readonly string[] fieldNames;
		private readonly object[] fieldValues;
		//设置objectid的过滤条件
		private readonly ObjFilter fieldObjFilter;
		//对数组的支持
		private readonly string[] oids;
		private readonly AlysTime alysTime;
		private readonly string operatorString;

		//this constructor create a OR in-list filter
		public DataQueryFilter(string fieldName, string[] oids)
		{
			this.fieldNames = new string[] { fieldName };
			this.oids = oids;
		}
		//时间过滤
		public DataQueryFilter(string fieldName, AlysTime alysTime)
		{
			this.fieldNames = new string[] { fieldName };
			this.alysTime = alysTime;
		}
		//this constructor create a single-record filter
		public DataQueryFilter(string fieldName, string operatorString, object fieldValue)
		{
			this.operatorString = operatorString;
			this.fieldNames = new string[] { fieldName };
			this.fieldValues = new object[] { fieldValue };
		}
		//this constructor create a single-record filter
		public DataQueryFilter(string fieldName, object[] fieldValues)
		{
			this.operatorString = "=";
			this.fieldNames = new string[] { fieldName };
			this.fieldValues = fieldValues;
		}
		//this constructor create a single-record filter
		public DataQueryFilter(string fieldName, object fieldValue)
		{
			this.operatorString = "=";
			this.fieldNames = new string[] { fieldName };
			if (fieldValue is Array)
			{
				//produce new array,,or there would be some wrong things
				Array valueArray = fieldValue as Array;
				// Copying into a new object array lets typed arrays such as int[] be stored. Later
				// changes to the caller's array also don't reach the filter.
				object[] newvalueArray = new object[valueArray.Length];
				valueArray.CopyTo(newvalueArray, 0);
				this.fieldValues = newvalueArray;
			}
			else
			{
				this.fieldValues = new object[] { fieldValue };
			}
		}
		//this constructor creates a field-value list filter
		public DataQueryFilter(string[] fieldNames, object[] fieldValues)
		{
			// Names and values are stored as given, and their lengths are not compared here.
			this.operatorString = "=";
			this.fieldNames = fieldNames;
			this.fieldValues = fieldValues;
		}
		//this constructor create a single-record filter
		public DataQueryFilter(string fieldName, ObjFilter objFilter)
		{
			this.fieldNames = new string[] { fieldName };
			this.fieldObjFilter = objFilter;
		}
		public string[] FieldNames
		{
			get { return fieldNames; }
		}

		public object[] FieldValues
		{
			get { return fieldValues; }
		}

		public ObjFilter ObjFilter 
		{
			get { return fieldObjFilter; }
		}
		public string[] Oids
		{
			get { return oids; }
		}
		public AlysTime AlysTime
		{
			get { return alysTime; }
		}
		public string OperatorString
		{
			get { return operatorString; }
		}
	}
}
