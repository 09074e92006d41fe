/*
 * Contract for one network technology's elements. It covers the table name for each element level,
 * a setup step given a table-info callback, and synchronisation of a named element, either forced
 * or from a timestamp. It also provides per-level value converters of type IElementData.
 */
using System;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.Share.Model.NetworkElements
{
    /// <summary>
    /// 一种制式的网元：各级网元表名、网元数据时间和同步、级别的数据转换
    /// </summary>
    public interface INetworkElements
    {
        string NetworkTypeName { get; }
        string OmcTableName { get; }
        string MscTableName { get; }
        string BscTableName { get; }
        string BtsTableName { get; }
        string CellTableName { get; }
        string CarrierTableName { get; }
        string RepeaterTableName { get; }
        string SiteRoomTableName { get; }
        string CellPerfTableName { get; }
        void SetupTableInfoObjects(GetTableInfoByName callback);
        void DataSynchronization(string neName, bool isForce);
        void DataSynchronization(string neName, DateTime timeStamp);
        IElementData GetElementData(string levelName);
        string GetNeTypeName(Type type);
    }
}
