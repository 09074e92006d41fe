/*
 * Describes one service interface configured in the wf_cfg_service table, and moves its parameters
 * into and out of an XML envelope. The table is read once into a static cache on first use.
 * GetServiceParam and NewErrorParam filter that cache by service_id, build a fresh object through
 * Builder, attach input and output column lists from WfCfgServiceParam.GetList and supply an empty
 * content dictionary. The caller fills that dictionary and then calls ConvertToXML. LoadFromXml
 * does the reverse, parsing an envelope into ServiceContent. Service 604 is handled differently:
 * it carries several parameter groups in ServiceContentList instead of one ServiceContent
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share;

namespace RNOP.UIDS.CDMA.Model.Service
{
    /// <summary>
    /// 服务参数对象
    /// </summary>
    public class WfCfgService
    {

        /// <summary>
        /// A static cache shared by every instance. Null means it has not been loaded yet, or the
        /// last load failed; once it is non-null it is reused and never refreshed.
        /// </summary>
        public static RNOP.UIDS.CustomObjects.MDataTable table = null;
        private int _serviceID;
        private string _serviceVersion;
        private string _serviceName;
        private string _serviceDesc;
        private string _paramTagIn;
        private string _paramTagOut;
        private string _providerID;
        private string _customerID;
        private string _providerName;
        private string _customerName;
        private string _dbTblName;
        private bool _isInput;
        /// <summary>
        /// Stays null until GetServiceParam, NewErrorParam or LoadFromXml assigns it. For any
        /// service other than 604, ConvertToXML needs it to be non-null.
        /// </summary>
        private IDictionary<string, object> _serviceContent;
        /// <summary>
        /// Created empty up front so LoadFromXml can add groups for service 604 straight away. It
        /// is never cleared, so loading twice into the same instance appends to it.
        /// </summary>
        private List<Dictionary<string, object>> _serviceContentList = new List<Dictionary<string, object>>();
        private IList<WfCfgServiceParam> _serviceInputColumns;
        private IList<WfCfgServiceParam> _serviceOutputColumns;

        /// <summary>
        /// Loads every wf_cfg_service row ordered by service_id. On failure it logs the error,
        /// resets the cache to null so a later call tries again, and throws a new Exception that
        /// carries only the message text.
        /// </summary>
        private static void SetDataTable()
        {            
            try
            {
                table = new MDataTable();
                AdoNetHelper.Instance.Fill("select * from wf_cfg_service order by service_id", table);
            }
            catch (Exception e)
            {
                LogHandle.Error("从wf_cfg_service表中获取数据时出现错误" + e.Message, e);
                table = null;
                throw new Exception("从wf_cfg_service表中获取数据时出现错误" + e.Message);
            }
        }

        public int ServiceID
        {
            get { return _serviceID; }
            set { _serviceID = value; }
        }
        /// <summary>
        /// 接口版本
        /// </summary>
        public string ServiceVersion
        {
            get { return _serviceVersion; }
            set { _serviceVersion = value; }
        }
        /// <summary>
        /// 服务接口名称
        /// </summary>
        public string ServiceName
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }
        /// <summary>
        /// 服务接口描述
        /// </summary>
        public string ServiceDesc
        {
            get { return _serviceDesc; }
            set { _serviceDesc = value; }
        }
        /// <summary>
        /// 接收参数Tag
        /// </summary>
        public string ParamTagIn
        {
            get { return _paramTagIn; }
            set { _paramTagIn = value; }
        }
        /// <summary>
        /// 输出参数Tag
        /// </summary>
        public string ParamTagOut
        {
            get { return _paramTagOut; }
            set { _paramTagOut = value; }
        }
        /// <summary>
        /// 服务器编码
        /// </summary>
        public string ProviderID
        {
            get { return _providerID; }
            set { _providerID = value; }
        }
        /// <summary>
        /// 客户端编码
        /// </summary>
        public string CustomerID
        {
            get { return _customerID; }
            set { _customerID = value; }
        }
        /// <summary>
        /// 服务器名称
        /// </summary>
        public string ProviderName
        {
            get { return _providerName; }
            set { _providerName = value; }
        }
        /// <summary>
        /// 客户端名称
        /// </summary>
        public string CustomerName
        {
            get { return _customerName; }
            set { _customerName = value; }
        }
        /// <summary>
        /// 数据表名
        /// </summary>
        public string DbTblName
        {
            get { return _dbTblName; }
            set { _dbTblName = value; }
        }
        /// <summary>
        /// 是否为输入参数
        /// </summary>
        public bool IsInput
        {
            get { return _isInput; }
            set { _isInput = value; }
        }
        /// <summary>
        /// 服务参数
        /// </summary>
        public IDictionary<string, object> ServiceContent
        {
            get { return _serviceContent; }
            set { _serviceContent = value; }
        }
        public List<Dictionary<string, object>> ServiceContentList
        {
            get { return _serviceContentList; }
            set { _serviceContentList = value; }
        }
        /// <summary>
        /// 输入列组名
        /// </summary>
        public IList<WfCfgServiceParam> ServiceInputColumns
        {
            get { return _serviceInputColumns; }
            set { _serviceInputColumns = value; }
        }
        /// <summary>
        /// 输出列组名
        /// </summary>
        public IList<WfCfgServiceParam> ServiceOutputColumns
        {
            get { return _serviceOutputColumns; }
            set { _serviceOutputColumns = value; }
        }

        #region io method
        /// <summary>
        /// 获得服务接口参数属性对象
        /// </summary>
        public static WfCfgService GetServiceParam(int service_id, bool isInput)
        {
            try
            {
                // Lazy load: the first caller pays for the database read, and later callers reuse
                // the cached table.
                if (table == null)
                {
                    SetDataTable();
                }

                if (table == null)
                    throw new Exception("table is null");
                // Builds the filter text from the integer argument; for example, service_id 5
                // gives "service_id=5".
                MDataTable serviceTble = table.Filter("service_id=" + service_id + "");
                // Builder creates new objects, so the changes made below do not touch the cached
                // table.
                List<WfCfgService> lstService = Builder(serviceTble);
                if (lstService == null || lstService.Count == 0)
                    throw new Exception("lstService == null || lstService.Count == 0");

                // If the filter returns several rows, only the first built object is used.
                WfCfgService item = lstService[0];
                item.IsInput = isInput;
                // Passing 1 fills the input column list and passing 2 the output list, both for
                // this service's ID.
                item.ServiceInputColumns = WfCfgServiceParam.GetList(1, item.ServiceID);
                item.ServiceOutputColumns = WfCfgServiceParam.GetList(2, item.ServiceID);
                // A fresh empty dictionary for the caller to fill before calling ConvertToXML.
                item.ServiceContent = new Dictionary<string, object>();
                return item; 
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// 获得服务接口属性对象
        /// </summary>
        public static WfCfgService GetServiceParam(int service_id)
        {
            // Defaults isInput to false, so ConvertToXML will write a RNOP_SERVICE_RESULT root.
            return GetServiceParam(service_id, false);
        }

        /// <summary>
        /// Builds an error result from the configuration row with service_id 13, with the error
        /// number, sub-number and message as content. Unlike GetServiceParam it returns null when
        /// no such row exists, but a failed table load still throws from SetDataTable.
        /// </summary>
        public static WfCfgService NewErrorParam(int errorNo, int errorSubNo, string errorMessage)
        {
            if (table == null)
            {
                SetDataTable();
            }

            if (table == null) return null;
            MDataTable errorSerTble = table.Filter("service_id=13");
            List<WfCfgService> lstService = Builder(errorSerTble);
            if (lstService == null || lstService.Count == 0)
                return null;

            WfCfgService item = lstService[0];
            item.IsInput = false;
            // An error result carries only output columns.
            item.ServiceInputColumns = null;
            item.ServiceOutputColumns = WfCfgServiceParam.GetList(2, 13);
            item.ServiceContent = new Dictionary<string, object>();
            // These three keys become the child elements under the output parameter tag when the
            // result is converted to XML.
            item.ServiceContent.Add("error_code", errorNo);
            item.ServiceContent.Add("error_sub_code", errorSubNo);
            item.ServiceContent.Add("error_message", errorMessage);
            return item;
        }
        #endregion


        #region convert
        public string ConvertToXML()
        {
            // The root element depends on _isInput: false gives RNOP_SERVICE_RESULT, and true
            // gives RNOP_SERVICE_INPUT_PARA.
            Boolean IS_INPUT = true;
            XmlDocument doc = new XmlDocument();
            // The declaration names GBK, but the method returns a string, so the bytes actually
            // sent depend on how the caller encodes that string.
            XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", "GBK", null);
            doc.AppendChild(decl);

            XmlElement rootInstanceEle;
            if (_isInput == false)
                rootInstanceEle = doc.CreateElement("RNOP_SERVICE_RESULT");
            else
            {
                if (_isInput == IS_INPUT)
                    rootInstanceEle = doc.CreateElement("RNOP_SERVICE_INPUT_PARA");
                else
                    rootInstanceEle = doc.CreateElement("NULL");
            }

            doc.AppendChild(rootInstanceEle);

            // The header elements are written in this fixed order. A null header value is written
            // as an empty element.
            XmlElement instanceEle = doc.CreateElement("SERVICE_INSTANCE");
            rootInstanceEle.AppendChild(instanceEle);

            XmlElement element = doc.CreateElement("SERVICE_ID");
            element.InnerText = _serviceID.ToString();
            instanceEle.AppendChild(element);

            element = doc.CreateElement("VERSION");
            element.InnerText = _serviceVersion;
            instanceEle.AppendChild(element);

            element = doc.CreateElement("SERVICE_NAME");
            element.InnerText = _serviceName;
            instanceEle.AppendChild(element);

            element = doc.CreateElement("SERVICE_DESC");
            element.InnerText = _serviceDesc;
            instanceEle.AppendChild(element);

            XmlElement contentEle = doc.CreateElement("SERVICE_CONTENT");
            instanceEle.AppendChild(contentEle);
            // Service 604 writes one parameter element per dictionary in ServiceContentList; any
            // other service writes one element built from ServiceContent.
            if (_serviceID == 604)
            {
                foreach (Dictionary<string, object> tempService in ServiceContentList)
                {
                    // The tag comes from ParamTagIn or ParamTagOut, lowercased; ToLower throws if
                    // that tag was null, which happens when the column was DBNull. For example,
                    // ParamTagOut "ROW" with the entry a=1 gives <row><a>1</a></row>.
                    XmlElement paramEle = doc.CreateElement((_isInput == true) ? _paramTagIn.ToLower() : _paramTagOut.ToLower());
                    contentEle.AppendChild(paramEle);

                    foreach (KeyValuePair<string, object> temp in tempService)
                    {
                        // Each key must be a valid XML name or CreateElement throws, and a null
                        // value throws at ToString.
                        XmlElement temEle = doc.CreateElement(temp.Key);
                        temEle.InnerText = temp.Value.ToString();
                        paramEle.AppendChild(temEle);
                    }
                }
            }
            else
            {
                XmlElement paramEle = doc.CreateElement((_isInput == true)? _paramTagIn.ToLower() : _paramTagOut.ToLower());
                contentEle.AppendChild(paramEle);

                foreach (KeyValuePair<string, object> temp in ServiceContent)
                {
                    XmlElement temEle = doc.CreateElement(temp.Key);
                    temEle.InnerText = temp.Value.ToString();
                    paramEle.AppendChild(temEle);
                }
            }
            // InnerXml includes the GBK declaration at the front.
            return doc.InnerXml;
        }


        public void LoadFromXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the loaded text cannot pull in external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(new System.IO.StringReader(strXml));

            string rootName = "";
            // The root is the first element child, which skips the XML declaration, comments and
            // whitespace nodes.
            foreach (object temNode in doc.ChildNodes)
            {
                XmlNode node = (XmlNode)temNode;
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                rootName = node.Name;
                break;
            }
            // The root name is compared in upper case, but the XPath below uses rootName as
            // written, so the root may be in any case. The child paths, however, must match
            // exactly. A missing node makes SelectSingleNode return null, and the next member
            // access throws NullReferenceException.
            if (rootName.ToUpper() == "RNOP_SERVICE_INPUT_PARA")
            {
                _serviceID = int.Parse(doc.SelectSingleNode(rootName + "/SERVICE_INSTANCE/SERVICE_ID").InnerText);
                _serviceVersion = doc.SelectSingleNode(rootName + "/SERVICE_INSTANCE/VERSION").InnerText;
                _serviceName = doc.SelectSingleNode(rootName + "/SERVICE_INSTANCE/SERVICE_NAME").InnerText;
                _serviceDesc = doc.SelectSingleNode(rootName + "/SERVICE_INSTANCE/SERVICE_DESC").InnerText;

                // ServiceContent is replaced, while _serviceContentList is only added to.
                _serviceContent = new Dictionary<string, object>();
                // Content is read only when SERVICE_CONTENT's first child exists and itself has
                // children. An empty parameter element such as <row/> leaves the content empty.
                if (doc.SelectSingleNode(rootName + "/SERVICE_INSTANCE/SERVICE_CONTENT").FirstChild != null && doc.SelectSingleNode(rootName + "/SERVICE_INSTANCE/SERVICE_CONTENT").FirstChild.HasChildNodes != false)
                {
                    if (_serviceID == 604)
                    {
                        // For 604, every child of SERVICE_CONTENT becomes one dictionary keyed by
                        // its own children's names. A repeated name within one group makes
                        // Dictionary.Add throw ArgumentException.
                        foreach (object temNode in doc.SelectSingleNode(rootName + "/SERVICE_INSTANCE/SERVICE_CONTENT").ChildNodes)
                        {
                            XmlNode node = (XmlNode)temNode;

                            Dictionary<string, object> serviceContent = new Dictionary<string, object>(); ;
                            foreach (XmlNode temChildNode in node.ChildNodes)
                            {
                                serviceContent.Add(temChildNode.Name, temChildNode.InnerText);
                            }
                            _serviceContentList.Add(serviceContent);
                        }
                    }
                    else
                    {
                        // Only the first parameter element is read, and any later siblings are
                        // ignored. Values are stored as InnerText strings, even when ConvertToXML
                        // wrote them from ints.
                        foreach (object temNode in doc.SelectSingleNode(rootName + "/SERVICE_INSTANCE/SERVICE_CONTENT").FirstChild.ChildNodes)
                        {
                            XmlNode node = (XmlNode)temNode;
                            _serviceContent.Add(node.Name, node.InnerText);
                        }
                    }
                }
            }
            else if (rootName.ToUpper() == "SERVICE")
            {
                if (_serviceContent == null)
                    _serviceContent = new Dictionary<string, object>();
                if (doc.SelectSingleNode(rootName).FirstChild != null && doc.SelectSingleNode(rootName).FirstChild.HasChildNodes != false)
                {
                    foreach (object temNode in doc.SelectSingleNode(rootName).FirstChild.ChildNodes)
                    {
                        XmlNode node = (XmlNode)temNode;
                        _serviceContent.Add(node.Name, node.InnerText);
                    }
                }
            }
        }        
        #endregion


        /// <summary>
        /// Creates one object per row, matching column names in upper case so their case does not
        /// matter. DBNull cells are skipped, which leaves that property at null or 0, and unknown
        /// columns are ignored. A null table gives null.
        /// </summary>
        private static List<WfCfgService> Builder(DataTable dataTable)
        {
            if (dataTable == null) return null;
            List<WfCfgService> lstService = new List<WfCfgService>();
            WfCfgService item;
            foreach (DataRow row in dataTable.Rows)
            {
                item = new WfCfgService();
                foreach (DataColumn col in dataTable.Columns)
                {
                    if (row[col.ColumnName] == DBNull.Value) continue;
                    switch (col.ColumnName.ToUpper())
                    {
                        case "SERVICE_ID":
                            // Convert.ToInt32 throws when service_id cannot be converted to an
                            // integer.
                            item.ServiceID = Convert.ToInt32(row[col.ColumnName]);
                            break;
                        case "SERVICE_VERSION":
                            item.ServiceVersion = row[col.ColumnName].ToString();
                            break;
                        case "SERVICE_NAME":
                            item.ServiceName = row[col.ColumnName].ToString();
                            break;
                        case "SERVICE_DESC":
                            item.ServiceDesc = row[col.ColumnName].ToString();
                            break;
                        case "PARAM_TAG_IN":
                            item.ParamTagIn = row[col.ColumnName].ToString();
                            break;
                        case "PARAM_TAG_OUT":
                            item.ParamTagOut = row[col.ColumnName].ToString();
                            break;
                        case "PROVIDER_ID":
                            item.ProviderID =row[col.ColumnName].ToString();
                            break;
                        case "CUSTOMER_ID":
                            item.CustomerID = row[col.ColumnName].ToString();
                            break;
                        // The provider name comes from the column named PROVIDE_NAME; a column
                        // named PROVIDER_NAME would fall through and be ignored.
                        case "PROVIDE_NAME":
                            item.ProviderName = row[col.ColumnName].ToString();
                            break;
                        case "CUSTOMER_NAME":
                            item.CustomerName = row[col.ColumnName].ToString();
                            break;
                        case "DB_TBL_NAME":
                            item.DbTblName = row[col.ColumnName].ToString();
                            break;
                    }
                }
                lstService.Add(item);
            }
            return lstService;
        }
    }
}
