/*
 * Extracts every non-directory entry of a zip archive into a destination folder, by default the
 * startup folder, overwriting existing files. Before each extraction, the entry's resolved path is
 * checked to stay under that folder. Any failure shows a message naming the entry and returns
 * false.
 */
using Ionic.Zip;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace VallaLor.Tools
{
    public class Zip
    {
        public static bool UnpackUpdateZip(string pFile, string pDestPath = "")
        {
            string path = string.IsNullOrEmpty(pDestPath) ? Application.StartupPath : pDestPath;
            using (ZipFile zipFile = ZipFile.Read(pFile))
            {
                ZipEntry zipEntry = null;

                try
                {
                    string basePath = Path.GetFullPath(path);
                    // The trailing separator keeps a sibling such as C:\app2\x from passing the
                    // prefix test for C:\app.
                    if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        basePath += Path.DirectorySeparatorChar;

                    foreach (var entry in from f in zipFile
                                         where f.IsDirectory == false
                                         select f)
                    {
                            
                        zipEntry = entry;
                        string targetPath = Path.GetFullPath(Path.Combine(basePath, entry.FileName));
                        if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                            throw new IOException($"Путь {entry.FileName} выходит за пределы папки {basePath}");
                        entry.Extract(path, ExtractExistingFileAction.OverwriteSilently);
                        // The variable is cleared after each success, so an error outside an entry
                        // reports an empty name.
                        zipEntry = null;
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Ошбика распаковки файла {zipEntry?.FileName} : {ex}");
                    return false;
                }
            }

            return true;
        }
    }
}
