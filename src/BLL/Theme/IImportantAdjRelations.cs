/*
 * Declares insert, read, update and delete operations on ImportantAdjRelationData records, plus
 * MDataTable queries by city, cell oids and an optional carrier frequency. A record is addressed
 * by a city id, a source oid and a target oid. Insert and Update accept either a ready data object
 * or a pair of CSector or CCarr objects. GetDataObject takes the same pair arguments but returns
 * the data object instead of a bool.
 */
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;
using Ralvitor.RNOP.Common.Jobs;
namespace RNOP.UIDS.CDMA.BLL.Theme
{
    public interface IImportantAdjRelations : IWorkComponent
    {
        bool IsAlreadyExists(int cityId, string oid, string tgtOid);
        ImportantAdjRelationData GetOneRelationData(int cityId, string oid, string tgtOid);
        bool Insert(ImportantAdjRelationData data);
        bool Insert(CSector srcSector, CSector tgtSector, string remark, bool isExtnbr, int borderType);
        bool Insert(CSector srcSector, CSector tgtSector, string remark);
        bool Insert(CCarr srcCarr, CCarr tgtCarr, string remark, bool isExtnbr, int borderType);
        bool Insert(CCarr srcCarr, CCarr tgtCarr, string remark);
        bool Update(ImportantAdjRelationData data);
        bool Delete(ImportantAdjRelationData data);
        bool Delete(int cityId, string oid, string tgtOid);
        ImportantAdjRelationData GetDataObject(CCarr srcCarr, CCarr tgtCarr, string remark,
                                       bool isExtnbr, int borderType);
        ImportantAdjRelationData GetDataObject(CSector srcSector, CSector tgtSector, string remark,
                                       bool isExtnbr, int borderType);
        bool Update(CCarr srcCarr, CCarr tgtCarr, string remark, bool isExtnbr, int borderType);
        bool Update(CSector srcSector, CSector tgtSector, string remark, bool isExtnbr, int borderType);
        MDataTable Query(int cityId, string[] cellOids, int? carrFreq);
        MDataTable QueryForUIGrid(int cityId, string[] cellOids, int? carrFreq);
        MDataTable QueryForUIGrid(int cityId);
        /// <summary>
        /// Takes no city id, so only the two oids identify the pair.
        /// </summary>
        bool IsExtern(string oid, string tgtOid);
        /// <summary>
        /// Unlike the other members, this method takes city ids as strings, so int ids must be
        /// converted before calling.
        /// </summary>
        bool IsBorderBts(string cityId, string tgtCityId);
        MDataTable QueryLostInAdjListForUIGrid(int cityId, int vendorId, ObjFilter objFilter, int? carrFreq);
        bool RemoveAll();
    }
}
