/*
 * Reads and writes the app's files under the personal folder from Environment.GetFolderPath, with
 * names given relative to it. Most methods resolve names through getFilePathByName, which creates
 * any missing parent folders before returning the full path, so even the existence checks can
 * create folders. Content comes from a URL download, a bundled asset opened through the
 * MainActivity context, or a caller's stream, and each is copied in 32 KB chunks into a newly
 * created file. Some methods hand errors to ExceptionHandler, while others let them reach the
 * caller.
 */
using Android.Content.Res;
using System;
using System.IO;
using System.Net;

namespace MiveLio
{
    public class AndroidFileAccess : IFileAccess
    {
        private const int bufferSize = 32768;

        public float GetFontScale()
        {
            return Android.Content.Res.Resources.System.Configuration.FontScale;
        }

        /// <summary>
        /// Even this check creates missing parent folders of fileName, through getFilePathByName.
        /// </summary>
        public bool FileExists(string fileName)
        {
            string filePath = getFilePathByName(fileName);
            return File.Exists(filePath);
        }

        public bool DirectoryExists(string directoryName)
        {
            string filePath = getFilePathByName(directoryName);
            return Directory.Exists(filePath);
        }
        public string LoadText(string fileName)
        {
            string filePath = getFilePathByName(fileName);
            string text = null;
            // File.OpenRead throws when the file is missing, and that exception reaches the
            // caller.
            using (StreamReader reader = new StreamReader(File.OpenRead(filePath)))
            {
                text = reader.ReadToEnd();
            }
            return text;
        }

        /// <summary>
        /// Unlike getFilePathByName, this only joins the name to the personal folder and creates no
        /// folders.
        /// </summary>
        public string CreateDocumentPath(string fileName)
        {

            string dirPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return Path.Combine(dirPath, fileName);
        }

        public void SaveFileFromUrl(string fileName, string url)
        {
            string filePath = getFilePathByName (fileName);
            WebRequest wr = WebRequest.Create(url);

            WebResponse ws = wr.GetResponse();
            int read;
            byte[] buffer = new byte[bufferSize];

            using(Stream webstream = ws.GetResponseStream()) {
                // Create truncates, so a shorter download over an existing longer file keeps no old
                // bytes at the end.
                using (Stream fileStream = File.Create (filePath)) {
                    // Copies until Read returns 0, which marks the end of the response.
                    do {
                        read = webstream.Read (buffer, 0, buffer.Length);
                        if (read > 0) {
                            fileStream.Write (buffer, 0, read);
                        }
                    } while (read > 0);
                }
            }
        }

        /// <summary>
        /// Creates each folder named before the last separator, then joins the whole name to the
        /// personal folder. For example, a/b/c.txt creates a and a/b if they are missing and
        /// returns the personal path plus a/b/c.txt, while a name with no separator creates
        /// nothing.
        /// </summary>
        private string getFilePathByName(string fileName)
        {
            string[] tokens = fileName.Split(Path.DirectorySeparatorChar);
            string dirPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var filePath = dirPath;
            for (int i = 0; i < tokens.Length - 1; i++)
            {
                filePath = Path.Combine(filePath, tokens[i]);
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
            }
            string path = Path.Combine(dirPath, fileName);
            return path;
        }

        public void SaveTextFile(string fileName, string content)
        {
            try
            {
                string filePath = getFilePathByName(fileName);
                File.WriteAllText(filePath, content);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// The target is created anew, so an existing longer file is replaced as a whole.
        /// </summary>
        public void CopyContent(string relativeSource, string targetFile)
        {
            string filePath = getFilePathByName (targetFile);
            // Instance is set in MainActivity.OnCreate, so this needs that activity to have been
            // created first.
            AssetManager assets = MiveLio.Droid.MainActivity.Instance.ApplicationContext.Assets;
            Stream inputStream = assets.Open (relativeSource);
            FileStream outputStream = File.Create (filePath);
            streamCopy(inputStream, outputStream);

        }

        /// <summary>
        /// Takes ownership of both streams and closes them once the copy reaches the end, so
        /// callers must not use them afterwards.
        /// </summary>
        private void streamCopy(Stream inputStream, Stream outputStream) {
            int read;
            byte[] buffer = new byte[bufferSize];
            do {
                read = inputStream.Read (buffer, 0, buffer.Length);
                if (read > 0) {
                    outputStream.Write (buffer, 0, read);
                }
            } while (read > 0);

            inputStream.Close ();
            outputStream.Close ();
        }

        public void UnzipContent(string relativeZipFile, string folderName)
        {


            throw new NotImplementedException();

        }

        /// <summary>
        /// Returns null instead of throwing when the file can't be opened; a returned stream is the
        /// caller's to close.
        /// </summary>
        public Stream GetFileStream(string fileName)
        {
            FileStream fs = null;
            try
            {
                string filePath = getFilePathByName (fileName);
                fs = File.OpenRead(filePath);
            }
            catch(Exception)
            {
                int idxOfSeparator = fileName.IndexOf(Path.DirectorySeparatorChar);
                if (idxOfSeparator > -1)
                {
                    string folderName = getFilePathByName(fileName.Substring(0, idxOfSeparator));
                    if (Directory.Exists(folderName))
                    {
                        var files = Directory.GetFiles(folderName);
                        int count = files.Length;
                    }
                }
            }
            return fs;
        }

        public void CreateDirectory(string dirName)
        {
            string filePath = getFilePathByName(dirName);
            // A plain file at the target path is deleted first, since a directory can't be created
            // where a file of that name exists.
            if(File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
        }

        public void WriteStream(Stream inputStream, string fileName)
        {
            string filePath = getFilePathByName(fileName);
            int read;
            using (Stream outputStream = File.Create (filePath))
            {
                byte[] buffer = new byte[bufferSize];
                do {
                    read = inputStream.Read (buffer, 0, buffer.Length);
                    if (read > 0) {
                        outputStream.Write (buffer, 0, read);
                    }
                } while (read > 0);

                // The input stream is closed here too, so the caller gives it up by passing it in.
                inputStream.Close ();
            }
        }


    
        public string GetFileName(string fileName)
        {
            string path = getFilePathByName(fileName);
           return path;
        }

        public void Delete(string fileName, bool isFolder)
        {
            try
            {
                string path = getFilePathByName(fileName);
                if (isFolder)
                {
                    // true deletes the folder together with everything inside it.
                    Directory.Delete(path,true);
                }
                else
                {
                    File.Delete(path);
                }
            }
            catch(Exception e)
            {
                // As in SaveTextFile, failures go to ExceptionHandler instead of reaching the
                // caller.
                ExceptionHandler.Handle(e);
            }
        }

    }
}
