/*
 * File and folder operations behind one interface, mostly taking and returning F# options so that
 * an absent path, content or result is None instead of null. Writes, deletes, copies and checks
 * report their outcome as a bool. Path helpers resolve environment variables, combine and expand
 * paths, validate them and look for the first unused numbered file name.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.FSharp.Core;

namespace SpecFlow.Plus.Shared.Services
{
    public interface IFileSystemService
    {
        bool FileExists(string filePath);
        bool FileExists(FSharpOption<string> filePathOption);

        FSharpOption<IEnumerable<string>> ReadLinesFromFile(string filePath);

        FSharpOption<string> ReadStringFromFile(FSharpOption<string> filePath);

        FSharpOption<string> ReadStringFromFile(
            FSharpOption<string> filePath,
            FSharpOption<Encoding> encoding);

        bool WriteLinesToFile(
            string filePath,
            IEnumerable<string> lines);

        bool WriteStringToFile(
            FSharpOption<string> filePath,
            FSharpOption<string> content);

        /// <summary>
        /// Unlike WriteStringToFile, an existing file is replaced.
        /// </summary>
        bool ForceWriteStringToFile(
            FSharpOption<string> filePath,
            FSharpOption<string> content);

        bool AppendStringToFile(
            FSharpOption<string> filePath,
            FSharpOption<string> contentToAppend);

        FSharpOption<string> GetParentFolder(string path);
        FSharpOption<string> GetParentFolder(FSharpOption<string> pathOption);

        bool CreateFolder(string path);
        bool FolderExists(string path);
        /// <summary>
        /// Unlike its option overload, this one returns nothing, so its outcome is not reported as
        /// a value.
        /// </summary>
        void DeleteFolder(string path);

        bool CreateFolder(FSharpOption<string> pathOption);
        bool FolderExists(FSharpOption<string> pathOption);
        bool DeleteFolder(FSharpOption<string> pathOption);

        string ResolveEnvironmentVariables(string source);
        FSharpOption<string> ResolveEnvironmentVariables(FSharpOption<string> source);
        bool DeleteFile(string filePath);

        bool CopyFileToFolder(
            FSharpOption<string> sourceFilePath,
            FSharpOption<string> destinationFolderPath);

        bool IsValidPath(FSharpOption<string> pathOption);

        FSharpOption<Stream> CreateWriteStreamForFile(FSharpOption<string> filePathOption);

        FSharpOption<string> CombinePaths(
            IEnumerable<FSharpOption<string>> paths);

        /// <summary>
        /// The params overload lets callers list paths inline, while the IEnumerable overload takes
        /// a prebuilt sequence.
        /// </summary>
        FSharpOption<string> CombinePaths(
            params FSharpOption<string>[] paths);

        FSharpOption<string> GetFullPath(FSharpOption<string> relativePath);

        /// <summary>
        /// Takes the same pattern and start-number parameters as
        /// IFileNameService.GetNumberedFileNames; the second overload adds a count.
        /// </summary>
        FSharpOption<string> GetFirstAvailableFileName(
            string fileNamePattern,
            int startNumber);

        FSharpOption<string> GetFirstAvailableFileName(
            string fileNamePattern,
            int startNumber,
            int count);

        /// <summary>
        /// Returns FileInfo objects, whereas the next method filters by a search pattern and
        /// returns name strings.
        /// </summary>
        IEnumerable<FileInfo> GetFilesInDirectory(string directoryPath);
        IEnumerable<string> GetFullNamesOfFilesInDirectory(string directoryPath, string searchPattern);

        string GetTempFileName();
    }
}
