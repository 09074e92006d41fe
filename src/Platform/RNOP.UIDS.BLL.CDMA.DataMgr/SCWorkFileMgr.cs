/*
 * Handles work files as plain file copies and deletes inside a folder tree. Upload copies local
 * files into a subfolder of the base folder, Download copies server files into a local folder, and
 * Delete removes server files. Each returns an ActionResult with a message and either the uploaded
 * names or the file count.
 */
using System.Collections.Generic;
using System.IO;
using RNOP.UIDS.CustomObjects;

namespace RNOP.UIDS.BLL.CDMA.DataMgr
{
    /// <summary>
    /// 工作文件的存放：文件服务器的根目录（cfg_app_config的ScWorkFIleFtpRoot）为一个文件夹，上传、下载、删除即复制和删除其中的文件
    /// </summary>
    public static class SCWorkFileMgr
    {
        /// <summary>
        /// 把文件复制到根目录下的相对目录中；ReturnObject为上传的文件名，以逗号分隔
        /// </summary>
        public static ActionResult Upload(string baseFolder, string relativeFolder, string[] files)
        {
            // The two parts are joined by plain concatenation, so one of them must supply the
            // separator, e.g. "D:\\ftp" + "\\work" gives "D:\\ftp\\work".
            string folder = baseFolder + relativeFolder;
            Directory.CreateDirectory(folder);
            List<string> names = new List<string>();
            foreach (string file in files)
            {
                // An existing file with the same name is overwritten, and only the file name is
                // kept, so two sources with the same name end up as one file. A failing copy
                // throws and stops the loop, and the files copied before it stay in place.
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
                names.Add(Path.GetFileName(file));
            }
            return new ActionResult(true, true, "文件上传成功", string.Join(",", names.ToArray()));
        }

        /// <summary>
        /// 把服务器上的文件（全路径）复制到本地目录filePath
        /// </summary>
        public static ActionResult Download(string baseFolder, string[] files, string filePath)
        {
            Directory.CreateDirectory(filePath);
            foreach (string file in files)
                File.Copy(file, Path.Combine(filePath, Path.GetFileName(file)), true);
            // The result value here is the number of files asked for, not a list of names.
            return new ActionResult(true, true, "文件下载成功", files.Length);
        }

        /// <summary>
        /// 删除服务器上的文件（全路径）
        /// </summary>
        public static ActionResult Delete(string baseFolder, string[] files)
        {
            foreach (string file in files)
                File.Delete(file);
            return new ActionResult(true, true, "文件删除成功", files.Length);
        }
    }
}
