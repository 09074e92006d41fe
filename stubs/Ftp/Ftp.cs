// Stand-in for the FTP server of the attachments (MetarNet.Net.Ftp, a client library that is not available): the
// server is the folder data/ftp/<host> under the current directory; a login is accepted as given.
using System;
using System.IO;

namespace MetarNet.Net
{
    /// <summary>FTP连接选项</summary>
    public enum FtpOptions
    {
        AutoPassive
    }

    /// <summary>FTP客户端：服务器为当前目录下的 data/ftp/主机名 文件夹</summary>
    public class Ftp
    {
        private string root;

        public FtpOptions Options { get; set; }

        public void Connect(string host)
        {
            root = Path.Combine(Path.Combine(Path.Combine(Environment.CurrentDirectory, "data"), "ftp"), host);
            Directory.CreateDirectory(root);
        }

        public void Login(string user, string password)
        {
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(Local(path));
        }

        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(Local(path));
        }

        public bool FileExists(string path)
        {
            return File.Exists(Local(path));
        }

        public void PutFile(string localFile, string remoteFile)
        {
            File.Copy(localFile, Local(remoteFile), true);
        }

        public void GetFile(string remoteFile, Stream stream)
        {
            using (FileStream file = File.OpenRead(Local(remoteFile)))
                file.CopyTo(stream);
        }

        private string Local(string path)
        {
            return Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/'));
        }
    }
}
