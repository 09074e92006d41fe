using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Share.Model;


namespace ELVOLIX.UIDS.CDMA.DAL.BaseData
{
    [RNOP.Framework.Attributes.ServiceImplementation(typeof(ELVOLIX.UIDS.Share.DAL.BaseData.ICellData))]
    class CellDataImpl : ELVOLIX.UIDS.Share.DAL.BaseData.ICellData
    {
        #region ICellData 成员

        public MDataTable FindCells(ObjFilterShare filter)
        {
            return SectorData.FindSectors(filter);
        }

        #endregion

    }
}
