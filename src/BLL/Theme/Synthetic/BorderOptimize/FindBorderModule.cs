/*
 * A workflow step that widens the user's selected cells to border cells within a configured
 * distance. It replaces the context's cell filter with the cells it found, so later modules in the
 * flow work on the wider set. It returns the found-cells table with the continue command.
 */
using System;
using System.Data;
using System.Drawing;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.BLL.Theme.BorderOptimize;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;

namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic.BorderOptimize
{
    [ServiceImplementation(typeof(IModule), Name = ModuleKey)]
    public class FindBorderModule : AbstractModule<AnalysisContext>, IModule
    {
        #region IModuleInfo 属性描述

        public const String ModuleKey = "FindBorderModule";

        public const String DisplayName = "扩展边界基站";

        public const string GroupName = "边界优化";

        public const String Description = "在用户选定的边界小区基础上查找站距在2KM之内或者2KM之外最近的基站，作为边界优化的网元。";

        public const Image Icon = null;

        public static string[] ResultCategories = new String[] { "继续执行" };

        public static ModuleInfo moduleInfo = new ModuleInfo(
            ModuleKey, DisplayName, GroupName, Description, Icon,
            ResultCategories,
            new Color[] { Color.Gray, Color.Gray },
            ModuleVisualStyles.Rectangle, new byte[] { 1, 1, 1, 1 }, Color.White, Color.LightSteelBlue, Color.Black
            );

        #endregion

        public FindBorderModule(IResultsCollection results)
            : base(moduleInfo, results)
        {

        }

        public override ResultUnit DoExecute()
        {
            // The BorderInRange setting is read as an object and parsed as float; a missing or
            // non-numeric value throws.
            float stationDistance = float.Parse(Config.Get("BorderInRange").ToString());
            // Only the first city in the filter is used.
            int cityId = (int)Context.ObjectFilter.CityID[0];
            DataTable boundaryTable = new DataTable("边界小区列表");
            // The table is passed by ref, so the finder can fill or replace it before it is
            // returned.
            string[] boundaryCells = FindBorderCells.FindInRangeCells(cityId, Context.ObjectFilter.CellOid, stationDistance, true, ref boundaryTable);
            Context.ObjectFilter.CellOid = boundaryCells;
            // The object initializer adds boundaryTable to the new DataSet's Tables collection.
            return new DataSetResultUnit(moduleInfo, COMMAND_CONTINUE, new DataSet())
            {
                Content = { Tables = { boundaryTable } },
                ResultDescription = "边界小区列表"
            };
        }
    }
}
