/*
 * Loads carrier frequency definitions for a city and defines a small busy and idle hour holder.
 * Find(cityId) picks the OMC rows whose city list contains the city as a whole number, then
 * Find(string[]) queries cfg_carrfreq_define for those OMC ids in one IN query and keeps a single
 * definition per frequency value. BusyHours only stores four hour values, set through its
 * constructor or left at -1.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects.Persistence.Attributes;
using System.Collections;
using System.Text.RegularExpressions;
using RNOP.UIDS.Model.Share.BaseData;

namespace RNOP.UIDS.CDMA.Model
{
    [TableEntity(TableName = "cfg_carrfreq_define", OrderExpress = "carr_id")]
    public class CarrfreqDefine
    {
        private string omcOid;
        private string bscOid;
        private int cityid;
        private int carrId;
        private int carrFreq;

        /// <summary>
        /// 省会ID
        /// </summary>
        [Column(ColumnName = "omc_oid", ColumnCaption = "omcId")]
        public string OmcOid
        {
            get { return omcOid; }
            set { omcOid = value; }
        }
        /// <summary>
        /// 地市ID
        /// </summary>
        [Column(ColumnName = "city_id", ColumnCaption = "cityId")]
        public int CityId
        {
            get { return cityid; }
            set { cityid = value; }
        }
        /// <summary>
        /// BSCID
        /// </summary>
        [Column(ColumnName = "bsc_oid", ColumnCaption = "bscOid")]
        public string BscId
        {
            get { return bscOid; }
            set { bscOid = value; }
        }
        /// <summary>
        /// 频点
        /// </summary>
        [Column(ColumnName = "carr_freq", ColumnCaption = "carrFreq")]
        public int CarrFreq
        {
            get { return carrFreq; }
            set { carrFreq = value; }
        }
        /// <summary>
        /// 频点
        /// </summary>
        [Column(ColumnName = "carr_id", ColumnCaption = "carrId")]
        public int Carrid
        {
            get { return carrId; }
            set { carrId = value; }
        }

        /// <summary>
        /// Formats as the frequency alone, so a list of these shows just the frequency numbers when
        /// printed or bound.
        /// </summary>
        public override string ToString()
        {
            return this.carrFreq.ToString();
        }

        /// <summary>
        /// 获取地市下各OMC定义的频点
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public static IList<CarrfreqDefine> Find(int cityId)
        {
            //获取OMC列表
            System.Data.DataTable table = OmcData.FindOmces();
            //获取该地市所属的OMC
            System.Data.DataRow[] rows = table.Select(string.Format("city_list like '%{0}%'", cityId));
            List<string> oids = new List<string>();
            foreach (System.Data.DataRow row in rows)
            {
                // The LIKE filter also matches partial numbers, so this regex requires the id not
                // to be flanked by digits; for cityId 1, "12,31" passes the LIKE but fails here,
                // while "1,12" passes.
                if (!Regex.IsMatch(row["city_list"].ToString(), string.Format(@"(?<!\d){0}(?!\d)", cityId))) continue;
                oids.Add(row["oid"].ToString());
            }
            // If no OMC qualifies the array is empty and the overload below returns null, not an
            // empty list.
            return Find(oids.ToArray());
        }
        public static IList<CarrfreqDefine> Find(string[] omcOid)
        {
            if (omcOid.Length == 0) return null;

            string omcOIDs = "";
            foreach (string oid in omcOid)
            {
                // Each id is quoted, with embedded single quotes doubled and null treated as
                // empty; for example {"A", "B'C"} ends up as 'A','B''C' once the trailing comma is
                // trimmed.
                omcOIDs += string.Format("'{0}',", (oid ?? "").Replace("'", "''"));
            }
            if (omcOIDs.EndsWith(",")) omcOIDs = omcOIDs.Substring(0, omcOIDs.Length - 1);

            IList<CarrfreqDefine> list = RNOP.UIDS.GlobalVariable.CurrentSession.RetrieveCustom<CarrfreqDefine>(
            new RNOP.UIDS.CustomObjects.Persistence.QueryStruct[] { new RNOP.UIDS.CustomObjects.Persistence.QueryStruct(RNOP.UIDS.CustomObjects.Persistence.QueryStruct.QueryOp.In, "OMC_OID", omcOIDs) });

            IList<CarrfreqDefine> result = new List<CarrfreqDefine>();
            // Keyed by frequency: the first definition seen for a frequency is kept in query
            // order, and later ones with the same frequency, even from other OMCs, are dropped.
            Hashtable table = new Hashtable();
            foreach (CarrfreqDefine cf in list)
            {
                if (!table.Contains(cf.carrFreq))
                {
                    result.Add(cf);
                    table.Add(cf.CarrFreq, cf);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// 表达忙闲时概念的模型
    /// </summary>
    public class BusyHours
    {
        /// <summary>
        /// -1 marks an hour that was never set when the parameterless constructor is used.
        /// </summary>
        public int BusyHour1 = -1;
        public int BusyHour2 = -1;
        public int FreeHour1 = -1;
        public int FreeHour2 = -1;
        public BusyHours(int busyHour1, int busyHour2, int freeHour1, int freeHour2)
        {
            BusyHour1 = busyHour1;
            BusyHour2 = busyHour2;
            FreeHour1 = freeHour1;
            FreeHour2 = freeHour2;
        }

        public BusyHours()
        {
        }
    }
}
