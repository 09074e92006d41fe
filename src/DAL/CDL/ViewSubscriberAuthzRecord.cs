/*
 * Maps rows of the mod_cdl_idprotection table to subscriber authorization records and provides
 * static helpers to read, upsert, count usage, toggle and delete them. Reads go through the
 * IEntityBuilder using the FieldMap attributes. Writes build SQL text directly, escaping quotes
 * with Escape and Quote. Equality and hashing depend only on UserId, which is also the entity key.
 */
using System;
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;
using RNOP.UIDS.DAL;

namespace RNOP.UIDS.CDMA.DAL.CDL
{
    /// <summary>
    /// CDL用户授权记录实体类，同时也是表映射类
    /// 
    /// 采用数据映射的方式，使缓存可以起作用。
    /// 调用实体进行数据映射的相关操作功能参考数据映射类IEntityBuilder。
    /// </summary>
    [TableMap(TableName, CacheScope.Identity)]
    public class ViewSubscriberAuthzRecord : IEntityWithKey
    {
        /// 实体类表的物理名称
        private const string TableName = "mod_cdl_idprotection";

        /// 用于映射实体类数据库操作类
        private static readonly IEntityBuilder EntityBuilder = ServiceLocator.GetInstance<IEntityBuilder>();

        #region Model字段
        private string _userId;
        private string _passcode;
        private DateTime? _expireDate;
        private int? _allowed;
        #endregion

        #region CRUD
        /// <summary>
        /// 获取所有结果
        /// </summary>
        /// <returns></returns>
        public static IList<ViewSubscriberAuthzRecord> GetAll()
        {
            // Results are sorted by UserId; the null filter asks the builder for every row.
            SortSpec sort = SortSpec.Create<ViewSubscriberAuthzRecord>("UserId");
            IList<ViewSubscriberAuthzRecord> result = EntityBuilder.GetList<ViewSubscriberAuthzRecord>(null, sort);
            return result;
        }

        /// <summary>
        /// (Identity Object) 以userId为检索字段获得一条记录
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static ViewSubscriberAuthzRecord GetByUserId(string userId)
        {
            // Looks the record up by its key, UserId.
            ViewSubscriberAuthzRecord model = EntityBuilder.GetOne<ViewSubscriberAuthzRecord>(userId);
            return model;
        }

        /// <summary>
        /// Builds an UPDATE when isUpdate is true, else an INSERT, from the same arguments: {1}
        /// quoted user id, {2} enabled as 1 or 0, {3} quoted passcode or NULL, {4} database date
        /// expression or NULL, {5} allowed usages or NULL, {6} usage count. Example: UserId o'k,
        /// enabled, no passcode, no expiry, no limit and count 0 gives VALUES
        /// (1,'o''k',NULL,NULL,NULL,0). An UPDATE also writes usage_count from the record,
        /// replacing the stored counter.
        /// </summary>
        private static string BuildDml(ViewSubscriberAuthzRecord record, bool isUpdate, IDbSqlHelper sqlHelper)
        {
            string dml = string.Format(
isUpdate
? @"UPDATE {0}
SET enabled={2},passcode={3},expire_date={4},allowed_usages={5},usage_count={6}
WHERE user_id={1}"
: @"INSERT INTO {0}
(enabled,user_id,passcode,expire_date,allowed_usages,usage_count)
VALUES ({2},{1},{3},{4},{5},{6})",
                TableName, Quote(record.UserId),
 //0-false, 1-true
                record.Enabled ? 1 : 0,
                //不能用空字符串,因为字符串类型只能为空或者非空
                (!string.IsNullOrEmpty(record.Passcode) ? Quote(record.Passcode) : "NULL"),
                (record.ExpireDate != null) ? sqlHelper.GetDateExpression(record.ExpireDate.Value) : "NULL",
                (record.AllowedUsages != null) ? record.AllowedUsages.Value.ToString() : "NULL",
                record.UsageCount);
            return dml;
        }

