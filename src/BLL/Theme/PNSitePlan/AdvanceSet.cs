/*
 * Persists the PN planning advanced settings as an XML file under the application's data\config
 * folder, using XmlSerializer on PNAdvanceSetModel. ReadXml first writes a default file through
 * CreatXml when none exists, then deserialises it. SaveXml replaces the file as a whole.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace RNOP.UIDS.CDMA.BLL.Theme.PNSitePlan
{
    public class AdvanceSet
    {
        /// <summary>
        /// Built from Application.StartupPath when the object is created, so the path follows the
        /// executable's folder, not the current directory.
        /// </summary>
        private readonly string XmlPath = Application.StartupPath + "\\data\\config\\PNAdvanceSetting.xml";
        public PNAdvanceSetModel ReadXml()
        {
            PNAdvanceSetModel model = null;
            if (!File.Exists(XmlPath))
            {
                // Writing the defaults first means the open below finds a file unless CreatXml's
                // write failed.
                CreatXml();
            }
            using (FileStream fs=new FileStream(XmlPath,FileMode.Open))
            {
                try
                {
                    System.Xml.Serialization.XmlSerializer xmlSerializer =
                        new System.Xml.Serialization.XmlSerializer(typeof(PNAdvanceSetModel));
                    model = (PNAdvanceSetModel)xmlSerializer.Deserialize(fs);
                }
                catch
                {
                    // A file that cannot be deserialised is not reported: model stays null and
                    // ReadXml returns null, so callers must handle a null result.
                    fs.Close();
                }
            }
            return model;
        }

        public void SaveXml(PNAdvanceSetModel model)
        {
            System.Xml.Serialization.XmlSerializer xmlSerializer =
                new System.Xml.Serialization.XmlSerializer(model.GetType());
            if (File.Exists(XmlPath))
            {
                // The old file is deleted before writing; FileMode.Create below would also
                // truncate it.
                File.Delete(XmlPath);
            }
            using (FileStream fs = new FileStream(XmlPath, FileMode.Create))
            {
                try
                {
                    xmlSerializer.Serialize(fs, model);
                }
                catch
                {
                    // Exceptions from Serialize are caught and not rethrown, so SaveXml gives no
                    // sign of failure.
                    fs.Close();
                }
            }
        }

        private void CreatXml()
        {
            PNAdvanceSetModel model = new PNAdvanceSetModel();
            // IsIndoor 2 means outdoor, per the note on the property; MinPnDis 168 and a
            // SpinRadius of 500 metres are the values the first ReadXml returns.
            model.IsIndoor = 2;
            model.IsNewSector = 0;
            model.Latitude = 0;
            model.Longitude = 0;
            model.MinPnDis = 168;
            model.SpinRadius = 500;
            SaveXml(model);
        }
    }

    [Serializable]
    public class PNAdvanceSetModel
    {
        private double _SpinRadius = 0;
        /// <summary>
        /// 扰动半径（米）
        /// </summary>
        public double SpinRadius
        {
            get { return _SpinRadius; }
            set { _SpinRadius = value; }
        }

        private int _IsIndoor = 0;
        /// <summary>
        /// 保持规划结构是否室内
        /// </summary>
        public int IsIndoor
        {
            //0--不考虑，1--室内，2--室外
            get { return _IsIndoor; }
            set { _IsIndoor = value; }
        }
        private int _MinPnDis = 0;
        /// <summary>
        /// 保持规划结构符合性PN最小距离
        /// </summary>
        public int MinPnDis
        {
            get { return _MinPnDis; }
            set { _MinPnDis = value; }
        }

        private int _IsNewSector = 0;
        /// <summary>
        /// 扇区是否需要新增
        /// </summary>
        public int IsNewSector
        {
            get { return _IsNewSector; }
            set { _IsNewSector = value; }
        }

        private double _Longitude = 0;
        /// <summary>
        /// 经度
        /// </summary>
        public double Longitude
        {
            get { return _Longitude; }
            set { _Longitude = value; }
        }

        private double _Latitude = 0;
        /// <summary>
        /// 纬度
        /// </summary>
        public double Latitude
        {
            get { return _Latitude; }
            set { _Latitude = value; }
        }

        /// <summary>
        /// Starts as an empty list, not null, so callers can add to PnList straight away.
        /// </summary>
        private List<string> _PnList=new List<string>();
        /// <summary>
        /// 已设置PN码
        /// </summary>
        public List<string> PnList
        {
            get { return _PnList; }
            set { _PnList = value; }
        }
        
    }
}
