/*
 * Extracts a zip file from app storage into a folder, then deletes the zip whether extraction
 * worked or not. Every entry's target path passes through GetEntryPath before anything is written.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace MiveLio
{
    public class Compressor
    {
        public Compressor()
        {

        }

        public void Unzip(string file, string folder)
        {
            IFileAccess fileAccess = App.Instance.Plattform.FileAccess;
            try
            {
                fileAccess.CreateDirectory(folder);

                using (ZipArchive archive = new ZipArchive(fileAccess.GetFileStream(file)))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        fileAccess.WriteStream(entry.Open(), GetEntryPath(folder, entry.FullName));
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed extraction removes the partly filled folder and shows UnzipFailed to
                // the user instead of the generic message.
                fileAccess.Delete(folder, true);
                ExceptionHandler.Handle(ex, Text.UnzipFailed);
            }
            finally
            {
                try
                {
                    // A failure to delete the zip does not fail the unzip itself; it is only
                    // logged.
                    fileAccess.Delete(file, false);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex);
                }
            }
        }

        private static string GetEntryPath(string folder, string entryName)
        {
            // Refuses entries that are empty, rooted or start with a slash, and any segment equal
            // to '..' or containing a colon. For example, 'audio/step1.mp3' becomes
            // folder/audio/step1.mp3, while '../x' throws.
            if (String.IsNullOrEmpty(entryName) || Path.IsPathRooted(entryName) || entryName.StartsWith("/") || entryName.StartsWith("\\"))
                throw new IOException("Zip entry '" + entryName + "' lies outside the target folder.");
            foreach (var part in entryName.Split('/', '\\'))
            {
                if (part == ".." || part.Contains(":"))
                    throw new IOException("Zip entry '" + entryName + "' lies outside the target folder.");
            }
            return Path.Combine(folder, entryName);
        }
    }
}
