/*
 * Holds one service call: a method name, its input content and the service's input and output
 * parameter definitions. The constructor loads both parameter lists for a service id. ConvertToXML
 * turns CallMethod and the single ServiceContent map into a SERVICE/IDA_SVR_COMPBILL document, and
 * ConvertToXMLs does the same with one billJavaBean per map in ServiceContentList. LoadFromXml
 * reads that same layout back into CallMethod and ServiceContent.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.DAL.Share;
using RNOP.UIDS.Model;

namespace RNOP.UIDS.CDMA.Model.Service
{
    /// <summary>
    /// 业务服务信息
    /// </summary>
    public class AsigService
    {

        /// <summary>
        /// 调用的方法名
        /// </summary>
        private string _callMethod;

        /// <summary>
        /// 调用服务的传入内容
        /// </summary>
        private IDictionary<string, object> _serviceContent;

        /// <summary>
        /// 调用服务的传入内容
        /// </summary>
        private List<Dictionary<string, object>> _serviceContentList = new List<Dictionary<string, object>>();

        /// <summary>
        /// 服务的输入参数列表
        /// </summary>
        private IList<WfCfgServiceParam> _serviceInputColumns;

        /// <summary>
        /// 服务的输出参数列表
        /// </summary>
        private IList<WfCfgServiceParam> _serviceOutputColumns;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="service_id">服务</param>
        public AsigService(int service_id)
        {
            // Content starts empty, so ConvertToXML works straight after construction and
            // LoadFromXml can add to it.
            _callMethod = "";
            _serviceContent = new Dictionary<string, object>();
            // The two lists come from the same lookup, with first argument 1 for inputs and 2 for
            // outputs.
            _serviceInputColumns = WfCfgServiceParam.GetList(1, service_id);
            _serviceOutputColumns = WfCfgServiceParam.GetList(2, service_id);
        }

        /// <summary>
        /// 调用的方法名
        /// </summary>
        public string CallMethod
        {
            get { return _callMethod; }
            set { _callMethod = value; }
        }

        /// <summary>
        /// 调用服务的传入内容
        /// </summary>
        public IDictionary<string, object> ServiceContent
        {
            get { return _serviceContent; }
            set { _serviceContent = value; }
        }

        /// <summary>
        /// 多条集合数据
        /// </summary>
        public List<Dictionary<string, object>> ServiceContentList
        {
            get { return _serviceContentList; }
            set { _serviceContentList = value; }
        }

        /// <summary>
        /// 服务的输入参数列表
        /// </summary>
        public IList<WfCfgServiceParam> ServiceInputColumns
        {
            get { return _serviceInputColumns; }
            set { _serviceInputColumns = value; }
        }

        /// <summary>
        /// 服务的输出参数列表
        /// </summary>
        public IList<WfCfgServiceParam> ServiceOutputColumns
        {
            get { return _serviceOutputColumns; }
            set { _serviceOutputColumns = value; }
        }

        /// <summary>
        /// 将数据转为XML文档
        /// </summary>
        /// <returns>Xml数据</returns>
        public string ConvertToXML()
        {
            // Output is one string, for example <?xml version="1.0"
            // encoding="GBK"?><SERVICE><IDA_SVR_COMPBILL><CALL_METHOD>m</CALL_METHOD><INPUT_XMLDATA><billJavaBean><a>1</a></billJavaBean></INPUT_XMLDATA></IDA_SVR_COMPBILL></SERVICE>.
            // The GBK declaration appears only as text in the string.
            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "GBK", null);

            //创建节点 
            xmlDoc.AppendChild(xmldecl);

            //创建元素节点 
            XmlElement xmlElem = xmlDoc.CreateElement("SERVICE");
            xmlDoc.AppendChild(xmlElem);

            XmlElement IDA_SVR_COMPBILL = xmlDoc.CreateElement("IDA_SVR_COMPBILL");
            xmlElem.AppendChild(IDA_SVR_COMPBILL);

            XmlElement xmlME1 = xmlDoc.CreateElement("CALL_METHOD");
            xmlME1.InnerText = _callMethod;
            IDA_SVR_COMPBILL.AppendChild(xmlME1);

            XmlElement INPUT_XMLDATA = xmlDoc.CreateElement("INPUT_XMLDATA");
            IDA_SVR_COMPBILL.AppendChild(INPUT_XMLDATA);

            XmlElement billJavaBean = xmlDoc.CreateElement("billJavaBean");
            INPUT_XMLDATA.AppendChild(billJavaBean);

            foreach (var element in ServiceContent)
            {
                XmlElement xmlME2;
                // Each key becomes an element name, so a key that is not a valid XML name makes
                // CreateElement throw. A null value throws at ToString.
                xmlME2 = xmlDoc.CreateElement(element.Key);
                xmlME2.InnerText = element.Value.ToString();
                billJavaBean.AppendChild(xmlME2);
            }
            return xmlDoc.InnerXml;
        }


        /// <summary>
        /// 将数据转为XML文档 用于转换成多个集合的数据
        /// </summary>
        /// <returns>Xml数据</returns>
        public string ConvertToXMLs()
        {
            // ServiceContent is ignored here. An empty ServiceContentList produces an
            // INPUT_XMLDATA element with no billJavaBean children.
            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "GBK", null);

            //创建节点 
            xmlDoc.AppendChild(xmldecl);

            //创建元素节点 
            XmlElement xmlElem = xmlDoc.CreateElement("SERVICE");
            xmlDoc.AppendChild(xmlElem);

            XmlElement IDA_SVR_COMPBILL = xmlDoc.CreateElement("IDA_SVR_COMPBILL");
            xmlElem.AppendChild(IDA_SVR_COMPBILL);

            XmlElement xmlME1 = xmlDoc.CreateElement("CALL_METHOD");
            xmlME1.InnerText = _callMethod;
            IDA_SVR_COMPBILL.AppendChild(xmlME1);

            XmlElement INPUT_XMLDATA = xmlDoc.CreateElement("INPUT_XMLDATA");
            IDA_SVR_COMPBILL.AppendChild(INPUT_XMLDATA);


            foreach (Dictionary<string, object> col in this.ServiceContentList)
            {

                XmlElement billJavaBean = xmlDoc.CreateElement("billJavaBean");
                INPUT_XMLDATA.AppendChild(billJavaBean);
                foreach (var element in col)
                {
                    XmlElement xmlME2;
                    xmlME2 = xmlDoc.CreateElement(element.Key);
                    xmlME2.InnerText = element.Value.ToString();
                    billJavaBean.AppendChild(xmlME2);
                }



            }
            return xmlDoc.InnerXml;
        }

        /// <summary>
        /// 从XML文档中加载Bean信息
        /// </summary>
        /// <param name="strXml">Xml数据</param>
        public void LoadFromXml(string strXml)
        {
            //加载XML数据
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(new StringReader(strXml));

            //查找根节点
            string rootName = "";
            // The first element child is taken as the root, skipping the declaration. If the text
            // has no element, rootName stays "" and nothing is loaded.
            foreach (XmlNode rootNode in xmlDoc.ChildNodes)
            {
                if (rootNode.NodeType == XmlNodeType.Element)
                {
                    rootName = rootNode.Name;
                    break;
                }
            }
            // The name check ignores case, but the XPath paths below reuse the actual rootName,
            // because XPath is case-sensitive. A missing CALL_METHOD or INPUT_XMLDATA node throws
            // a NullReferenceException.
            if (rootName.ToUpper() == "SERVICE")
            {
                _callMethod = xmlDoc.SelectSingleNode(rootName + "/IDA_SVR_COMPBILL/CALL_METHOD").InnerText;

                if (xmlDoc.SelectSingleNode(rootName + "/IDA_SVR_COMPBILL/INPUT_XMLDATA").FirstChild != null && xmlDoc.SelectSingleNode(rootName + "/IDA_SVR_COMPBILL/INPUT_XMLDATA").FirstChild.HasChildNodes)
                {
                    // Only the first child of INPUT_XMLDATA is read, so later billJavaBean
                    // elements from ConvertToXMLs output are dropped. Values come back as strings.
                    foreach (XmlNode colNode in xmlDoc.SelectSingleNode(rootName + "/IDA_SVR_COMPBILL/INPUT_XMLDATA").FirstChild.ChildNodes)
                    {
                        // ServiceContent is not cleared first. A repeated element name, or a key
                        // that is already present, makes Dictionary.Add throw.
                        _serviceContent.Add(colNode.Name, colNode.InnerText);
                    }
                }
            }
        }
    }
}
