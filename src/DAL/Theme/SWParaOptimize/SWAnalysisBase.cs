/*
 * Analyses the search window for sectors from per-call delay samples: subclasses implement
 * GetSWAnalysisResult, and the shared helpers here build SQL for call-detail rows (GetCdlSql) and
 * for the current parameter snapshot (GetSectorSWParas), then turn each sector's delays into
 * statistics and advised window values. The first FormatTable overload walks the parameter
 * dictionary, runs Compute once on a sector's active delays and once on its candidate delays, and
 * writes a detail row, a result row and per-sector chart tables into the DataSet. Delays are
 * turned into window values through a sorted lookup that GetSWValue loads lazily and caches for
 * the instance. The second FormatTable overload acts only on the named tables the first one adds,
 * filling missing candidate advice from active advice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;

using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.UIDS.BLL.Share.Utils;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.BLL.BaseData;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;
using Ralvitor.RNOP.Common;

namespace RNOP.UIDS.CDMA.DAL.Theme.SWParaOptimize
{
	internal abstract class SWAnalysisBase : IWorkComponent
	{
		/// <summary>
		/// Backing field for JobProgressListener; while it is null the getter asks ServiceLocator
		/// again on every access instead of storing the result.
		/// </summary>
		private IJobProgressListener _progressListener;

		/// <summary>
		/// Maps a delay upper bound to a window value, in ascending key order. Null means not
		/// loaded yet or the last load failed, so GetSWValue retries the load on its next call; an
		/// empty list that loaded without error is not reloaded.
		/// </summary>
		private SortedList<double, int> slSWDelayComparison;

		public IJobProgressListener JobProgressListener
        {
            get
            {
                if (_progressListener == null)
                {
                    return ServiceLocator.GetInstance<IJobProgressListener>();
                }
                return _progressListener;
            }
            set
            {
                _progressListener = value;
            }
        }

		public abstract DataSet GetSWAnalysisResult(int cityId, ObjFilter objFilter, AlysTime alysTime, double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, double minGene, double nearAddValue);

		/// <summary>
		/// Returns the value of the smallest key that is not below Delay, or the value of the
		/// largest key when Delay exceeds every key, and -1 when the lookup could not be built or
		/// is empty. Example with keys 4→1, 6→2, 8→3: Delay 5 gives 2, Delay 8 gives 3, Delay 12
		/// gives 3.
		/// </summary>
		public int GetSWValue(double Delay)
		{
			int swValue = -1;
			if (this.slSWDelayComparison == null)
			{
				this.SetComparison();
			}
			if ((this.slSWDelayComparison != null) && (this.slSWDelayComparison.Count != 0))
			{
				bool beyondLast = true;
				// SortedList enumerates keys in ascending order, so the first match is the
				// tightest bound.
				foreach (KeyValuePair<double, int> keyValuePair in this.slSWDelayComparison)
				{
					if (Delay <= keyValuePair.Key)
					{
						swValue = keyValuePair.Value;
						beyondLast = false;
						break;
					}
				}
				if (beyondLast)
				{
					swValue = this.slSWDelayComparison.Values[this.slSWDelayComparison.Count - 1];
				}
				return swValue;
			}
			return swValue;
		}

		/// <summary>
		/// Builds the lookup from the "SWAnalysis" config items, taking ItemValue as the delay
		/// bound and ItemText as the window value.
		/// </summary>
		private void SetComparison()
		{
			try
			{
				this.slSWDelayComparison = new SortedList<double, int>();
				
					IList<ModCommCfgData> list = ModCommCfgData.GetPlatParaAttrDefList("SWAnalysis");
					if ((list != null) && (list.Count > 0))
					{
						foreach (ModCommCfgData commData in list)
						{
							try
							{
								// An item that does not parse, or that repeats a bound already
								// added (SortedList.Add throws on a duplicate key), is skipped so
								// the remaining items still load.
								this.slSWDelayComparison.Add(double.Parse(commData.ItemValue), int.Parse(commData.ItemText));
							}
							catch
							{
							}
						}
					}
			}
			catch (Exception ex)
			{
				LogHandle.Error(ex.Message, ex);
				// Setting the field back to null makes GetSWValue try the load again on its next
				// call.
				this.slSWDelayComparison = null;
			}
		}

		/// <summary>
		/// Schema of the summary table, one row per sector; FormatTable writes these exact column
		/// names and the second FormatTable overload finds the table by its name.
		/// </summary>
		public MDataTable GetOptimizeResultTable()
		{
			MDataTable table = new MDataTable("DTSWAnalysisResult");
			table.Columns.Add("oid", typeof(string));
			table.Columns.Add("lcName", typeof(string));
			
			table.Columns.Add("curActValue", typeof(int));
			table.Columns.Add("adviceActValue", typeof(int));
			table.Columns.Add("remarkAct", typeof(string));
			table.Columns.Add("curCandValue", typeof(int));
			table.Columns.Add("adviceCandValue", typeof(int));
			table.Columns.Add("remarkCand", typeof(string));
			
			table.SetupCaptions();
            return table;
		}

		/// <summary>
		/// Schema of the detail table handed to the first FormatTable overload; the max, min,
		/// average and 95–99 percentile columns are strings shaped as "delay(window value)".
		/// </summary>
		public MDataTable GetResultTable()
		{
			MDataTable table = new MDataTable("DTSWAnalysis");
			table.Columns.Add("oid", typeof(string));
			table.Columns.Add("lcName", typeof(string));
			table.Columns.Add("relatedBsc", typeof(string));
			
			table.Columns.Add("pn", typeof(int));
			table.Columns.Add("srchWinA", typeof(int));
			table.Columns.Add("remarkAct", typeof(string));
			table.Columns.Add("adviceActValue", typeof(int));
			table.Columns.Add("actMaxValue", typeof(string));
			table.Columns.Add("actMinValue", typeof(string));
			table.Columns.Add("actAvgValue", typeof(string));
			table.Columns.Add("actScale95", typeof(string));
			table.Columns.Add("actScale96", typeof(string));
			table.Columns.Add("actScale97", typeof(string));
			table.Columns.Add("actScale98", typeof(string));
			table.Columns.Add("actScale99", typeof(string));
			
			table.Columns.Add("srchWinN", typeof(int));
			table.Columns.Add("remarkCand", typeof(string));
			table.Columns.Add("adviceCandValue", typeof(int));
			table.Columns.Add("candMaxValue", typeof(string));
			table.Columns.Add("candMinValue", typeof(string));
			table.Columns.Add("candAvgValue", typeof(string));
			table.Columns.Add("candScale95", typeof(string));
			table.Columns.Add("candScale96", typeof(string));
			table.Columns.Add("candScale97", typeof(string));
			table.Columns.Add("candScale98", typeof(string));
			table.Columns.Add("candScale99", typeof(string));
			
			table.SetupCaptions();
			return table;
		}

		/// <summary>
		/// Chart table that the first AddChartTable overload fills, keyed by the "scal" column.
		/// </summary>
		public MDataTable GetChartTable(string tableName)
		{
			MDataTable table = new MDataTable(tableName);
			table.Columns.Add("scal", typeof(string));
			table.Columns.Add("actValue", typeof(double));
			table.Columns.Add("candValue", typeof(double));
			return table;
		}

		/// <summary>
		/// Per-window-value count table, one row for each window value from 0 to 15 that occurs.
		/// </summary>
		public MDataTable GetStatChartTable(string tableName)
		{
			MDataTable table = new MDataTable(tableName);
			table.Columns.Add("winValue", typeof(string));
			table.Columns.Add("actValue", typeof(double));
			table.Columns.Add("candValue", typeof(double));
			return table;
		}

		/// <summary>
		/// Cumulative percentage table that parallels the count table, row by row.
		/// </summary>
		public MDataTable GetConstringencyChartTable(string tableName)
		{
			MDataTable table = new MDataTable(tableName);
			table.Columns.Add("scale", typeof(string));
			table.Columns.Add("actValue", typeof(double));
			table.Columns.Add("candValue", typeof(double));
			return table;
		}

		/// <summary>
		/// Reads the parameter snapshot at timeStamp for the filtered sectors, keyed by oid. It
		/// returns an empty dictionary when no "SWPara_" config exists for the vendor, a partial
		/// one when the job is aborted, and null on any failure.
		/// </summary>
		public Dictionary<string, SectorSWPara> GetSectorSWParas(int vendorId, ObjFilter objFilter, DateTime timeStamp)
		{
			Dictionary<string, SectorSWPara> dictionary = new Dictionary<string, SectorSWPara>();
			string tmpSectorTable = null;
			try
			{
				JobProgressListener.ReportWorkProgress("正在准备查询历史参数设置情况...");
				string sql = "select oid";
				string name = "SWPara_" + vendorId;
				IList<ModCommCfgData> platParaAttrDefList = ModCommCfgData.GetPlatParaAttrDefList(name);
				string tableName = null;
				if (platParaAttrDefList == null || platParaAttrDefList.Count == 0)
					return dictionary;
				PlatParaAttrDef platParaAttrDef;
				// Each config item's ItemValue is a parameter definition id; its field is selected
				// under the alias ItemText, and that alias is the column name read from the reader
				// below. The table name comes from the first definition that resolves.
				foreach (ModCommCfgData modCommCfgData in platParaAttrDefList)
				{
					platParaAttrDef = PlatParaAttrDef.GetById(modCommCfgData.ItemValue);
					if (platParaAttrDef !=null)
					{
                        sql = sql + "," + platParaAttrDef.FieldName + " as \"" + modCommCfgData.ItemText + "\"";
						if (string.IsNullOrEmpty(tableName))
						{
							tableName = platParaAttrDef.TableName;
						}
					}
				}
				sql = sql + " from " + tableName + " a";
				// Filter precedence: a BSC filter wins over a cell filter, and the city filter is
				// used only when neither is set.
				if (objFilter.BscOid != null && objFilter.BscOid.Length > 0)
				{
					sql = sql + " where " + objFilter.GetNeCellWhere();
				}
				else if (objFilter.CellOid != null && objFilter.CellOid.Length > 0)
				{
					// Up to three cells go inline into the where clause; with four or more, the
					// oids are saved to a temporary table and joined, and the finally block drops
					// that table.
					if (objFilter.CellOid.Length < 4)
					{
						sql = sql + " where " + objFilter.GetNeCellWhere();
					}
					else
					{
						tmpSectorTable = AdoNetHelper.Instance.SaveMiddleTempTable(objFilter.CellOid, "tmp_oid", "sector");
						sql = sql + "," + tmpSectorTable + " b where a.oid=b.tmp_oid";
					}
				}
				else
				{
					// Only the first entry of CityID is applied.
					sql = sql + " where city_id=" + objFilter.CityID[0];
				}
				// Each branch above ends inside a where clause, so the time condition can always
				// be appended with " and".
				string querySql = sql + " and a.time_stamp=" + AdoNetHelper.Instance.GetDateExpression(timeStamp);
				int recordCount = 0;
				using (DbDataReader dataReader = AdoNetHelper.Instance.GetDataReader(querySql))
				while (dataReader.Read())
				{
					// An abort returns the rows read so far; the finally block still runs and
					// drops any temporary table.
					if (JobProgressListener.CheckPauseAndAbort())
					{
						return dictionary;
					}
					SectorSWPara sectorSWPara = new SectorSWPara();
					sectorSWPara.Oid = dataReader["oid"].ToString();
					// Each field sits in its own try block, so a missing column or a value that
					// fails to convert leaves only that property unset.
					try
					{
						if (dataReader["pn"] != DBNull.Value)
						{
							sectorSWPara.Pn = Convert.ToInt32(dataReader["pn"]);
						}
					}
					catch
					{
					}
					try
					{
						if (dataReader["pn_inc"] != DBNull.Value)
						{
							sectorSWPara.PnInc = Convert.ToInt32(dataReader["pn_inc"]);
						}
					}
					catch
					{
					}
					try
					{
						if (dataReader["srch_win_a"] != DBNull.Value)
						{
							sectorSWPara.SwaValue = Convert.ToInt32(dataReader["srch_win_a"]);
						}
					}
					catch
					{
					}
					try
					{
						if (dataReader["srch_win_n"] != DBNull.Value)
						{
							sectorSWPara.SwnValue = Convert.ToInt32(dataReader["srch_win_n"]);
						}
					}
					catch
					{
					}
					// When an oid appears more than once, the row read last replaces the earlier
					// one.
					if (dictionary.ContainsKey(sectorSWPara.Oid))
					{
						dictionary[sectorSWPara.Oid] = sectorSWPara;
					}
					else
					{
						dictionary.Add(sectorSWPara.Oid, sectorSWPara);
					}
					// The count is reported before the increment, so the first message says 0
					// records.
					JobProgressListener.ReportWorkProgress("正在准备查询历史参数设置情况，己经获取记录 " + recordCount + " 条记录");
					++recordCount;
				}
			}
			catch (Exception ex)
			{
				LogHandle.Error(ex.Message);
				return null;
			}
			finally
			{
				// Runs on every exit path, including the early returns and the exception path; a
				// failure to drop the table is ignored.
				if (!string.IsNullOrEmpty(tmpSectorTable))
				{
					try
					{
						AdoNetHelper.Instance.DeleteMiddleTempTable(tmpSectorTable);
					}
					catch
					{
					}
				}
			}
			JobProgressListener.ReportWorkProgress("历史参数设置情况查询完成");
			return dictionary;
		}

		/// <summary>
		/// The mapped id replaces the "[cityId]" placeholder in call-detail table names in
		/// GetCdlSql.
		/// </summary>
		public int GetMapCityId(int cityId)
		{
			return RNOP.UIDS.CDMA.Model.BaseData.CdlCfgTableCityMapping.GetMappedCityId(cityId);
		}

		/// <summary>
		/// Produces one detail row in table (built by GetResultTable) and one summary row in a new
		/// result table for each sector in dicSwPara, so sectors that have delays but no parameter
		/// row are left out. Both tables join dataSet only after the loop, so on abort neither is
		/// added, although chart tables from sectors already handled remain.
		/// </summary>
		public void FormatTable(DataSet dataSet, DataTable table, IDictionary<string, List<double>> dicActDelay, IDictionary<string, List<double>> dicCandDelay, Dictionary<string, SectorSWPara> dicSwPara, double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, double minGene)
		{
			MDataTable maDataTable = GetOptimizeResultTable();
			// Kept as a double so done / sp is a fractional ratio rather than an integer division.
			double sp = dicSwPara.Count;
			double done = 0.0;
			foreach (SectorSWPara sectorSWPara in dicSwPara.Values)
			{
				if (JobProgressListener.CheckPauseAndAbort())
				{
					return;
				}
				DataRow dataRow1 = table.NewRow();
				DataRow row = maDataTable.NewRow();
				dataRow1["oid"] = sectorSWPara.Oid;
				dataRow1["lcName"] = SectorData.GetName(sectorSWPara.Oid);
				dataRow1["relatedBsc"] = BscData.GetName(SectorData.GetBscOid(sectorSWPara.Oid));
			
				if (sectorSWPara.Pn.HasValue)
					dataRow1["pn"] = sectorSWPara.Pn;
				if (sectorSWPara.SwaValue.HasValue)
				{
					row["curActValue"] = sectorSWPara.SwaValue;
					dataRow1["srchWinA"] = sectorSWPara.SwaValue;
				}
				if (sectorSWPara.SwnValue.HasValue)
				{
					dataRow1["srchWinN"] = sectorSWPara.SwnValue;
					row["curCandValue"] = sectorSWPara.SwnValue;
				}
				Dictionary<int, int> dicStatValue1 = new Dictionary<int, int>();
				Dictionary<int, int> dicStatValue2 = new Dictionary<int, int>();
				row["oid"] = dataRow1["oid"];
				row["lcName"] = dataRow1["lcName"];
				if (dicActDelay.ContainsKey(sectorSWPara.Oid))
				{
					double maxValue = 0.0;
					double minValue = 0.0;
					double avgValue = 0.0;
					// -1 marks "no advice"; Compute keeps it when the sector has no current value
					// or Compute fails before giving advice.
					double adviceValue = -1.0;
					string remark = "";
					Dictionary<int, double> dictionary = new Dictionary<int, double>();
					// Compute sorts the caller's delay list in place, so the lists in dicActDelay
					// are reordered.
					this.Compute(dicActDelay[sectorSWPara.Oid], dictionary, dicStatValue1, ref maxValue, ref minValue, ref avgValue, sectorSWPara.SwaValue, ref adviceValue, ref remark, winValueScale, maxMultiple, maxGene, minWinValue, minDensityScale, minGene);
					dataRow1["actMaxValue"] = maxValue.ToString() + "(" + this.GetSWValue(maxValue) + ")";
					dataRow1["actMinValue"] = minValue.ToString() + "(" + this.GetSWValue(minValue) + ")";
					dataRow1["actAvgValue"] = avgValue.ToString() + "(" + this.GetSWValue(avgValue) + ")";
					if (dictionary.ContainsKey(95))
						dataRow1["actScale95"] = dictionary[95].ToString() + "(" + this.GetSWValue(dictionary[95]) + ")";
					if (dictionary.ContainsKey(96))
						dataRow1["actScale96"] = dictionary[96].ToString() + "(" + this.GetSWValue(dictionary[96]) + ")";
					if (dictionary.ContainsKey(97))
						dataRow1["actScale97"] = dictionary[97].ToString() + "(" + this.GetSWValue(dictionary[97]) + ")";
					if (dictionary.ContainsKey(98))
						dataRow1["actScale98"] = dictionary[98].ToString() + "(" + this.GetSWValue(dictionary[98]) + ")";
					if (dictionary.ContainsKey(99))
						dataRow1["actScale99"] = dictionary[99].ToString() + "(" + this.GetSWValue(dictionary[99])+ ")";
					row["remarkAct"] = remark;
					dataRow1["remarkAct"] = remark;
					if (adviceValue > -1.0)
					{
						row["adviceActValue"] = adviceValue;
						// The detail table caps the advised value at 15 while the summary table
						// keeps it uncapped; an advice of 18 shows as 15 and 18.
						dataRow1["adviceActValue"] = adviceValue > 15.0 ? 15.0 : adviceValue;
					}
				}
				if (dicCandDelay.ContainsKey(sectorSWPara.Oid))
				{
					double maxValue = 0.0;
					double minValue = 0.0;
					double avgValue = 0.0;
					double adviceValue = -1.0;
					string remark = "";
					Dictionary<int, double> dictionary = new Dictionary<int, double>();
					this.Compute(dicCandDelay[sectorSWPara.Oid], dictionary, dicStatValue2, ref maxValue, ref minValue, ref avgValue, sectorSWPara.SwnValue, ref adviceValue, ref remark, winValueScale, maxMultiple, maxGene, minWinValue, minDensityScale, minGene);
					dataRow1["candMaxValue"] = maxValue.ToString() + "(" + this.GetSWValue(maxValue) + ")";
					dataRow1["candMinValue"] = minValue.ToString() + "(" + this.GetSWValue(minValue) + ")";
					dataRow1["candAvgValue"] = avgValue.ToString() + "(" + this.GetSWValue(avgValue) + ")";
					if (dictionary.ContainsKey(95))
						dataRow1["candScale95"] = dictionary[95].ToString() + "(" + this.GetSWValue(dictionary[95]) + ")";
					if (dictionary.ContainsKey(96))
						dataRow1["candScale96"] = dictionary[96].ToString() + "(" + this.GetSWValue(dictionary[96]) + ")";
					if (dictionary.ContainsKey(97))
						dataRow1["candScale97"] = dictionary[97].ToString() + "(" + this.GetSWValue(dictionary[97]) + ")";
					if (dictionary.ContainsKey(98))
						dataRow1["candScale98"] = dictionary[98].ToString() + "(" + this.GetSWValue(dictionary[98]) + ")";
					if (dictionary.ContainsKey(99))
						dataRow1["candScale99"] = dictionary[99].ToString() + "(" + this.GetSWValue(dictionary[99]) + ")";
					row["remarkCand"] = remark;
					dataRow1["remarkCand"] = remark;
					if (adviceValue > -1.0)
					{
						row["adviceCandValue"] = adviceValue;
						dataRow1["adviceCandValue"] = adviceValue > 15.0 ? 15.0 : adviceValue;
					}
				}
				maDataTable.Rows.Add(row);
				// The chart tables are named after the oid, giving "<oid>_stat" and
				// "<oid>_constringe".
				this.AddChartTable(dataSet, dicStatValue1, dicStatValue2, 0, sectorSWPara.Oid);
				table.Rows.Add(dataRow1);
				// The ratio is taken before done is incremented, so it reports the sectors already
				// finished; the 100 after the loop covers the last one.
				JobProgressListener.ReportWorkProgress("正在计算搜索窗大小，己经完成" + (done / sp).ToString("0.00%"), (int) (done / sp * 100.0));
				++done;
			}
			JobProgressListener.ReportWorkProgress("正在计算搜索窗大小，己经完成100", 100);
			dataSet.Tables.Add(table);
			dataSet.Tables.Add(maDataTable);
		}

		/// <summary>
		/// For each row that has active advice but no candidate advice, sets candidate advice to
		/// the active value plus nearAddValue, capped at 15. Example: active 9 with nearAddValue 2
		/// gives 11, and active 14 with 3 gives 15. On an exception the error is logged and rows
		/// updated before it keep their new values.
		/// </summary>
		public void FormatTable(DataSet dataSet, double nearAddValue)
		{
			try
			{
				if (dataSet.Tables.Contains("DTSWAnalysisResult"))
				{
					foreach (DataRow row in dataSet.Tables["DTSWAnalysisResult"].Rows)
					{
						if ((row["adviceActValue"] != DBNull.Value) && (row["adviceCandValue"] == DBNull.Value))
						{
							double adviceCandValue = Convert.ToInt32(row["adviceActValue"]) + nearAddValue;
							if (adviceCandValue > 15.0)
							{
								adviceCandValue = 15.0;
							}
							row["adviceCandValue"] = adviceCandValue;
						}
					}
				}
				if (dataSet.Tables.Contains("DTSWAnalysis"))
				{
					foreach (DataRow row2 in dataSet.Tables["DTSWAnalysis"].Rows)
					{
						if ((row2["adviceActValue"] != DBNull.Value) && (row2["adviceCandValue"] == DBNull.Value))
						{
							double adviceCandValue = Convert.ToInt32(row2["adviceActValue"]) + nearAddValue;
							if (adviceCandValue > 15.0)
							{
								adviceCandValue = 15.0;
							}
							row2["adviceCandValue"] = adviceCandValue;
						}
					}
				}
			}
			catch (Exception exception)
			{
				LogHandle.Error(exception.Message, exception);
			}
		}

		/// <summary>
		/// Sorts lstChip in place, takes max and min from the ends, maps each truncated delay to a
		/// window value and counts it in dicStatValue, averages the truncated delays to 4 decimals
		/// and records the 95–99 percentiles. When curValue is set it then compares a window value
		/// chosen by winValueScale with curValue to set remark and adviceValue. A null or empty
		/// list leaves every output untouched.
		/// </summary>
		public void Compute(List<double> lstChip, IDictionary<int, double> dicScaleValue, IDictionary<int, int> dicStatValue, ref double maxValue, ref double minValue, ref double avgValue, int? curValue, ref double adviceValue, ref string remark, double winValueScale, double maxMultiple, double maxGene, double minWinValue, double minDensityScale, double minGene)
		{
			if ((lstChip != null) && (lstChip.Count != 0))
			{
				try
				{
					lstChip.Sort();
					maxValue = lstChip[lstChip.Count - 1];
					minValue = lstChip[0];
					double chipSum = 0.0;
					List<int> list = new List<int>();
					foreach (double chip in lstChip)
					{
						// The cast truncates toward zero, so 7.9 counts as 7 for both the window
						// value and the average, while max, min and the percentiles keep the raw
						// delays.
						int key = (int) chip;
						int sWValue = this.GetSWValue(key);
						list.Add(sWValue);
						if (dicStatValue.ContainsKey(sWValue))
						{
							dicStatValue[sWValue]++;
						}
						else
						{
							// When a window value first appears, zero counts are added for each
							// lower value down to 0 until a key already present is reached, so the
							// chart gets a gap-free range; a first value of 3 in an empty
							// dictionary adds 3:1, 2:0, 1:0 and 0:0. A value of -1 is added alone.
							int offset = 1;
							dicStatValue.Add(sWValue, 1);
							while ((sWValue != 0) && ((sWValue - offset) >= 0))
							{
								if (dicStatValue.ContainsKey(sWValue - offset))
								{
									break;
								}
								dicStatValue.Add(sWValue - offset, 0);
								offset++;
							}
						}
						chipSum += key;
					}
					avgValue = Math.Round(chipSum / ((double) lstChip.Count), 4);
					// percent is truncated from a scale built up by repeated addition of 0.01, and
					// the ContainsKey check stops a repeated percent from throwing on Add. With 40
					// delays, 0.95 gives index 38, the 39th smallest value.
					for (double scale = 0.95; scale <= 1.0; scale += 0.01)
					{
						int index = (int) Math.Round((double) (((double) lstChip.Count) * scale), 1);
						int percent = (int) (scale * 100.0);
						if (!dicScaleValue.ContainsKey(percent))
						{
							// At a scale of 1.0 the index equals Count, so it is moved back to the
							// last element.
							if (index == lstChip.Count)
							{
								index--;
							}
							dicScaleValue.Add(percent, lstChip[index]);
						}
					}
					if (curValue.HasValue && (list.Count != 0))
					{
						int winIndex = 0;
						// The list follows the sorted delay order. A scale below 1 picks position
						// count*scale+1, truncated and clamped to the last index: 20 values at 0.9
						// give 19, the last element.
						if (winValueScale >= 1.0)
						{
							winIndex = list.Count - 1;
						}
						else
						{
							winIndex = (int) ((list.Count * winValueScale) + 1.0);
						}
						if (winIndex >= list.Count)
						{
							winIndex = list.Count - 1;
						}
						double winValue = list[winIndex];
						// A window value of 0 is raised to 1 so that multiplying it by maxMultiple
						// or maxGene does not give 0.
						if (winValue == 0.0)
						{
							winValue = 1.0;
						}
						// Example: winValue 4, maxMultiple 2 and current 10 give 8 < 10, so advice
						// is 4*maxGene rounded half up, which is 6 when maxGene is 1.5. Otherwise
						// a winValue above current takes the second branch with minGene.
						if (((int) ((winValue * maxMultiple) + 0.5)) < curValue.Value)
						{
							remark = "当前设置过大";
							adviceValue = (int) ((winValue * maxGene) + 0.5);
						}
						else if (winValue > curValue.Value)
						{
							remark = "当前设置过小";
							adviceValue = (int) ((winValue * minGene) + 0.5);
						}
						else
						{
							// When the window value equals the current setting, values in
							// [winValue-minWinValue, winValue] are counted, with the lower end
							// floored at 0. If their share exceeds minDensityScale the setting is
							// treated like the second branch. Example: current 6 and minWinValue 2
							// count values 4 to 6; with 30 of 40 values there and minDensityScale
							// 0.5, advice is (4+2)*minGene rounded.
							if (winValue == curValue.Value)
							{
								winValue -= minWinValue;
								if (winValue < 0.0)
								{
									winValue = 0.0;
								}
								list.Sort();
								double nearCount = 0.0;
								foreach (int key in list)
								{
									if ((key >= winValue) && (key <= (winValue + minWinValue)))
									{
										nearCount += 1.0;
									}
								}
								if ((nearCount / ((double) list.Count)) > minDensityScale)
								{
									if (winValue == 0.0)
									{
										winValue = 1.0;
									}
									remark = "当前设置过小";
									adviceValue = (int) (((winValue + minWinValue) * minGene) + 0.5);
									// Returning here keeps the final branch from overwriting this
									// remark and advice.
									return;
								}
							}
							remark = "当前设置正常";
							// The current value itself becomes the advice, so FormatTable still
							// applies its 15 cap and the -1 check to it.
							adviceValue = (double) curValue;
						}
					}
				}
				catch (Exception exception)
				{
					Console.WriteLine(exception.Message);
				}
			}
		}

		/// <summary>
		/// The first call for a tableName creates the table and fills the actValue column; a later
		/// call with the same name fills only candValue for "scal" keys that already exist. So the
		/// active data has to be passed first, and keys present only in the later dictionary get no
		/// row.
		/// </summary>
		public void AddChartTable(DataSet dataSet, IDictionary<int, double> dictionary, string tableName)
		{
			if ((dictionary != null) && (dictionary.Count != 0))
			{
				if (dataSet == null)
				{
					dataSet = new DataSet();
				}
				if (!dataSet.Tables.Contains(tableName))
				{
					dataSet.Tables.Add(this.GetChartTable(tableName));
					foreach (KeyValuePair<int, double> pair in dictionary)
					{
						DataRow row = dataSet.Tables[tableName].NewRow();
						row["scal"] = pair.Key;
						row["actValue"] = pair.Value;
						dataSet.Tables[tableName].Rows.Add(row);
					}
				}
				else
				{
					foreach (DataRow row2 in dataSet.Tables[tableName].Rows)
					{
						int key = Convert.ToInt32(row2["scal"]);
						if (dictionary.ContainsKey(key))
						{
							row2["candValue"] = dictionary[key];
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes counts per window value 0–15 into "&lt;name&gt;_stat" and running percentages
		/// into "&lt;name&gt;_constringe", with a row only where either dictionary has that key.
		/// Example: active counts 0:2, 1:3, 2:5 give 20, 50 and 100. Keys outside 0–15 still add to
		/// the totals, so the running percentage can stay below 100.
		/// </summary>
		public void AddChartTable(DataSet dataSet, IDictionary<int, int> dicAct, IDictionary<int, int> dicCand, int ho, string tableName)
		{
			if (((dicAct != null) && (dicAct.Count != 0)) || ((dicCand != null) && (dicCand.Count != 0)))
			{
				if (dataSet == null)
				{
					dataSet = new DataSet();
				}
				double num = 0.0;
				double num2 = 0.0;
				foreach (KeyValuePair<int, int> pair in dicAct)
				{
					num += pair.Value;
				}
				foreach (KeyValuePair<int, int> pair2 in dicCand)
				{
					num2 += pair2.Value;
				}
				if (!dataSet.Tables.Contains(tableName + "_stat"))
				{
					dataSet.Tables.Add(this.GetStatChartTable(tableName + "_stat"));
				}
				tableName = tableName.Replace("_stat", "_constringe");
				if (!dataSet.Tables.Contains(tableName + "_constringe"))
				{
					dataSet.Tables.Add(this.GetConstringencyChartTable(tableName + "_constringe"));
				}
				double num3 = 0.0;
				double num4 = 0.0;
				for (int i = 0; i < 16; i++)
				{
					if ((dicAct.ContainsKey(i) || dicCand.ContainsKey(i)))
					{
						DataRow a = dataSet.Tables[tableName + "_stat"].NewRow();
						a["winValue"] = i;
						if (dicAct.ContainsKey(i))
						{
							a["actValue"] = dicAct[i];
						}
						if (dicCand.ContainsKey(i))
						{
							a["candValue"] = dicCand[i];
						}
						dataSet.Tables[tableName + "_stat"].Rows.Add(a);
						a = dataSet.Tables[tableName + "_constringe"].NewRow();
						a["scale"] = i;
						// A cell stays null where that side has no count for i, and its running
						// sum carries on unchanged to the next row.
						if ((num > 0.0) && dicAct.ContainsKey(i))
						{
							num3 += dicAct[i];
							a["actValue"] = Math.Round(((num3 / num) * 100.0), 2);
						}
						if ((num2 > 0.0) && dicCand.ContainsKey(i))
						{
							num4 += dicCand[i];
							a["candValue"] = Math.Round(((num4 / num2) * 100.0), 2);
						}
						dataSet.Tables[tableName + "_constringe"].Rows.Add(a);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first column of the first row as a number, or 0 when the query returns no
		/// rows or fails, in which case the error is logged.
		/// </summary>
		public static double GetDataCount(string sql)
		{
			double num = 0.0;
			try
			{
				using (DbDataReader dataReader = AdoNetHelper.Instance.GetDataReader(sql))
				if (dataReader.Read())
				{
					num = dataReader.GetInt32(0);
				}
			}
			catch (Exception exception)
			{
				LogHandle.Error(exception.Message, exception);
			}
			return num;
		}

		/// <summary>
		/// Builds the call-detail query: its columns come from the vendor's "SW_CDL_COUNTER"
		/// config, each Alias being a counter definition id selected under the name Content, and
		/// the table name comes from the first definition found, with "[cityId]" replaced by the
		/// mapped city id. The sector oids are always appended last. Returns null on any failure.
		/// </summary>
		public string GetCdlSql(int cityId, ObjFilter objFilter, AlysTime alysTime, int vendorId)
		{
			StringBuilder builder = new StringBuilder("select ");
			IList<CdlCfgAlysData> cdlCfgAlysDataList = CdlCfgAlysData.GetCdlCfgAlysDataList("SW_CDL_COUNTER", vendorId, null, null, null, null);
			string tableName = "";
			try
			{
				foreach (CdlCfgAlysData data in cdlCfgAlysDataList)
				{
					if (!string.IsNullOrEmpty(data.Alias))
					{
						CdlCounterDef def = CdlCounterDef.GetById(data.Alias);
						if (def != null)
						{
							if (string.IsNullOrEmpty(tableName))
							{
								tableName = def.TableName.Replace("[cityId]", this.GetMapCityId(cityId).ToString());
							}
							builder.Append("a." + def.FieldName + " as \"" + data.Content + "\",");
						}
					}
				}
				builder.Append("a.init_sector_oid,a.last_sector_oid from " + tableName + " a");
				if ((objFilter.BscOid != null) && (objFilter.BscOid.Length > 0))
				{
					// The sector filter text is rewritten by plain string replacement so it
					// applies to the call's initial BSC and sector columns.
					builder.Append(" where " + objFilter.GetNeCellWhere().Replace("related_bsc", "init_bsc_oid"));
				}
				else if ((objFilter.CellOid != null) && (objFilter.CellOid.Length > 0))
				{
					if (objFilter.CellOid.Length < 4)
					{
						builder.Append(" where " + objFilter.GetNeCellWhere().Replace("oid", "init_sector_oid"));
					}
					else
					{
						string tmpSectorTable = AdoNetHelper.Instance.SaveMiddleTempTable(objFilter.CellOid, "tmp_oid", "sector");
						builder.Append("," + tmpSectorTable + " t where a.init_sector_oid=t.tmp_oid");
					}
				}
				else
				{
					// A where clause that is always true lets the time conditions below always
					// begin with " and".
					builder.Append(" where 1=1");
				}
				// With no hours given, the range is start-inclusive and end-exclusive; otherwise
				// AlysTime builds the hour-based condition.
				if ((alysTime.Hours == null) || (alysTime.Hours.Length == 0))
				{
					builder.Append(" and a.call_start_time>=" + AdoNetHelper.Instance.GetDateTimeExpression(alysTime.StartDate));
					builder.Append(" and a.call_start_time<" + AdoNetHelper.Instance.GetDateTimeExpression(alysTime.EndDate));
				}
				else
				{
					builder.Append(" and " + alysTime.GetTimeWhere("s_hour", "call_start_time", "call_start_time"));
				}
			}
			catch (Exception exception)
			{
				LogHandle.Error(exception.Message, exception);
				return null;
			}
			return builder.ToString();
		}
	}
}
