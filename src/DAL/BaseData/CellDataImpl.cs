/*
 * Implements the shared cell-data service interface. It answers cell lookups by passing the filter
 * unchanged to the sector query and returning that table.
 */
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;


namespace RNOP.UIDS.CDMA.DAL.BaseData
{
    [RNOP.Framework.Attributes.ServiceImplementation(typeof(RNOP.UIDS.Share.DAL.BaseData.ICellData))]
    class CellDataImpl : RNOP.UIDS.Share.DAL.BaseData.ICellData
    {
        #region ICellData 成员

        public MDataTable FindCells(ObjFilterShare filter)
        {
            return SectorData.FindSectors(filter);
        }

        #endregion

    }
}
