/*
 * Stores the five inputs for judging LAC size in one dictionary keyed by their Chinese labels.
 * Each typed property reads and writes its own entry, so changes made through ConfigDict and
 * through the properties act on the same data.
 */
using System.Collections.Generic;

namespace RNOP.UIDS.CDMA.BLL.Theme.LACOptimize
{
    /// <summary>
    /// LAC大小合理性判断
    /// </summary>
    public class LacSizeConfig
    {
        /// <summary>
        /// The capacity of 5 matches the five keys added by the parameterless constructor; removing
        /// a key through ConfigDict makes the matching getter throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, double> configs = new Dictionary<string, double>(5);
        public Dictionary<string, double> ConfigDict
        {
            get { return configs; }
        }

        public LacSizeConfig()
        {
            // Defaults: one paging channel, one shared carrier, 12 neighbours per cell, one
            // carrier, and a CAM flag of 1.
            configs.Add("每载频扇区的寻呼信道数",1);
            configs.Add("共用寻呼信道的载频数",1);
            configs.Add("小区的平均邻区个数",12);
            configs.Add("载频数目",1);
            configs.Add("系统是否采用CAM",1);
        }

        public LacSizeConfig(double pagingChannelCountPerCarr, double sharedPagingChannelCount, double adjCountPerCell,
                              double carrierFrequencyCount, double isCAMUsed)
            : this()
        {
            // Runs after this() has seeded all the keys, so each setter overwrites a default
            // instead of adding a new entry.
            this.PagingChannelCountPerCarr = pagingChannelCountPerCarr;
            this.SharedPagingChannelCount = sharedPagingChannelCount;
            this.AdjCountPerCell = adjCountPerCell;
            this.CarrierFrequencyCount = carrierFrequencyCount;
            this.IsCAMUsed = isCAMUsed;
        }

        /// <summary>
        /// 每载频扇区的寻呼信道数
        /// </summary>
        public double PagingChannelCountPerCarr
        {
            get { return configs["每载频扇区的寻呼信道数"]; }
            set { configs["每载频扇区的寻呼信道数"] = value; }
        }
        /// <summary>
        /// 共用寻呼信道的载频数
        /// </summary>
        public double SharedPagingChannelCount
        {
            get { return configs["共用寻呼信道的载频数"]; }
            set { configs["共用寻呼信道的载频数"] = value; }
        }
        /// <summary>
        /// 小区的平均邻区个数
        /// </summary>
        public double AdjCountPerCell
        {
            get { return configs["小区的平均邻区个数"]; }
            set { configs["小区的平均邻区个数"] = value; }
        }
        /// <summary>
        /// 载频数目
        /// </summary>
        public double CarrierFrequencyCount
        {
            get { return configs["载频数目"]; }
            set { configs["载频数目"] = value; }
        }
        /// <summary>
        /// 系统是否采用CAM
        /// </summary>
        public double IsCAMUsed
        {
            get { return configs["系统是否采用CAM"]; }
            set { configs["系统是否采用CAM"] = value; }
        }

    }
}
