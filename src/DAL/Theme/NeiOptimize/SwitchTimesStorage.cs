/*
 * Data holders for handover counts between neighbour cells. SwitchTimesStorage records a source
 * and target pair at carrier or sector level, with its handover count, share and weighting
 * factors. SwitchTimesKey identifies a source and target oid pair through equality, hashing and
 * ordering, so that it can key dictionaries or sorted collections.
 */
using System;

namespace RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize
{
    public class SwitchTimesStorage
    {
        public String SrcCarrOid = String.Empty;

        public String TgtCarrOid = String.Empty;

        public String SrcSectorOid = String.Empty;

        public String TgtSectorOid = String.Empty;

        public Int32 SwitchTimes = 0;

        public float SwitchPercent = 0f;

        /// <summary>
        /// 时间权指标
        /// </summary>
        public float SwitchPercentFactor = 0f;

        /// <summary>
        /// 时间权 站间距
        /// </summary>
        public float SiteDistanceFactor = 0f;

        public float Distance = 0f;

        public SwitchTimesStorage(Int32 times, float percent)
        {
            this.SwitchTimes = times;
            this.SwitchPercent = percent;
        }
        /// <summary>
        /// Chains to the full constructor, so the sector oids become null rather than the
        /// String.Empty from their initializers; the sector-level constructor does the same to the
        /// carrier oids.
        /// </summary>
        public SwitchTimesStorage(String srcCarrOid, String tgtCarrOid, Int32 times, float percent)
            : this(srcCarrOid, tgtCarrOid, null, null, times, percent)
        { }
        public SwitchTimesStorage(Int32 times, float percent, String srcSectorOid, String tgtSectorOid)
            : this(null, null, srcSectorOid, tgtSectorOid, times, percent)
        { }
        /// <summary>
        /// Field initializers run before this body, so every value set here overwrites its default.
        /// </summary>
        public SwitchTimesStorage(String srcCarrOid, String tgtCarrOid, String srcSectorOid, String tgtSectorOid, Int32 times, float percent)
        {
            this.SwitchTimes = times;
            this.SwitchPercent = percent;
            this.SrcSectorOid = srcSectorOid;
            this.TgtSectorOid = tgtSectorOid;
            this.SrcCarrOid = srcCarrOid;
            this.TgtCarrOid = tgtCarrOid;
        }
        public SwitchTimesStorage()
        {
        }
    }

    public class SwitchTimesKey : IComparable
    {
        public String SourceOid = String.Empty;

        public String TargetOid = String.Empty;

        public SwitchTimesKey(String srcOid, String tgtOid)
        {
            this.SourceOid = srcOid;
            this.TargetOid = tgtOid;
        }
        public SwitchTimesKey()
        {
        }

        #region IComparable 成员

        /// <summary>
        /// Compares the argument against this instance, so the sign is reversed from the usual
        /// convention and sorting puts keys in descending order. Sources use culture-sensitive
        /// CompareTo, targets use ordinal order, and objects of any other type return -1. Example:
        /// for this ("A","X") against ("B","X"), "B".CompareTo("A") is positive.
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            if (obj.GetType() == typeof(SwitchTimesKey))
            {
                SwitchTimesKey key = obj as SwitchTimesKey;
                if (key.SourceOid == this.SourceOid && key.TargetOid == this.TargetOid)
                {
                    return 0;
                }
                else
                {
                    return key.SourceOid == SourceOid ? String.CompareOrdinal(key.TargetOid, TargetOid) : key.SourceOid.CompareTo(SourceOid);
                }
            }
            return -1;
        }

        #endregion

        public override bool Equals(object obj)
        {
            SwitchTimesKey key = obj as SwitchTimesKey;
            // A null argument or an object of another type is never equal.
            if (key == null)
            {
                return false;
            }
            else
            {
                if (key.SourceOid == this.SourceOid && key.TargetOid == this.TargetOid)
                    return true;
                else return false;
            }
        }
        public override int GetHashCode()
        {
            // Hashes the concatenation, so ("ab","c") and ("a","bc") share a hash while Equals
            // still tells them apart; null fields concatenate as empty.
            return (SourceOid + TargetOid).GetHashCode();
        }
    }
}
