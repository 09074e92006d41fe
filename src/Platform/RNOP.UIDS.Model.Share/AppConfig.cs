/*
 * Maps the cfg_app_config key-value settings and reads them through the IEntityBuilder from
 * ServiceLocator: GetValue looks up one key, and Find filters by any mapped property.
 */
using System.Collections.Generic;
using RNOP.Framework;
using RNOP.UIDS.CustomObjects.Mapper;

namespace RNOP.UIDS.Model.Share
{
    /// <summary>
    /// 应用配置项（表cfg_app_config）：配置键和配置值
    /// </summary>
    [TableMap("cfg_app_config", CacheScope.Global)]
    public class AppConfig : IEntityWithKey
    {
        private static readonly IEntityBuilder Builder = ServiceLocator.GetInstance<IEntityBuilder>();

        /// <summary>
        /// 取配置键的值，没有该配置时返回null
        /// </summary>
        public static string GetValue(string appKey)
        {
            AppConfig config = Builder.GetOne<AppConfig>(appKey);
            // A missing key gives null, not an exception; Province.GetCurrent passes this value
            // straight to int.Parse.
            return config == null ? null : config.AppValue;
        }

        /// <summary>配置键</summary>
        /// <summary>
        /// 按属性和值查找配置
        /// </summary>
        public static IList<AppConfig> Find(string propertyName, object value)
        {
            // propertyName names a property of this class rather than a column, e.g.
            // Find("AppValue", "1") asks for every setting whose value is 1.
            return Builder.GetList<AppConfig>(QueryCondition.Create<AppConfig>(propertyName, value));
        }

        [FieldMap("app_key", IsKey = true)]
        public string AppKey { get; set; }

        /// <summary>配置值</summary>
        [FieldMap("app_value")]
        public string AppValue { get; set; }

        /// <summary>说明</summary>
        [FieldMap("remark")]
        public string Remark { get; set; }

        public string Key
        {
            get { return AppKey; }
        }
    }
}