        /// <summary>
        /// 添加或更新
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public static bool AddOrUpdateRecord(ViewSubscriberAuthzRecord record)
        {
            IDatabase db = ServiceLocator.GetInstance<IDatabase>();
            string sqlQuery = string.Format("SELECT user_id FROM {0} WHERE user_id='{1}'", TableName, Escape(record.UserId));
            // A non-null scalar means a row with this user id already exists, which selects UPDATE
            // over INSERT.
            bool exist = (db.ExecuteScalar(sqlQuery) != null);

            string dml = BuildDml(record, exist, db.SqlHelper);
            int effected = db.ExecuteNonQuery(dml);
            // True only when exactly one row was written.
            return effected == 1;
        }

        /// <summary>
        /// 将记录条数加1.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static int IncreaseUsage(string userId)
        {
            // The increment happens in SQL, so the stored count rises without reading the record;
            // returns 0 when the user id has no row.
            var dml = string.Format("UPDATE {0} SET usage_count = usage_count+1 WHERE user_id = '{1}'", TableName, Escape(userId));
            var ib = ServiceLocator.GetInstance<IDatabase>();
            int result = ib.ExecuteNonQuery(dml);            

            return result;
        }

        /// <summary>
        /// 设置使用权限
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public static int SetUserEnabled(string userId, bool enabled)
        {
            // Stores 1 or 0, the same encoding BuildDml writes and the BoolIntToBool mapping
            // reads.
            string bitBool = enabled ? "1" : "0";
            var dml = string.Format("UPDATE {0} SET enabled = {2} WHERE user_id = '{1}'", TableName, Escape(userId), bitBool);
            var ib = ServiceLocator.GetInstance<IDatabase>();
            int result = ib.ExecuteNonQuery(dml);
            return result;
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static int DeleteRecord(string userId)
        {
            // Returns the number of rows removed, which is 0 when the id is absent.
            var dml = string.Format("DELETE FROM {0} WHERE user_id = '{1}'", TableName, Escape(userId));
            var ib = ServiceLocator.GetInstance<IDatabase>();
            int result = ib.ExecuteNonQuery(dml);
            return result;
        }
        #endregion

        #region Get/Set
        /// <summary>
        /// Defaults for a new record: enabled, with no recorded usage.
        /// </summary>
        private bool _enabled = true;
        private int _used = 0;

        /// <summary>
        /// 构造
        /// </summary>
        public ViewSubscriberAuthzRecord()
        {

        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="userId"></param>
        public ViewSubscriberAuthzRecord(string userId)
        {
            _userId = userId;
        }

        /// <summary>
        /// 是否启用
        /// </summary>
        [FieldMap("enabled", ConvertMethod = ConvertMethods.BoolIntToBool)]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// 身份标识
        /// </summary>
        [FieldMap(IsKey = true)]
        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// 口令
        /// </summary>
        [FieldMap]
        public string Passcode
        {
            get { return _passcode; }
            set { _passcode = value; }
        }

        /// <summary>
        /// 有效期
        /// </summary>
        [FieldMap]
        public DateTime? ExpireDate
        {
            get { return _expireDate; }
            set { _expireDate = value; }
        }

        /// <summary>
        /// 允许使用次数
        /// </summary>
        [FieldMap]
        public int? AllowedUsages
        { 
            get{return _allowed;}
            set{ _allowed=value;}
        }

        /// <summary>
        /// 实际使用次数
        /// </summary>
        [FieldMap]
        public int UsageCount
        {
            get { return _used; }
            set { _used = value; }
        }

        /// <summary>
        /// 标准IEntityWithKey接口
        /// </summary>
        public string Key { get { return UserId; } }
        #endregion

        #region equate

        /// <summary>
        /// Doubles single quotes so the value can sit inside a SQL string literal; null stays null.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static string Quote(string value)
        {
            // Wraps the escaped value in quotes; a null value gives the empty literal '' because
            // concatenating null adds nothing.
            return "'" + Escape(value) + "'";
        }

        /// <summary>
        /// 相等判断(相等,则表示相同身份标识)
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ViewSubscriberAuthzRecord other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Records are equal when their user ids are equal; two null ids count as equal.
            return Equals(other._userId, _userId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so instances of derived types never compare equal.
            if (obj.GetType() != typeof(ViewSubscriberAuthzRecord)) return false;
            return Equals((ViewSubscriberAuthzRecord)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses the same user id as Equals, with 0 for null; changing UserId while the
            // record sits in a hashed collection would misplace it.
            return (_userId != null ? _userId.GetHashCode() : 0);
        }
        #endregion
    }
}
