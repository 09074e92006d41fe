using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.BLL.Share.Utils
{
    /// <summary>
    /// 网元查找服务的基类：按名称查找MSC、BSC和基站，由各制式实现
    /// </summary>
    public abstract class BaseData
    {
        /// <summary>全部MSC</summary>
        public abstract MDataTable FindMsces();

        /// <summary>名称匹配的MSC</summary>
        public abstract MDataTable FindMsces(string name);

        /// <summary>地市内名称匹配的BSC</summary>
        public abstract MDataTable FindBsces(string name, int cityId);

        /// <summary>名称匹配的BSC</summary>
        public abstract MDataTable FindBsces(string name);

        /// <summary>名称匹配的基站</summary>
        public abstract MDataTable FindBtses(string name);

        /// <summary>地市内名称或OID匹配的基站</summary>
        public abstract MDataTable FindBtses(string name, int cityId);
    }
}
