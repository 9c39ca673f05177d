/*
 * Wraps System.IO file and folder operations behind calls that take F# options. A missing path, a
 * missing file or a path without a parent folder becomes None or false instead of an exception.
 * String overloads convert to options and forward to the option overloads, so both share the same
 * checks. Write methods first resolve the parent folder through GetParentFolder and create it if
 * it is absent. They then open the file in a mode chosen per method: truncate, create-new-only or
 * append. The injected file name service supplies the file name for copying and the numbered
 * candidates for GetFirstAvailableFileName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Extensions;
using Microsoft.FSharp.Core;


namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class FileSystemService : IFileSystemService
    {
        /// <summary>
        /// Used only by CopyFileToFolder and GetFirstAvailableFileName to get file names.
        /// </summary>
        private readonly IFileNameService _fileNameService;

        public FileSystemService(IFileNameService fileNameService)
        {
            _fileNameService = fileNameService;
        }

        public bool FileExists(string filePath)
        {
            // A null path becomes None through AsFSharpOption, so it reports false without
            // reaching File.Exists.
            return FileExists(filePath.AsFSharpOption());
        }

        public bool FileExists(FSharpOption<string> filePathOption)
        {
            // File.Exists also returns false for a folder and for a path it cannot check, so true
            // means an existing regular file.
            return filePathOption.IsSome() && File.Exists(filePathOption.Value);
        }

        public FSharpOption<IEnumerable<string>> ReadLinesFromFile(string filePath)
        {
            // Existence is checked when this method is called, but the lines themselves are read
            // later.
            if (!FileExists(filePath))
            {
                return FSharpOption<IEnumerable<string>>.None;
            }

            return FSharpOption<IEnumerable<string>>.Some(ReadLinesFromFile());

            // This is a local iterator, so the file is opened only when the caller starts
            // enumerating and is closed when enumeration ends or is disposed. Each new enumeration
            // reopens the file and reads it again. If the file is deleted between the check above
            // and the enumeration, opening it throws at that point.
            IEnumerable<string> ReadLinesFromFile()
            {
                using (var streamReader = new StreamReader(File.OpenRead(filePath)))
                {
                    while (!streamReader.EndOfStream)
                    {
                        yield return streamReader.ReadLine();
                    }
                }
            }
        }

        public FSharpOption<string> ReadStringFromFile(FSharpOption<string> filePath)
        {
            if (filePath.IsNone() || !FileExists(filePath))
            {
                return FSharpOption<string>.None;
            }

            // The true argument lets a byte order mark pick the encoding, with UTF-8 used
            // otherwise. The string returned below converts implicitly to Some.
            using (var streamReader = new StreamReader(File.OpenRead(filePath.Value), true))
            {
                return streamReader.ReadToEnd();
            }
        }

        public FSharpOption<string> ReadStringFromFile(FSharpOption<string> filePath, FSharpOption<Encoding> encoding)
        {
            if (filePath.IsNone() || encoding.IsNone() || !FileExists(filePath))
            {
                return FSharpOption<string>.None;
            }

            // The caller's encoding is used unless a byte order mark in the file selects another
            // one.
            using (var streamReader = new StreamReader(File.OpenRead(filePath.Value), encoding.Value))
            {
                return streamReader.ReadToEnd();
            }
        }

        public bool WriteLinesToFile(string filePath, IEnumerable<string> lines)
        {
            // A bare name such as "a.txt" has an empty directory part, so GetParentFolder gives
            // None and nothing is written.
            var parentFolder = GetParentFolder(filePath);
            if (parentFolder.IsNone())
            {
                return false;
            }

            if (!FolderExists(parentFolder.Value))
            {
                CreateFolder(parentFolder.Value);
            }

            // Create truncates an existing file, and FileShare.Read lets others read but not write
            // it meanwhile. The lines are enumerated while the file is open, so a lazy sequence
            // that throws leaves a partly written file.
            using (var streamWriter = new StreamWriter(File.Open(filePath, FileMode.Create, FileAccess.Write, FileShare.Read)))
            {
                foreach (var line in lines)
                {
                    streamWriter.WriteLine(line);
                }
            }

            return true;
        }

        public bool WriteStringToFile(FSharpOption<string> filePath, FSharpOption<string> content)
        {
            var parentFolder = GetParentFolder(filePath);
            if (parentFolder.IsNone())
            {
                return false;
            }

            // Never overwrites; ForceWriteStringToFile is the variant that does.
            if (FileExists(filePath.Value))
            {
                return false;
            }

            if (!FolderExists(parentFolder.Value))
            {
                CreateFolder(parentFolder.Value);
            }

            // CreateNew also throws an IOException if the file appeared after the check above.
            using (var streamWriter = new StreamWriter(File.Open(filePath.Value, FileMode.CreateNew)))
            {
                streamWriter.Write(content.Value);
            }

            return true;
        }

        public bool ForceWriteStringToFile(FSharpOption<string> filePath, FSharpOption<string> content)
        {
            var parentFolder = GetParentFolder(filePath);
            if (parentFolder.IsNone())
            {
                return false;
            }

            if (!FolderExists(parentFolder.Value))
            {
                CreateFolder(parentFolder.Value);
            }

            // Create replaces any existing content.
            using (var streamWriter = new StreamWriter(File.Open(filePath.Value, FileMode.Create)))
            {
                streamWriter.Write(content.Value);
            }

            return true;
        }

        public bool AppendStringToFile(FSharpOption<string> filePath, FSharpOption<string> contentToAppend)
        {
            var parentFolder = GetParentFolder(filePath);
            if (parentFolder.IsNone())
            {
                return false;
            }

            if (!FolderExists(parentFolder.Value))
            {
                CreateFolder(parentFolder.Value);
            }

            // Only appends to an existing file; it never creates one.
            if (!FileExists(filePath.Value))
            {
                return false;
            }

            // Append opens at the end of the file, so earlier content is kept.
            using (var streamWriter = new StreamWriter(File.Open(filePath.Value, FileMode.Append)))
            {
                streamWriter.Write(contentToAppend.Value);
            }

            return true;
        }

        public FSharpOption<string> GetParentFolder(string path)
        {
            // Unlike the option overload, this has no blank check and wraps whatever
            // GetDirectoryName returns. That includes null for a root path and an empty string for
            // a bare name.
            return FSharpOption<string>.Some(Path.GetDirectoryName(path));
        }

        public FSharpOption<string> GetParentFolder(FSharpOption<string> pathOption)
        {
            if (pathOption.IsNone())
            {
                return FSharpOption<string>.None;
            }

            // For "dir/a.txt" this is "dir". For "a.txt" it is empty and for a root it is null,
            // and both of those give None.
            var folder = Path.GetDirectoryName(pathOption.Value);
            if (folder.IsNullOrWhiteSpace())
            {
                return FSharpOption<string>.None;
            }

            return folder.AsFSharpOption();
        }

        public bool CreateFolder(string path)
        {
            return CreateFolder(path.AsFSharpOption());
        }

        public bool FolderExists(string path)
        {
            return FolderExists(path.AsFSharpOption());
        }

        public void DeleteFolder(string path)
        {
            DeleteFolder(path.AsFSharpOption());
        }

        public bool CreateFolder(FSharpOption<string> pathOption)
        {
            if (pathOption.IsNone())
            {
                return false;
            }

            // CreateDirectory also creates missing intermediate folders and does nothing if the
            // folder already exists. True is returned in both cases.
            Directory.CreateDirectory(pathOption.Value);

            return true;
        }

        public bool FolderExists(FSharpOption<string> pathOption)
        {
            if (pathOption.IsNone())
            {
                return false;
            }

            return Directory.Exists(pathOption.Value);
        }

        public bool DeleteFolder(FSharpOption<string> pathOption)
        {
            if (pathOption.IsNone())
            {
                return false;
            }

            // Recursive: all files and subfolders are removed too.
            Directory.Delete(pathOption.Value, true);

            return true;
        }

        public string ResolveEnvironmentVariables(string source)
        {
            // Names between percent signs that are not set are left as they are, so "%NO_SUCH%\x"
            // comes back unchanged.
            return Environment.ExpandEnvironmentVariables(source);
        }

        public FSharpOption<string> ResolveEnvironmentVariables(FSharpOption<string> source)
        {
            if (source.IsNone())
            {
                return FSharpOption<string>.None;
            }

            // The expanded string converts implicitly to Some.
            return ResolveEnvironmentVariables(source.Value);
        }

        public bool DeleteFile(string filePath)
        {
            if (!FileExists(filePath))
            {
                return false;
            }

            File.Delete(filePath);

            return true;
        }

        public bool CopyFileToFolder(FSharpOption<string> sourceFilePath, FSharpOption<string> destinationFolderPath)
        {
            // A None source is covered by FileExists, which returns false for it.
            if (destinationFolderPath.IsNone() || !FileExists(sourceFilePath))
            {
                return false;
            }

            if (!FolderExists(destinationFolderPath))
            {
                CreateFolder(destinationFolderPath);
            }

            // The destination is the folder joined with the name the file name service gives for
            // the source. If that name is None, CombinePaths returns None and the copy is skipped.
            var fileName = _fileNameService.GetFileName(sourceFilePath);
            var destinationPath = CombinePaths(destinationFolderPath, fileName);
            if (destinationPath.IsNone())
            {
                return false;
            }

            // With no overwrite argument, File.Copy throws if the destination file already exists.
            File.Copy(sourceFilePath.Value, destinationPath.Value);

            return true;
        }

        /// <summary>
        /// A path is valid when it is set and System.IO can make a full path of it.
        /// </summary>
        public bool IsValidPath(FSharpOption<string> pathOption)
        {
            // Blank strings are rejected before System.IO sees them.
            if (pathOption.IsNone() || pathOption.Value.IsNullOrWhiteSpace())
            {
                return false;
            }

            try
            {
                Path.GetFullPath(pathOption.Value);
                // Even when GetFullPath does not throw, the path must contain none of the
                // characters from GetInvalidPathChars.
                return pathOption.Value.IndexOfAny(Path.GetInvalidPathChars()) < 0;
            }
            catch (Exception)
            {
                // Any exception from GetFullPath, for example for a malformed or over-long path,
                // means the path is invalid.
                return false;
            }
        }

        public FSharpOption<string> GetFirstAvailableFileName(string fileNamePattern, int startNumber)
        {
            // Passing int.MaxValue as the count leaves the search practically unbounded.
            return GetFirstAvailableFileName(fileNamePattern, startNumber, int.MaxValue);
        }

        public FSharpOption<string> GetFirstAvailableFileName(string fileNamePattern, int startNumber, int count)
        {
            // Stops at the first numbered name that does not exist. FirstOrDefault yields null
            // when all are taken, which AsFSharpOption turns into None.
            return _fileNameService
                .GetNumberedFileNames(fileNamePattern, startNumber, count)
                .FirstOrDefault(filePath => !FileExists(filePath))
                .AsFSharpOption();
        }

        public IEnumerable<FileInfo> GetFilesInDirectory(string directoryPath)
        {
            // Because this is an iterator, the check runs when enumeration starts, not when the
            // method is called. A missing folder yields an empty sequence.
            if (!Directory.Exists(directoryPath))
            {
                yield break;
            }

            var directoryInfo = new DirectoryInfo(directoryPath);

            // EnumerateFiles streams its entries and lists only files directly inside the folder.
            foreach (var fileInfo in directoryInfo.EnumerateFiles())
            {
                yield return fileInfo;
            }
        }

        public IEnumerable<string> GetFullNamesOfFilesInDirectory(string directoryPath, string searchPattern)
        {
            if (!Directory.Exists(directoryPath))
            {
                yield break;
            }

            // GetFiles reads the whole top-level list at once. The search pattern uses file system
            // wildcards such as "*.dll".
            var files = Directory.GetFiles(directoryPath, searchPattern, SearchOption.TopDirectoryOnly);
            foreach (var file in files)
            {
                yield return file;
            }
        }

        public FSharpOption<Stream> CreateWriteStreamForFile(FSharpOption<string> filePathOption)
        {
            // Environment variables are expanded before the parent folder is derived, so a path
            // like "%TEMP%\x\out.txt" creates folder x under the expanded location.
            var resolvedPath = ResolveEnvironmentVariables(filePathOption);
            if (resolvedPath.IsNone())
            {
                return FSharpOption<Stream>.None;
            }

            var folderPath = GetParentFolder(resolvedPath);
            // A bare file name has no parent folder and is opened relative to the current
            // directory.
            if (folderPath.IsSome() && !FolderExists(folderPath))
            {
                CreateFolder(folderPath);
            }

            // The open stream converts implicitly to Some and belongs to the caller, who must
            // dispose it. Create truncates an existing file.
            return File.Open(resolvedPath.Value, FileMode.Create, FileAccess.Write, FileShare.Read);
        }

        public FSharpOption<string> CombinePaths(IEnumerable<FSharpOption<string>> paths)
        {
            // An array, such as the one the params overload passes, is used without copying.
            var pathsArray = paths as FSharpOption<string>[] ?? paths?.ToArray();
            if (pathsArray.IsNullOrEmpty())
            {
                return FSharpOption<string>.None;
            }

            // A single None element makes the whole result None.
            if (!pathsArray.All(p => p.IsSome()))
            {
                return FSharpOption<string>.None;
            }

            var pathStrings = pathsArray.Select(p => p.Value);
            try
            {
                // Path.Combine starts again at any rooted element, so Some("a") followed by
                // Some("/b") gives "/b". ArgumentNullException derives from ArgumentException, so
                // an element that is Some wrapping null also ends in None.
                return FSharpOption<string>.Some(Path.Combine(pathStrings.ToArray()));
            }
            catch (ArgumentException)
            {
                return FSharpOption<string>.None;
            }
        }

        public FSharpOption<string> CombinePaths(params FSharpOption<string>[] paths)
        {
            return CombinePaths(paths.AsEnumerable());
        }

        public FSharpOption<string> GetFullPath(FSharpOption<string> relativePath)
        {
            // The path is resolved against the current directory. Exceptions from GetFullPath are
            // not caught here.
            return relativePath.IsNone() ? FSharpOption<string>.None : Path.GetFullPath(relativePath.Value).AsFSharpOption();
        }

        public string GetTempFileName()
        {
            // This only builds a unique path in the temp folder from a new GUID. Unlike
            // Path.GetTempFileName, it creates no file.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        }
    }
}
