/*
 * Extracts an archive into a folder with SharpCompress, keeping relative paths and replacing
 * existing files.
 */
using System;
using System.IO;
using SharpCompress.Archives;
using SharpCompress.Common;

namespace RenvaNor
{
    /// <summary>
    /// 解压RAR或ZIP升级包
    /// </summary>
    public class CWinRar
    {
        /// <summary>
        /// 把压缩包中的所有文件连同文件夹解压到目标文件夹, 覆盖已有文件
        /// </summary>
        /// <returns>错误信息，成功返回空字符串</returns>
        public static string Decompress(string archiveFile, string targetFolder)
        {
            try
            {
                ExtractionOptions options = new ExtractionOptions { ExtractFullPath = true, Overwrite = true };
                // ArchiveFactory.Open detects the archive format from the file's contents.
                using (IArchive archive = ArchiveFactory.Open(archiveFile))
                {
                    foreach (IArchiveEntry entry in archive.Entries)
                    {
                        // Directory entries are created explicitly so that empty folders also
                        // appear.
                        if (entry.IsDirectory) Directory.CreateDirectory(Path.Combine(targetFolder, entry.Key));
                        else entry.WriteToDirectory(targetFolder, options);
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                // Any entries extracted before the failure stay on disk.
                return ex.Message;
            }
        }
    }
}
