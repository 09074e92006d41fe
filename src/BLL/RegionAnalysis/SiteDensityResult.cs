/*
 * Holds one value per grid cell from a site density analysis and exposes it as a DataTable with
 * three columns: grid row, grid column and count. The table is built on the first read of
 * GridDataTable and cached, so later changes to the dictionary do not show in it.
 */
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.BLL.Share.GridStat;
namespace RNOP.UIDS.CDMA.BLL.RegionAnalysis
{
    /// <summary>
    /// 表示侍分析扇区密度的分析结果
    /// </summary>
    public class SiteDensityResult
    {

        private Dictionary<GridPoint, float> _girdList = null;
            
        private DataTable _dtGrid = null;

        public SiteDensityResult(Dictionary<GridPoint,float> gridList)
        {
            _girdList = gridList;
        }

        public Dictionary<GridPoint,float> GridList
        {
            get { return _girdList; }
        }

        public DataTable GridDataTable
        {
            get
            {
                if (_dtGrid == null) CreateDataTableFromGridList();
                return _dtGrid;
            }
        }

        private void CreateDataTableFromGridList()
        {
            _dtGrid = new DataTable();
            _dtGrid.Columns.Add("gridrow", typeof(int));
            _dtGrid.Columns.Add("gridcolumn", typeof(int));
            _dtGrid.Columns.Add("count", typeof(int));

            foreach (var pair in this.GridList)
            {
                // A key at row 2, column 5 becomes the table row (2, 5, value).
                _dtGrid.Rows.Add(pair.Key.Row, pair.Key.Column, pair.Value);
            }
        }
    }
}
