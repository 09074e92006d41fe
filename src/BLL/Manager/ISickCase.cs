/*
 * Declares save, delete, query and file download for sick-element cases. Single-item calls return
 * ActionResult and batch calls a bool. Files download by case ID or by a file name string into a
 * directory.
 */
using System;
using System.Collections.Generic;
using RNOP.UIDS.Model.Share.Manager;
using RNOP.UIDS.CustomObjects;
using RNOP.UIDS.CDMA.Model.Conditions;

namespace RNOP.UIDS.CDMA.BLL.Manager
{
    /// <summary>
    /// 网元病案例（密切关注异常点）管理
    /// </summary>
    public interface ISickCase
    {
        ActionResult Save(SickElement sickElement);

        bool Save(IList<SickElement> elements);

        ActionResult Delete(int caseId);

        bool Delete(int[] caseId);

        MDataTable Query(AlysTime alysTime, ObjFilter objFilter, String levelId);

        SickElement Query(int caseId);

        ActionResult DownloadFiles(int caseId, string fileDir);

        ActionResult DownloadFiles(string filenames, string fileDir);
    }
}
