/*
 * Abstract base that meets INetworkElements by declaring every member abstract. Each technology
 * subclass must supply all table names, setup, synchronisation and converters itself. The base
 * adds no state or shared behaviour.
 */
using System;
using RNOP.UIDS.DAL.Share.BaseData;

namespace RNOP.UIDS.Share.Model.NetworkElements
{
    /// <summary>
    /// 网元的基类，各制式给出表名和实现
    /// </summary>
    public abstract class NetworkElementsBase : INetworkElements
    {
        public abstract string NetworkTypeName { get; }
        public abstract string OmcTableName { get; }
        public abstract string MscTableName { get; }
        public abstract string BscTableName { get; }
        public abstract string BtsTableName { get; }
        public abstract string CellTableName { get; }
        public abstract string CarrierTableName { get; }
        public abstract string RepeaterTableName { get; }
        public abstract string SiteRoomTableName { get; }
        public abstract string CellPerfTableName { get; }
        public abstract void SetupTableInfoObjects(GetTableInfoByName callback);
        /// <summary>
        /// Both synchronisation overloads must be implemented: one is driven by a force flag, the
        /// other by a timestamp.
        /// </summary>
        public abstract void DataSynchronization(string neName, bool isForce);
        public abstract void DataSynchronization(string neName, DateTime timeStamp);
        public abstract IElementData GetElementData(string levelName);
        public abstract string GetNeTypeName(Type type);
    }
}
