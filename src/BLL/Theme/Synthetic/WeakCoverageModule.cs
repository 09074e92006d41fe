/*
 * Runs the weak-coverage analysis for the filtered objects and the analysis period, using
 * thresholds read from configuration. DoExecute builds a WeakOverParms from six config keys and
 * resolves IWeakOverAnalysis through ServiceLocator. It gives the analyzer the job's progress
 * listener and calls DoAnalysis with the filter, the full analysis time and the parameters. A
 * table with rows goes back in a data-set unit numbered 1; otherwise a plain unit numbered 2 with
 * no table is returned.
 */
using System.Drawing;

using Ralvitor.RNOP.Common.Jobs;

using RNOP.Framework.Attributes;
using RNOP.Framework;

using RNOP.UIDS.CDMA.BLL.Theme.WeakOver;
using RNOP.UIDS.Share.BLL.SyntheticAnalysis;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.BLL.Theme.Synthetic
{
	[ServiceImplementation(typeof(IModule), Name="WeakCoverage")]
	class WeakCoverageModule : AbstractModule<AnalysisContext>, IModule, IWorkComponent
	{
		public const string Description = "";
		public const string DisplayName = "弱覆盖分析";
		public const string ModuleKey = "WeakCoverage";
		public const string GroupName = "覆盖分析";

		public static string[] ResultCategories = new[]
		                                          	{
		                                          		"存在弱覆盖小区",
		                                          		"不存在弱覆盖小区"
		                                          	};

		/// <summary>
		/// The color array has two entries, matching the two result categories.
		/// </summary>
		public static ModuleInfo moduleInfo = new ModuleInfo(
			ModuleKey, 
			DisplayName, 
			GroupName,
			Description,
			null,
			ResultCategories,
			new[] { Color.Gray, Color.Gray },
			ModuleVisualStyles.Rounded,
			new byte[] { 1, 1, 1, 1 },
			Color.White,
			Color.LightSteelBlue,
			Color.Black);
			

		public WeakCoverageModule(IResultsCollection results)
			: base(moduleInfo, results)
		{

		}


		public override ResultUnit DoExecute()
		{
			var weakOverParms = GetParmsFromConfig();
			IWeakOverAnalysis analyzer=ServiceLocator.GetInstance<IWeakOverAnalysis>();
			analyzer.JobProgressListener = JobProgressListener;
			var table = analyzer.DoAnalysis(Context.ObjectFilter, Context.AnalysisTime, weakOverParms);
			
			// A null table and a table with no rows lead to the same result.
			if(table!=null && table.Rows.Count>0)
			{
				DataSetResultUnit unit = new DataSetResultUnit(moduleInfo, 1, new System.Data.DataSet());
				unit.Content.Tables.Add(table);
				
				table.TableName = DisplayName;
				return unit;
			}
			else
			{
				ResultUnit unit = new ResultUnit(moduleInfo, 2);
				return unit;
			}
		}

		private WeakOverParms GetParmsFromConfig()
		{
			WeakOverParms p=new WeakOverParms();
			// Each value is converted with ToString and float.Parse in the current culture, so a
			// non-numeric setting throws FormatException and stops the module.
			p.ATL_WeakOverThreshold = float.Parse(Config.Get("ATL_WeakOverThreshold").ToString());
			p.HW_WeakOverThreshold = float.Parse(Config.Get("HW_WeakOverThreshold").ToString());
			p.HW_WrongFps = float.Parse(Config.Get("HW_WrongFps").ToString());
			p.ShowWeakOverThreshold = float.Parse(Config.Get("ShowWeakOverThreshold").ToString());
			p.TORTAVIA_ForwardWrongFps = float.Parse(Config.Get("TORTAVIA_ForwardWrongFps").ToString());
			p.TORTAVIA_WeakOverThreshold = float.Parse(Config.Get("TORTAVIA_WeakOverThreshold").ToString());
			return p;
		}
	}
}
