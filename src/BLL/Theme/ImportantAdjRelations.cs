/*
 * Stores and queries "important adjacency" relations between a source and a target cell or
 * carrier. GetDataObject builds an ImportantAdjRelationData record from sector or carrier models,
 * copying the identity fields of both ends and stamping the current user and time. Insert, Update
 * and Delete pass records to the data access layer, and every relation is keyed by city, source
 * OID and target OID. Update removes the stored relation and then inserts the new one. Query
 * results for the UI grid go through FormatImpCellDataForUIGrid, which reshapes columns, fills
 * SID/NID from BTS lookups, turns the border type into text and sets the captions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Ralvitor.RNOP.Common.Jobs;
using RNOP.Framework;
using RNOP.Framework.Attributes;
using RNOP.UIDS.CDMA.DAL.BaseData;
using RNOP.UIDS.CDMA.DAL.Theme;
using RNOP.UIDS.CDMA.DAL.Theme.NeiOptimize;
using RNOP.UIDS.CDMA.Model.BaseData;
using RNOP.UIDS.CDMA.Model.Conditions;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.DAL.Share.BaseData;
using RNOP.UIDS.Model.Share.BaseData;
using RNOP.UIDS.Share.Utils;

namespace RNOP.UIDS.CDMA.BLL.Theme
{
    [ServiceImplementation]
    public class ImportantAdjRelations : IImportantAdjRelations, IWorkComponent
    {
        /// <summary>
        /// May stay null; the JobProgressListener property then resolves a listener on each access.
        /// </summary>
        private IJobProgressListener _progressListener;

        public MDataTable Query(int cityId, string[] cellOids, Int32? carrFreq)
        {
            var result = DAL_ImportantAdjRelations.Query(cityId,cellOids,carrFreq);
            // A null result from the data layer is passed on as null; otherwise the rows are
            // copied into a new MDataTable.
            if (result == null) return null;
            return CustomObjects.MDataTable.CopyFrom(result);
        }

        public bool IsAlreadyExists(int cityId, string oid, string tgtOid)
        {
            return ImportantAdjRelationData.IsAlreadyExists(cityId, oid, tgtOid);
        }

        public ImportantAdjRelationData GetOneRelationData(int cityId, string oid, string tgtOid)
        {
            return ImportantAdjRelationData.GetOneRelationData(cityId, oid, tgtOid);
        }

        public bool Insert(ImportantAdjRelationData data)
        {
            return DAL_ImportantAdjRelations.Insert(data);
        }

        public bool Insert(Model.CSector srcSector, Model.CSector tgtSector, string remark, bool isExtnbr, int borderType)
        {
            // The sector variant of GetDataObject never returns null, so there is no null check
            // here, unlike the carrier overload.
            var data = GetDataObject(srcSector, tgtSector, remark, isExtnbr, borderType);
            return Insert(data);
        }

        public ImportantAdjRelationData GetDataObject(Model.CSector srcSector, Model.CSector tgtSector, string remark, bool isExtnbr, int borderType)
        {
            // ProvinceId.Value throws InvalidOperationException when the source sector's city has
            // no province; the record uses the source sector's city, district and vendor, and the
            // target's fields come only from the target sector.
            var data = new ImportantAdjRelationData()
            {
                BorderType = borderType,            // 边界类型,0为正常小区,1为共塔,2为省内边界,3为国际边界
                IsExtnbr = isExtnbr,                // 是否外部邻区
                Remark = remark,
                CityId = srcSector.CityId,
                DistrictId = srcSector.DistrictId,
                LcName = srcSector.LcName,
                LevelId = "L00604",                 //区分小区,载频邻区关系的标志 小区4  载频5 
                Oid = srcSector.OID,
                Pn = srcSector.Pn,
                VendorId = srcSector.VendorId,
                ProvinceId = srcSector.City.ProvinceId.Value,
                RelatedBsc = srcSector.RelatedBsc,
                RelatedBts = srcSector.RelatedBts,
                RelatedMgw = srcSector.RelatedMgw,
                RelatedMsc = srcSector.RelatedMsc,
                SectorId = srcSector.OmcSectorid,
                TgtCityId = tgtSector.CityId,
                TgtDistrictId = tgtSector.DistrictId,
                TgtOid = tgtSector.OID,
                TgtLcName = tgtSector.LcName,
                TgtPn = tgtSector.Pn,
                TgtRelatedBsc = tgtSector.RelatedBsc,
                TgtRelatedBts = tgtSector.RelatedBts,
                TgtRelatedMgw = tgtSector.RelatedMgw,
                TgtRelatedMsc = tgtSector.RelatedMsc,
                TgtSectorId = tgtSector.OmcSectorid,
                TgtVendorId = tgtSector.VendorId,
                TimeStamp = DateTime.Now,
                UserId = LoginUser.Current.UserName
            };
            return data;
        }

        public bool Insert(Model.CCarr srcCarr, Model.CCarr tgtCarr, string remark, bool isExtnbr, int borderType)
        {
            // Any exception while building or inserting, such as an unknown province, is logged
            // and reported as false instead of being thrown.
            try
            {
                var data = GetDataObject(srcCarr, tgtCarr, remark, isExtnbr, borderType);
                if (data == null)
                {
                    return false;
                }
                return Insert(data);
            }
            catch (Exception ex)
            {
                LogHandle.Error(ex);
                return false;
            }
        }

        public ImportantAdjRelationData GetDataObject(Model.CCarr srcCarr, Model.CCarr tgtCarr, string remark, bool isExtnbr, int borderType)
        {
            var data = new ImportantAdjRelationData();
            data.BorderType = borderType;            // 边界类型,0为正常小区,1为共塔,2为省内边界,3为国际边界
            data.IsExtnbr = isExtnbr;                // 是否外部邻区
            data.Remark = remark;
            // Both carriers must resolve to a related sector; otherwise the method returns null
            // and no partial record is produced.
            var srcSector = Model.CSector.GetById(srcCarr.RelatedSector);
            var tgtSector = Model.CSector.GetById(tgtCarr.RelatedSector);
            if (srcSector == null || tgtSector == null)
            {
                return null;
            }
            // Carrier frequency, ID, name and OID come from the carrier, while location, PN,
            // vendor and network-element fields come from its sector.
            data.CarrFreq = srcCarr.CarrFreq;
            data.CarrId = srcCarr.CarrId;

            data.CityId = srcSector.CityId;
            data.DistrictId = srcSector.DistrictId;
            data.LcName = srcCarr.LcName;
            data.LevelId = "L00605";                 //区分小区,载频邻区关系的标志 小区4  载频5 
            data.Oid = srcCarr.Oid;
            data.Pn = srcSector.Pn;
            data.VendorId = srcSector.VendorId;
            data.ProvinceId = srcSector.City.ProvinceId.Value;
            data.RelatedBsc = srcSector.RelatedBsc;
            data.RelatedBts = srcSector.RelatedBts;
            data.RelatedMgw = srcSector.RelatedMgw;
            data.RelatedMsc = srcSector.RelatedMsc;
            data.RelatedSectorLcName = srcSector.LcName;
            data.RelatedSector = srcSector.Oid;
            data.SectorId = srcSector.OmcSectorid;

            data.TgtCarrFreq = tgtCarr.CarrFreq;
            data.TgtCarrId = tgtCarr.CarrId;
            data.TgtCityId = tgtSector.CityId;
            data.TgtDistrictId = tgtSector.DistrictId;
            data.TgtOid = tgtCarr.Oid;
            data.TgtLcName = tgtCarr.LcName;
            data.TgtPn = tgtSector.Pn;
            data.TgtRelatedSector = tgtSector.Oid;
            data.TgtRelatedSectorLcName = tgtSector.LcName;
            data.TgtRelatedBsc = tgtSector.RelatedBsc;
            data.TgtRelatedBts = tgtSector.RelatedBts;
            data.TgtRelatedMgw = tgtSector.RelatedMgw;
            data.TgtRelatedMsc = tgtSector.RelatedMsc;
            data.TgtSectorId = tgtSector.OmcSectorid;
            data.TgtVendorId = tgtSector.VendorId;
            data.TimeStamp = DateTime.Now;
            data.UserId = LoginUser.Current.UserName;
            
            return data;
        }

        public bool Update(ImportantAdjRelationData data)
        {
            // If Delete reports false, nothing is inserted and false is returned. If Delete
            // succeeds but Insert fails, the old relation is already gone.
            if(Delete(data))
            {
                return Insert(data);
            }
            return false;
        }

        public bool Update(Model.CCarr srcCarr, Model.CCarr tgtCarr, string remark, bool isExtnbr, int borderType)
        {
            // A null record means one of the carriers had no related sector.
            var data = GetDataObject(srcCarr, tgtCarr, remark, isExtnbr, borderType);
            if (data == null)
            {
                return false;
            }
            return Update(data);
        }

        public bool Update(Model.CSector srcSector, Model.CSector tgtSector, string remark, bool isExtnbr, int borderType)
        {
            // Sector records are never null, so the result goes straight to Update.
            var data = GetDataObject(srcSector, tgtSector, remark, isExtnbr, borderType);
            return Update(data);
        }

        public bool Delete(ImportantAdjRelationData data)
        {
            // Only city, source OID and target OID identify the row; all other fields of the
            // record are ignored.
            return Delete(data.CityId, data.Oid, data.TgtOid);
        }

        public bool Delete(int cityId, string oid, string tgtOid)
        {
            return DAL_ImportantAdjRelations.Delete(cityId, oid, tgtOid);
        }

        [JobDescription("查询重要邻区关系")]
        public MDataTable QueryForUIGrid3(int cityId, String[] cellOids, Int32? carrFreq)
        {
            return QueryForUIGrid(cityId, cellOids, carrFreq);
        }

        public MDataTable QueryForUIGrid(int cityId, String[] cellOids, Int32? carrFreq)
        {
            JobProgressListener.ReportWorkProgress("正在查询重要邻区数据...");
            // May return null, which FormatImpCellDataForUIGrid passes through unchanged.
            var dt = Query(cityId, cellOids, carrFreq);
            JobProgressListener.ReportWorkProgress("正在翻译字段...");
            dt = FormatImpCellDataForUIGrid(dt);
            JobProgressListener.ReportWorkProgress("查询完成...");
            return dt;
        }

        private MDataTable FormatImpCellDataForUIGrid(MDataTable dt)
        {
            // Tables without a province_id column, or a null table, are returned as they are.
            if (dt != null && dt.Columns["province_id"] != null)
            {
                dt.Columns.Remove("province_id");
                dt.Columns.Remove("service_type");
                dt.Columns.Add("border_type_1", typeof(string));
                var sidCol = dt.Columns.Add("SID", typeof(string));
                // Ordinals are set one after another: SID goes to 6 and NID to 7, and tgtSID and
                // tgtNID go to 19 and 20 in the table that already has those two columns.
                sidCol.SetOrdinal(6);
                var nidCol = dt.Columns.Add("NID", typeof(string));
                nidCol.SetOrdinal(7);
                var tgtSidCol = dt.Columns.Add("tgtSID", typeof(string));
                tgtSidCol.SetOrdinal(19);
                var tgtNidCol = dt.Columns.Add("tgtNID", typeof(string));
                tgtNidCol.SetOrdinal(20);
                var tablesMgr = ServiceLocator.GetInstance<ITablesManager>();

                // TableFormat may hand back a different table, so dt is reassigned and the rows
                // below are read from the formatted table.
                dt = tablesMgr.TableFormat(dt);

                foreach (DataRow row in dt.Rows)
                {
                    // When a BTS is not found, its SID and NID cells keep their default empty
                    // value.
                    Model.CBts bts = Model.CBts.GetById(row["related_bts"].ToString());
                    if (bts != null)
                    {
                        row["NID"] = bts.Nid;
                        row["SID"] = bts.Sid;
                    }
                    bts = Model.CBts.GetById(row["tgt_related_bts"].ToString());
                    if (bts != null)
                    {
                        row["tgtNID"] = bts.Nid;
                        row["tgtSID"] = bts.Sid;
                    }
                    // Only "0" maps to 非边界, and every other value maps to 省内边界. For example, "0"
                    // gives 非边界, and both "2" and "1" give 省内边界.
                    row["border_type_1"] = (row["border_type"].ToString() == "0" ? "非边界" : "省内边界");
                }
                // The numeric column is removed before the text column takes the name BORDER_TYPE,
                // so the grid shows the text value.
                dt.Columns.Remove("border_type");
                dt.Columns["border_type_1"].ColumnName = "BORDER_TYPE";
                JobProgressListener.ReportWorkProgress("正在设置列表标题...");
                dt.SetupCaptions("IMP_ADJ_INFO");
            }
            return dt;
        }

        [JobDescription("查询重要邻区漏配情况")]
        public MDataTable QueryLostInAdjListForUIGrid(int cityId,int vendorId,ObjFilter objFilter, Int32? carrFreq)
        {
            // Builds the vendor-specific implementation and hands it the raw listener field, so a
            // null field reaches it as null rather than as the located listener.
            var domain = NeiOptimizeBase.CreateInstance(vendorId);
            domain.JobProgressListener = _progressListener;
            JobProgressListener.ReportWorkProgress("正在查询重要邻区漏配数据...");
            var dt = domain.QueryImpCellLostInAdjList(cityId, objFilter, carrFreq);
            JobProgressListener.ReportWorkProgress("正在翻译字段...");
            dt = FormatImpCellDataForUIGrid(dt);
            JobProgressListener.ReportWorkProgress("查询完成...");
            return dt;
        }

        /// <summary>
        /// 输入源小区OID和目标小区OID；如果小区的归属 不同，则为外部邻区。因为小区的OID命名 是以归属的城市ID为头，
        /// 如CSHA_BTS_C0400MIX 属于长沙市，OID均为CSHA为头， HHHT_BTS_C0640 属于呼和浩特， 其OID均以HHHT为头
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="tgtOid"></param>
        /// <returns></returns>
        public bool IsExtern(string oid, string tgtOid)
        {
            // A null OID passes this check and then throws in Substring.
            if (oid == string.Empty || tgtOid == string.Empty)
            {
                return false;
            }
            // Compares the text before the first '.': "AB.1" and "CD.7" give "AB" and "CD", so the
            // result is true. An OID with no '.' makes Substring(0, -1) throw
            // ArgumentOutOfRangeException.
            var srcId = oid.Substring(0, oid.IndexOf('.'));
            var tgtId =tgtOid.Substring(0, tgtOid.IndexOf('.'));
            return (srcId != tgtId);
        }

        /// <summary>
        /// 是否为省内边界站
        /// </summary>
        /// <param name="cityId">小区归属的城市ID</param>
        /// <param name="tgtCityId">目标小区归属的城市ID</param>
        /// <returns></returns>
        public bool IsBorderBts(string cityId, string tgtCityId)
        {
            // Compares the city IDs as strings, so any difference counts as a border.
            return cityId != tgtCityId;
        }

        /// <summary>
        /// 获取邻区类型
        /// </summary>
        /// <param name="cityId">小区归属的城市ID</param>
        /// <param name="tgtCityId">目标小区归属的城市ID</param>
        /// <returns> ///边界类型,0为正常小区,1为共塔,2为省内边界,3为国际边界</returns>
        private int GetBorderType(string cityId, string tgtCityId)
        {
            // Returns only 2 or 0; the shared-tower value 1 and the international value 3 are
            // never produced here. For example, cities "5" and "7" give 2.
            return IsBorderBts(cityId, tgtCityId) ? 2 : 0;
        }

        public bool Insert(Model.CCarr srcCarr, Model.CCarr tgtCarr, string remark)
        {
            // Derives the external flag from the OID prefixes and the border type from the two
            // carriers' city IDs, then uses the full carrier Insert, which catches and logs
            // failures.
            return Insert(srcCarr, tgtCarr, remark, IsExtern(srcCarr.Oid, tgtCarr.Oid), GetBorderType(srcCarr.CityId.ToString(), tgtCarr.CityId.ToString()));
        }

        public bool Insert(Model.CSector srcSector, Model.CSector tgtSector, string remark)
        {
            // Same derivation for sectors; exceptions from the sector Insert are not caught.
            return Insert(srcSector, tgtSector, remark, IsExtern(srcSector.Oid, tgtSector.Oid), GetBorderType(srcSector.CityId.ToString(), tgtSector.CityId.ToString()));
        }

        public IJobProgressListener JobProgressListener
        {
            get { return _progressListener ?? ServiceLocator.GetInstance<IJobProgressListener>(); }
            set { _progressListener = value; }
        }

        public MDataTable QueryForUIGrid(int cityId)
        {
            // Passes null for both the cell list and the carrier frequency.
            return QueryForUIGrid(cityId, null, null);
        }

        /// <summary>
        /// 清空重要邻区配置表，谨慎使用
        /// </summary>
        /// <returns></returns>
        public bool RemoveAll()
        {
            // Delegates to the data layer, which clears the whole relation table, with no filter
            // on city.
            return DAL_ImportantAdjRelations.RemoveAll();
        }
    }
}
