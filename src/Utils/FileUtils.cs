using System;
using System.IO;

namespace ModelBuilder.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// True while another process or stream holds the file so that it cannot be opened for reading
        /// and writing. A file that does not exist yet is not locked.
        /// </summary>
        public static bool IsFileLocked(FileInfo aFile)
        {
            if (!aFile.Exists)
                return false;

            try
            {
                using (FileStream stream = aFile.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
            }
            catch (IOException)
            {
                return true;
            }
            return false;
        }
    }
}
