/*
 * Runs VIP subscriber analysis over call-record data and KPI queries, and defines the per-counter
 * settings that go with it. GetVipAnalysisTable fetches the VIP call records once through
 * VipAnalysisQuery and derives four tables from that one result: a formatted copy, per-sector
 * traffic, drop counts per IMSI and sector, and calls to the given complaint numbers. It reports
 * progress through the shared JobProgressListener as it goes. GetKpiTable builds a column and
 * filter list for PmQuery and captions the returned table. VIPAlysSetting and CounterThreshold
 * read themselves from, and write themselves to, a counter element whose threshold child holds
 * item elements, so each pair of XML methods must use the same attribute names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RNOP.UIDS.CDMA.DAL.DataQuery;
using RNOP.UIDS.CDMA.DAL.VIPCustomer;
using RNOP.UIDS.CDMA.Model.Enums;
using RNOP.UIDS.CustomObjects;
using C = RNOP.UIDS.CDMA.Model;
using Ralvitor.RNOP.Common;
using GlobalConst = Ralvitor.RNOP.Common.GlobalConst;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework.Attributes;
using RNOP.Framework;

namespace RNOP.UIDS.CDMA.BLL.VIPCustomer.JALRIREN
{
    [ServiceImplementation]
    public class VipAnalysis : IVipAnalysis
    {
        #region IJobWorkComponent 成员

        /// <summary>
        /// Backing field for the lazily resolved listener. It stays null until the first read
        /// unless a caller assigns one.
        /// </summary>
        private IJobProgressListener _jobListener;

        public virtual IJobProgressListener JobProgressListener
        {
            get
            {
                // Resolved from ServiceLocator on first use. Assigning null makes the next read
                // resolve a new instance.
                if (_jobListener == null)
                    _jobListener = ServiceLocator.GetInstance<IJobProgressListener>();
                return _jobListener;
            }
            set { _jobListener = value; }
        }
        #endregion

        /// <summary>
        /// Flag stays 0 when no records are found or when an exception occurs before the data
        /// check. Once records exist, Flag is 1 even if a later step fails and the catch returns
        /// the partly filled result.
        /// </summary>
        [JobDescription("分析话单数据")]
        public VipAlysisResult GetVipAnalysisTable(int vendorId,
            AlysTime alysTime,
            string[] imsiList,
            CfcBusinessTypes[] serviceTypes,
            string[] complainNums)
        {

            VipAlysisResult result = new VipAlysisResult();
            result.Flag = 0;
            try
            {
                Console.WriteLine("统计开始时间:{0}", DateTime.Now);
                JobProgressListener.ReportWorkProgress("正在进行查询预处理，请稍候……");
                //先取VIP话单所有数据
                MDataTable mdtRes = VipAnalysisQuery.GetVipAnalysisTable(vendorId, alysTime, imsiList, serviceTypes, JobProgressListener);
                // On an empty query, the three tables are explicitly nulled and VipDropSectors is
                // left unassigned.
                if (mdtRes == null ||
                    mdtRes.Rows.Count <= 0)
                {
                    JobProgressListener.ReportWorkProgress("没有查询到符合条件的话单数据。");
                    result.VipCall10000Table = null;
                    result.VipCdlTable = null;
                    result.VipServicesSectorTable = null;
                    return result;
                }
                result.Flag = 1;
                JobProgressListener.ReportWorkProgress("完成查询话单数据，正在汇总分析……");
                // Formats a copy so that mdtRes keeps its raw columns, such as is_drop and
                // call_type, which the steps below read.
                result.VipCdlTable = RNOP.UIDS.DAL.Share.BaseData.TablesManager.TableFormat(mdtRes.Copy());
                result.VipCdlTable.SetupCaptions("DTCdlQuery");


                // The loop below reads init_sector_oid and traffic_erl from each row of this Sum
                // result.
                MDataTable mdt2 = mdtRes.Sum(new string[] { "traffic_erl" }, "", new string[] { "init_sector_oid" }).Copy();
                //VIP用户使用业务情况统计
                JobProgressListener.ReportWorkProgress("正在分析VIP服务扇区统计……");
                result.VipServicesSectorTable = new MDataTable();
                result.VipServicesSectorTable.Columns.Add("oid", typeof(string));
                result.VipServicesSectorTable.Columns.Add("lc_name", typeof(string));
                result.VipServicesSectorTable.Columns.Add("related_bts", typeof(string));
                result.VipServicesSectorTable.Columns.Add("traffic_erl", typeof(Double));
                for (int i = 0; i < mdt2.Rows.Count; i++)
                {
                    DataRow vipcdlservices = result.VipServicesSectorTable.NewRow();
                    vipcdlservices["oid"] = mdt2.Rows[i]["init_sector_oid"];
                    // A sector id that is not found falls back to showing the id itself as the
                    // name, with an empty base station.
                    if (C.CSector.GetById(mdt2.Rows[i]["init_sector_oid"].ToString()) == null)
                    {
                        vipcdlservices["lc_name"] = mdt2.Rows[i]["init_sector_oid"];
                        vipcdlservices["related_bts"] = "";
                    }
                    else
                    {
                        vipcdlservices["lc_name"] = C.CSector.GetById(mdt2.Rows[i]["init_sector_oid"].ToString()).LcName;
                        vipcdlservices["related_bts"] = C.CBts.GetById(C.CSector.GetById(mdt2.Rows[i]["init_sector_oid"].ToString()).RelatedBts).LcName;
                    }
                    vipcdlservices["traffic_erl"] = mdt2.Rows[i]["traffic_erl"];
                    result.VipServicesSectorTable.Rows.Add(vipcdlservices);
                }
                result.VipServicesSectorTable.SetupCaptions("DTCdlQuery");
                // These captions are set after SetupCaptions so that they override whatever it
                // assigned to the same columns.
                result.VipServicesSectorTable.Columns["oid"].Caption = "扇区编号";
                result.VipServicesSectorTable.Columns["lc_name"].Caption = "扇区名称";
                result.VipServicesSectorTable.Columns["related_bts"].Caption = "关联基站";
                result.VipServicesSectorTable = result.VipServicesSectorTable.Sort("traffic_erl");

                //VIP用户掉话情况
                JobProgressListener.ReportWorkProgress("正在统计掉话记录……");
                // Captions are set by index right after each Add, so column order and caption
                // order must stay in step.
                result.VipDropSectors = new MDataTable();
                result.VipDropSectors.Columns.Add("vip_imsi", typeof(string));
                result.VipDropSectors.Columns[0].Caption = "VIP号码(IMSI)";
                result.VipDropSectors.Columns.Add("vip_mdn", typeof(string));
                result.VipDropSectors.Columns[1].Caption = "VIP号码(MDN)";
                result.VipDropSectors.Columns.Add("oid", typeof(string));
                result.VipDropSectors.Columns[2].Caption = "扇区ID";
                result.VipDropSectors.Columns.Add("lc_name", typeof(string));
                result.VipDropSectors.Columns[3].Caption = "扇区名";
                result.VipDropSectors.Columns.Add("sums", typeof(int));
                result.VipDropSectors.Columns[4].Caption = "掉话次数";
                // Keyed by IMSI and sector as "imsi&oid". For example, three drop records for IMSI
                // A in sector S1 produce one row for "A&S1" with sums 3. Rows are created detached
                // and added to the table only after counting.
                Dictionary<string, DataRow> vipdropsectorsrow = new Dictionary<string, DataRow>();
                for (int i = 0; i < mdtRes.Rows.Count; i++)
                {
                    // Only a trimmed "1" counts as a drop. A DBNull value gives an empty string
                    // and is skipped.
                    if (mdtRes.Rows[i]["is_drop"].ToString().Trim() == "1")
                    {
                        if (!vipdropsectorsrow.ContainsKey(string.Format("{0}&{1}", mdtRes.Rows[i]["vip_imsi"], mdtRes.Rows[i]["init_sector_oid"])))
                        {
                            DataRow row = result.VipDropSectors.NewRow();
                            row["vip_imsi"] = mdtRes.Rows[i]["vip_imsi"];
                            row["vip_mdn"] = mdtRes.Rows[i]["vip_mdn"];
                            row["oid"] = mdtRes.Rows[i]["init_sector_oid"];
                            C.CSector sector = C.CSector.GetById(mdtRes.Rows[i]["init_sector_oid"].ToString());
                            if (sector == null)
                                row["lc_name"] = mdtRes.Rows[i]["init_sector_oid"].ToString();
                            else
                                row["lc_name"] = sector.LcName;

                            row["sums"] = 1;
                            vipdropsectorsrow.Add(string.Format("{0}&{1}", mdtRes.Rows[i]["vip_imsi"], mdtRes.Rows[i]["init_sector_oid"]), row);
                        }
                        else
                        {
                            DataRow row = vipdropsectorsrow[string.Format("{0}&{1}", mdtRes.Rows[i]["vip_imsi"], mdtRes.Rows[i]["init_sector_oid"])];
                            row["sums"] = int.Parse(row["sums"].ToString()) + 1;
                        }
                    }
                }
                // Dictionary enumeration order is not defined, so the table is sorted by IMSI and
                // sector right after.
                foreach (KeyValuePair<string, DataRow> item in vipdropsectorsrow)
                {
                    result.VipDropSectors.Rows.Add(item.Value);
                }

                result.VipDropSectors = result.VipDropSectors.Sort("vip_imsi,oid");

                //查看VIP用户是否拨打了投诉电话
                JobProgressListener.ReportWorkProgress("正在分析拨打投诉电话的用户……");
                MDataTable temp = mdtRes.Clone();
                // Builds a quoted IN list for DataTable.Select, doubling single quotes and turning
                // null entries into empty strings. For example, {"10000", "1'2"} becomes
                // '10000','1''2'. An empty array yields '', which matches only an empty
                // called_number.
                string strCC = "'";
                for (int i = 0; i < complainNums.Length; i++)
                {
                    strCC += (complainNums[i] ?? "").Replace("'", "''");
                    if (i < complainNums.Length - 1)
                        strCC += "','";
                }
                strCC += "'";

                // temp is replaced by a table built from the rows matching call_type '0' and one
                // of the listed called numbers. The Clone above only seeds the variable.
                temp = temp.BuildTable(mdtRes.Select("call_type = '0' and called_number in (" + strCC + ")"));
                result.VipCall10000Table = new MDataTable();
                result.VipCall10000Table.Columns.Add("vip_imsi", typeof(string));
                result.VipCall10000Table.Columns.Add("vip_mdn", typeof(string));
                result.VipCall10000Table.Columns.Add("vip_name", typeof(string));
                result.VipCall10000Table.Columns.Add("count", typeof(int));

                // Counts matching calls per IMSI. vip_mdn and vip_name come from the first
                // matching row for each IMSI. Rows are added in dictionary order and are not
                // sorted.
                Dictionary<string, DataRow> testing = new Dictionary<string, DataRow>();
                for (int i = 0; i < temp.Rows.Count; i++)
                {
                    if (testing.ContainsKey(temp.Rows[i]["vip_imsi"].ToString()))
                    {
                        DataRow tmp = testing[temp.Rows[i]["vip_imsi"].ToString()];
                        tmp["count"] = int.Parse(tmp["count"].ToString()) + 1;
                    }
                    else
                    {
                        DataRow tmp = result.VipCall10000Table.NewRow();
                        tmp["vip_imsi"] = temp.Rows[i]["vip_imsi"];
                        tmp["vip_mdn"] = temp.Rows[i]["vip_mdn"];
                        tmp["vip_name"] = temp.Rows[i]["vip_name"];
                        tmp["count"] = 1;
                        testing.Add(temp.Rows[i]["vip_imsi"].ToString(), tmp);
                    }
                }
                foreach (KeyValuePair<string, DataRow> item in testing)
                {
                    result.VipCall10000Table.Rows.Add(item.Value);
                }
                result.VipCall10000Table.SetupCaptions("DTCdlQuery");
                result.VipCall10000Table.Columns["count"].Caption = "总数";
                return result;
            }
            catch (Exception ex)
            {
                // Any failure is handled, reported as progress, and the result is returned as
                // filled up to that point rather than rethrown.
                GlobalConst.ExceptionHandle.HandleException(ex);
                JobProgressListener.ReportWorkProgress("查询过程出现异常。");
                return result;
            }

        }

        /// <summary>
        /// Requests four fixed sector columns flagged false, followed by one column flagged true
        /// per requested counter. The query is filtered by the analysis time and the given sector
        /// oids. There is no try block here, so query errors propagate to the caller.
        /// </summary>
        [JobDescription("分析KPI性能数据")]
        public MDataTable GetKpiTable(AlysTime alysTime, string[] oids, string[] counterIds)
        {
            JobProgressListener.ReportWorkProgress("正在查询性能数据，请稍候……");
            List<DataQueryColumn> listColumn = new List<DataQueryColumn>();
            List<DataQueryFilter> listFilter = new List<DataQueryFilter>();

            listColumn.Add(new DataQueryColumn("start_time", false));
            listColumn.Add(new DataQueryColumn("oid", false));
            listColumn.Add(new DataQueryColumn("lc_name", false));
            listColumn.Add(new DataQueryColumn("related_bts", false));

            foreach (string counterId in counterIds)
            {
                listColumn.Add(new DataQueryColumn(counterId, true));
            }

            listFilter.Add(new DataQueryFilter("", alysTime));
            listFilter.Add(new DataQueryFilter("oid", oids));

            PmQuery pmq = new PmQuery();

            MDataTable mdt = pmq.GetResult(listColumn.ToArray(), listFilter.ToArray());

            // A null query result is returned as is, skipping the caption setup.
            if (mdt == null) return mdt;

            mdt.SetupCaptions();
            mdt.Columns["start_time"].Caption = "起始时间";
            mdt.Columns["oid"].Caption = "扇区编号";
            mdt.Columns["lc_name"].Caption = "扇区名称";
            mdt.Columns["related_bts"].Caption = "关联基站";

            return mdt;
        }


        /// <summary>
        /// Returns false for every counter and value.
        /// </summary>
        public bool GetCounterState(string counterId, float counterValue)
        {
            return false;
        }

        /// <summary>
        /// Returns an empty string for every counter and value.
        /// </summary>
        public string GetCellColor(string counterId, float counterValue)
        {
            return "";
        }
    }

    /// <summary>
    /// Holds one counter's display setting: id, name, an optional abnormal condition and value, and
    /// an optional list of colored threshold ranges.
    /// </summary>
    public class VIPAlysSetting
    {
        public VIPAlysSetting()
        {
            _counterId = string.Empty;
            _counterName = string.Empty;
            _hasAbnormal = false;
            _abnormalConStr = string.Empty;
            _abnormalValue = null;
            _counterThresholds = null;
        }

        /// <summary>
        /// Only attributes that are present overwrite the defaults. abnormalValue is parsed with
        /// double.Parse, so non-numeric text throws. HasAbnormal becomes true only when both a
        /// non-empty condition and a value were read.
        /// </summary>
        public VIPAlysSetting(System.Xml.XmlNode node)
            : this()
        {
            if (node.Attributes["counterId"] != null) _counterId = node.Attributes["counterId"].InnerText;
            if (node.Attributes["counterName"] != null) _counterName = node.Attributes["counterName"].InnerText;
            if (node.Attributes["abnormalConStr"] != null) _abnormalConStr = node.Attributes["abnormalConStr"].InnerText;
            if (node.Attributes["abnormalValue"] != null) _abnormalValue = double.Parse(node.Attributes["abnormalValue"].InnerText);
            if (!string.IsNullOrEmpty(_abnormalConStr) && _abnormalValue.HasValue)
                _hasAbnormal = true;

            // Only the children of the first child node are read, and any that are not item
            // elements are skipped. The list is therefore non-null, though possibly empty,
            // whenever the node has any child.
            if (node.HasChildNodes)
            {
                _counterThresholds = new List<CounterThreshold>();
                foreach (System.Xml.XmlNode child in node.ChildNodes[0].ChildNodes)
                {
                    if (child.LocalName != "item") continue;
                    _counterThresholds.Add(new CounterThreshold(child));
                }
            }
        }

        #region Xml
        /// <summary>
        /// Mirrors the XML constructor. The abnormal attributes are written only when HasAbnormal
        /// is true, which requires AbnormalValue to have a value because .Value is read. An empty
        /// threshold list writes no threshold element and reloads as null.
        /// </summary>
        public System.Xml.XmlNode ToXmlNode(System.Xml.XmlDocument doc)
        {
            System.Xml.XmlNode result = doc.CreateElement("counter");

            System.Xml.XmlAttribute attr = doc.CreateAttribute("counterId");
            attr.InnerText = _counterId;
            result.Attributes.Append(attr);

            attr = doc.CreateAttribute("counterName");
            attr.InnerText = _counterName;
            result.Attributes.Append(attr);

            if (_hasAbnormal)
            {
                attr = doc.CreateAttribute("abnormalConStr");
                attr.InnerText = _abnormalConStr;
                result.Attributes.Append(attr);

                attr = doc.CreateAttribute("abnormalValue");
                attr.InnerText = _abnormalValue.Value.ToString();
                result.Attributes.Append(attr);
            }

            if (_counterThresholds != null && _counterThresholds.Count > 0)
            {
                System.Xml.XmlNode child = doc.CreateElement("threshold");
                result.AppendChild(child);
                foreach (CounterThreshold th in _counterThresholds)
                {
                    child.AppendChild(th.ToXmlNode(doc));
                }
            }
            return result;
        }
        #endregion

        private string _counterId;
        public string CounterId
        {
            get { return _counterId; }
            set { _counterId = value; }
        }

        private string _counterName;
        public string CounterName
        {
            get { return _counterName; }
            set { _counterName = value; }
        }

        private bool _hasAbnormal;
        public bool HasAbnormal
        {
            get { return _hasAbnormal; }
            set { _hasAbnormal = value; }
        }

        private string _abnormalConStr;
        public string AbnormalConStr
        {
            get { return _abnormalConStr; }
            set { _abnormalConStr = value; }
        }

        private double? _abnormalValue;
        public double? AbnormalValue
        {
            get { return _abnormalValue; }
            set { _abnormalValue = value; }
        }

        private List<CounterThreshold> _counterThresholds;
        public List<CounterThreshold> CounterThresholds
        {
            get { return _counterThresholds; }
            set { _counterThresholds = value; }
        }
    }

    /// <summary>
    /// One colored value range for a counter. The Threshold text is derived from Start, Min, Max
    /// and End only in the XML constructor, so later changes to those properties do not update it.
    /// </summary>
    public class CounterThreshold
    {
        public CounterThreshold()
        {
            _threshold = string.Empty;
            _thresholdColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// A node that is not an item keeps the defaults. Otherwise all five attributes must be
        /// present, since each is read without a null check. A blank startValue or endValue means
        /// an open bound.
        /// </summary>
        public CounterThreshold(System.Xml.XmlNode node)
            : this()
        {
            if (node.LocalName != "item") return;
            if (node.Attributes["startValue"].InnerText.Trim() == string.Empty) Min = null;
            else Min = double.Parse(node.Attributes["startValue"].InnerText);

            if (node.Attributes["endValue"].InnerText.Trim() == string.Empty) Max = null;
            else Max = double.Parse(node.Attributes["endValue"].InnerText);

            Start = node.Attributes["startConStr"].InnerText;
            End = node.Attributes["endConStr"].InnerText;

            _threshold = ToThresholdString();
            // Color is stored as a signed ARGB integer, matching ToArgb in ToXmlNode.
            _thresholdColor = System.Drawing.Color.FromArgb(int.Parse(node.Attributes["color"].InnerText));
        }

        /// <summary>
        /// Fills open bounds with extreme doubles, swaps the ends if they are reversed, and writes
        /// the range in interval notation. For example, Start "&lt;", Min 5, Max 1, End "&gt;"
        /// swaps to "&gt;1,5&lt;", which becomes "(1,5)". This method also changes Min, Max, Start
        /// and End in place.
        /// </summary>
        private string ToThresholdString()
        {
            string result = "";
            if (!Min.HasValue)
            {
                if (Start.Contains("<")) Min = double.MaxValue;
                else Min = double.MinValue;
            }

            if (!Max.HasValue)
            {
                if (End.Contains(">")) Max = double.MinValue;
                else Max = double.MaxValue;
            }

            // Swapping Min and Max without also swapping Start and End would attach each condition
            // to the wrong bound.
            if (Min > Max)
            {

                double? temp = Min;
                Min = Max;
                Max = temp;

                string s = Start;
                Start = End;
                End = s;
            }

            result = Start + Min.ToString() + "," + Max.ToString() + End;
            // The two-character operators must be replaced first, or "<=" would become ")=". An
            // open lower bound prints as double.MinValue, for example
            // "[-1.79769313486232E+308,20)".
            result = result.Replace("<=", "]").Replace(">=", "[").Replace("<", ")").Replace(">", "(");
            return result;
        }

        private string _threshold;
        public string Threshold
        {
            get { return _threshold; }
            set { _threshold = value; }
        }

        private System.Drawing.Color _thresholdColor;
        public System.Drawing.Color ThresholdColor
        {
            get { return _thresholdColor; }
            set { _thresholdColor = value; }
        }

        private double? min;
        public double? Min
        {
            get { return min; }
            set { min = value; }
        }

        private double? max;
        public double? Max
        {
            get { return max; }
            set { max = value; }
        }

        private string start;
        public string Start
        {
            get { return start; }
            set { start = value; }
        }

        private string end;
        public string End
        {
            get { return end; }
            set { end = value; }
        }

        #region Xml
        public System.Xml.XmlNode ToXmlNode(System.Xml.XmlDocument doc)
        {
            System.Xml.XmlNode result = doc.CreateElement("item");

            System.Xml.XmlAttribute attr = doc.CreateAttribute("startConStr");
            attr.InnerText = Start;
            result.Attributes.Append(attr);

            attr = doc.CreateAttribute("startValue");
            // The extreme values used for open bounds are written back as empty text, so they
            // reload as open bounds rather than as numbers.
            if (Min.HasValue && Min.Value > double.MinValue)
                attr.InnerText = Min.Value.ToString();
            else
                attr.InnerText = string.Empty;
            result.Attributes.Append(attr);

            attr = doc.CreateAttribute("endConStr");
            attr.InnerText = End;
            result.Attributes.Append(attr);

            attr = doc.CreateAttribute("endValue");
            // As with startValue, double.MaxValue marks an open upper bound and is written as
            // empty. Threshold itself is not written and is rebuilt on load.
            if (Max.HasValue && Max.Value < double.MaxValue)
                attr.InnerText = Max.Value.ToString();
            else
                attr.InnerText = string.Empty;
            result.Attributes.Append(attr);

            attr = doc.CreateAttribute("color");
            attr.InnerText = _thresholdColor.ToArgb().ToString();
            result.Attributes.Append(attr);

            return result;
        }
        #endregion
    }
}
