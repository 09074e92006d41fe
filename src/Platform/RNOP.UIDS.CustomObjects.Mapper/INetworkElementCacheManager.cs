/*
 * Declares loading a network-element type's current data, or its data as of a timestamp, as that
 * type's default.
 */
using System;

namespace RNOP.UIDS.CustomObjects.Mapper
{
    /// <summary>
    /// 网元实体的缓存：把一类网元的当前数据或某日的数据载入为该类网元的缺省数据
    /// </summary>
    public interface INetworkElementCacheManager
    {
        void LoadCurrentDataAsDefault(Type neType, bool isForce);
        void LoadDataAsDefault(Type neType, DateTime timeStamp);
    }
}
