/*
 * Declares data slicing setup: read-only lists of holidays and slice data types, and create,
 * update and delete for slice projects and for slice times within a project. Slice logs are read
 * by time ID or by analysis time. Deletes take a needConfirm flag, time deletes accept several
 * IDs, and GetDate builds a date from year, month and day.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.Model;
using RNOP.UIDS.Model.GSM.Conditions;

namespace RNOP.UIDS.CDMA.BLL.DataMgr
{
    /// <summary>
    /// 数据切片：节假日、切片数据类型、切片项目、切片时间和切片日志
    /// </summary>
    public interface IDataSlice
    {
        List<BaseObject> GetHoliday();

        List<BaseObject> GetSliceDataType();

        MDataTable GetSliceProject();

        ActionResult AddSliceProject(SliceProject sliceProject);

        ActionResult UpdateSliceProject(SliceProject sliceProject);

        ActionResult DeleteSliceProject(int projectID, bool needConfirm);

        MDataTable GetSliceTimeTable(int projectID);

        MDataTable GetSliceTimeTable();

        ActionResult AddSliceTimes(SliceTime sliceTime);

        ActionResult UpdateSliceTimes(SliceTime sliceTime);

        ActionResult DeleteSliceTimes(int[] timeID, bool needConfirm);

        MDataTable GetSliceLogInfo(int timeID);

        MDataTable GetSliceLogInfo(AlysTime alysTime);

        DateTime GetDate(int year, int month, int day);
    }
}
