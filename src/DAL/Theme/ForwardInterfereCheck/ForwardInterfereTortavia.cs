/*
 * Implements the vendor 2 check. It fetches call records, groups them by last_sector_oid, and
 * counts for each sector all records and those that IsForwardInterfere accepts under the Ec/Io
 * change threshold. The tallies are then formatted by TableFormat. IsForwardInterfere finds its
 * columns through the dicCdlRelation aliases that the fetch just filled.
 */
using System;
using System.Data;
using System.Collections.Generic;

using RNOP.UIDS.Utils.Background;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.BLL;
using RNOP.UIDS.CDMA.BLL.UserAlys;
using RNOP.UIDS.CDMA.BLL.CDL;
using RNOP.UIDS.CDMA.Model;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.DAL.Theme.ForwardInterfereCheck
{
    internal class ForwardInterfereTortavia : ForwardInterfereQuery
    {
        public override MDataTable ForwardInterfereCheck(int cityId, ObjFilter objFilter,
            int? carrFreq, AlysTime alysTime, double ecioChangeThreshold, IBackgroundProcessWrapper bgProcess)
        {
            // This empty table is returned when no records come back or an exception is caught.
            MDataTable resultTable = GetResultTable();
            MDataTable cdlTable = null;
            IDictionary<string, InterfereSectorInfo> dicSectorInfo = new Dictionary<string, InterfereSectorInfo>();
            try
            {
                bgProcess.ReportWorkProgress("正在准备提取话单");
                // Passes vendor id 2 and version 6. The call also refreshes dicCdlRelation, which
                // IsForwardInterfere needs.
                cdlTable = GetCdlDataTable(cityId, objFilter, carrFreq, alysTime, 2, 6, bgProcess);
                if (cdlTable == null || cdlTable.Rows.Count == 0) return resultTable;
                bgProcess.ReportWorkProgress("提取话单完成");
                foreach (DataRow row in cdlTable.Rows)
                {
                    InterfereSectorInfo sectorInfo = null;
                    string sectorOid = row["last_sector_oid"].ToString();
                    if (dicSectorInfo.ContainsKey(sectorOid))
                    {
                        sectorInfo = dicSectorInfo[sectorOid];
                        
                    }
                    else
                    {
                        // The carrier frequency comes from the sector's first record; later
                        // records do not change it.
                        sectorInfo = new InterfereSectorInfo();
                        sectorInfo.oid = sectorOid;
                        if (row["last_carr_freq"] != DBNull.Value)
                        {
                            sectorInfo.carrFreq = Convert.ToInt32(row["last_carr_freq"]);
                        }
                        dicSectorInfo.Add(sectorOid, sectorInfo);
                    }
                    sectorInfo.cdlCounter++;

                    if (IsForwardInterfere(row, ecioChangeThreshold))
                    {
                        sectorInfo.interfereCount++;
                    }
                }
                resultTable = TableFormat(dicSectorInfo);
            }
            catch (Exception error)
            {
                // Any exception discards the partial tallies, and the method returns the empty
                // table.
                LogHandle.Error(error.Message, error);
            }
            return resultTable;
        }

        /// <summary>
        /// Tests in order and returns false at the first failure: cause equal to 0, increase count
        /// at least 3, average and maximum power at least 190, maximum minus minimum at least the
        /// threshold, FCH error ratio at least 10%, and strongest active pilot at most -10. Null
        /// values fail. A key missing from dicCdlRelation throws, which aborts the caller's loop.
        /// </summary>
        private static bool IsForwardInterfere(DataRow row, double ecioChangeThreshold)
        {
            List<double> EcIos = new List<double>();
            //无话务
            if (row[dicCdlRelation["BSSAP.tCommonData.dwCaus"]] == DBNull.Value ||
                row[dicCdlRelation["BSSAP.tCommonData.dwCaus"]].ToString() != "0") return false;
            //覆盖干扰触发上报次数不小于3
            if (row[dicCdlRelation["DSPM.atCECReportData.dwIncreaseFPCCnt"]] == DBNull.Value ||
                Convert.ToDouble(row[dicCdlRelation["DSPM.atCECReportData.dwIncreaseFPCCnt"]]) < 3)
                return false;
            //激活集FCH前向平均功率
            if (row[dicCdlRelation["DSPM.atCECReportData.ucFTCHAveragePower"]] == DBNull.Value ||
                Convert.ToDouble(row[dicCdlRelation["DSPM.atCECReportData.ucFTCHAveragePower"]]) < 190)
                return false;
            //激活集FCH前向最大功率
            if (row[dicCdlRelation["DSPM.atCECReportData.ucFTCHMaxPower"]] == DBNull.Value ||
                Convert.ToDouble(row[dicCdlRelation["DSPM.atCECReportData.ucFTCHMaxPower"]]) < 190)
                return false;
            //激活集FCH前向最小功率
            if (row[dicCdlRelation["DSPM.atCECReportData.ucFTCHMaxPower"]] == DBNull.Value ||
                row[dicCdlRelation["DSPM.atCECReportData.ucFTCHMinPower"]] == DBNull.Value) return false;
            // Example: a maximum of 210 and a minimum of 195 differ by 15, which passes a
            // threshold of 12.
            if (Convert.ToDouble(row[dicCdlRelation["DSPM.atCECReportData.ucFTCHMaxPower"]]) -
                Convert.ToDouble(row[dicCdlRelation["DSPM.atCECReportData.ucFTCHMinPower"]]) < ecioChangeThreshold) return false;
            //FCH帧误帧统计：接入过程中检测到的FCH误帧数/测量到的FCH帧总数*100% >= 10%
            if (row[dicCdlRelation["DSPM.tCommCallInfo.ucFCH_Errors_Detected"]] == DBNull.Value ||
                row[dicCdlRelation["DSPM.tLast_PMRMRec.wFCH_Pwr_Meas_Frames"]] == DBNull.Value ||
                row[dicCdlRelation["DSPM.tLast_PMRMRec.wFCH_Pwr_Meas_Frames"]].ToString() == "0") return false;
            // Example: 5 errors over 40 measured frames is 12.5%, which passes; the zero-frames
            // case was rejected above.
            if (Convert.ToDouble(row[dicCdlRelation["DSPM.tCommCallInfo.ucFCH_Errors_Detected"]]) / Convert.ToDouble(row[dicCdlRelation["DSPM.tLast_PMRMRec.wFCH_Pwr_Meas_Frames"]]) * 100 < 10)
                return false;
            //获取导频强度信息
            for (int i = 0; i < 6; i++)
            {
                if (row[dicCdlRelation["DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str" + i]] != DBNull.Value &&
                    row[dicCdlRelation["DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str" + i]].ToString() != "0") 
                    EcIos.Add((63 - Convert.ToDouble(row[dicCdlRelation["DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str" + i]]))*(-0.5));
            }
            if (EcIos.Count == 0) return false;
            // After an ascending sort the last entry is the highest. For example, a raw 44 gives
            // -9.5, which exceeds -10 and rejects the record.
            EcIos.Sort();
            if (EcIos[EcIos.Count - 1] > -10) return false;
            return true;
        }
    }
}
