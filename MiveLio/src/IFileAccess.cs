/*
 * Declares operations on local storage: checking, reading, writing, copying, unzipping and
 * deleting files and folders, saving content from a URL, and building document paths. QuoteLoader
 * uses FileExists and CopyContent to seed its quote file from the payload folder.
 */
using System.Net.Http;
using Xamarin.Forms;

namespace MiveLio
{
    using System.IO;

    public interface IFileAccess
    {
        float GetFontScale();

        void SaveFileFromUrl(string fileName, string url);

        string LoadText(string fileName);

        void SaveTextFile(string fileName, string content);

        bool FileExists(string fileName);

        bool DirectoryExists(string directoryName);

        void CopyContent(string relativeSource, string targetFile);

        void UnzipContent(string relativeZipFile, string folderName);

        Stream GetFileStream(string fileName);

        void CreateDirectory(string dirName);

        void WriteStream(Stream stream, string fileName);

        string GetFileName(string fileName);

        void Delete(string fileName, bool isFolder);

        string CreateDocumentPath(string fileName);
    }
}
