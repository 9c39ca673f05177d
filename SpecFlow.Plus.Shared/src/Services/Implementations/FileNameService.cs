/*
 * Builds numbered file names from a format pattern, and applies System.IO.Path operations to
 * optional paths. In each path method, a None input gives None without calling Path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public class FileNameService : IFileNameService
{
    #region IFileNameService Members

    public IEnumerable<string> GetNumberedFileNames(string fileNamePattern, int startNumber)
    {
        // Chooses a count so that the sequence ends at int.MaxValue. For example, start 5 gives a
        // count of int.MaxValue - 4, so the last number is int.MaxValue. Starts of 1 or below use
        // int.MaxValue itself as the count. The sequence is lazy, so callers must stop enumerating
        // it themselves.
        var count = startNumber > 1 ? int.MaxValue - startNumber + 1 : int.MaxValue;
        return Enumerable.Range(startNumber, count)
            .Select(n => string.Format(fileNamePattern, n));
    }

    public IEnumerable<string> GetNumberedFileNames(string fileNamePattern, int startNumber, int count)
    {
        // The pattern must contain a {0} placeholder for the number, such as "log{0}.txt", which
        // gives "log1.txt" and "log2.txt" for startNumber 1 and count 2.
        return Enumerable.Range(startNumber, count)
            .Select(n => string.Format(fileNamePattern, n));
    }

    public FSharpOption<string> GetParentDirectory(FSharpOption<string> fileName)
    {
        if (fileName.IsNone())
            return FSharpOption<string>.None;
        return Path.GetDirectoryName(fileName.Value);
    }

    public FSharpOption<string> GetFileName(FSharpOption<string> filePath)
    {
        if (filePath.IsNone())
            return FSharpOption<string>.None;
        return Path.GetFileName(filePath.Value);
    }

    public FSharpOption<string> GetFileNameWithoutExtension(FSharpOption<string> fileName)
    {
        if (fileName.IsNone())
            return FSharpOption<string>.None;
        return Path.GetFileNameWithoutExtension(fileName.Value);
    }

    public FSharpOption<string> GetFileExtension(FSharpOption<string> fileName)
    {
        if (fileName.IsNone())
            return FSharpOption<string>.None;
        return Path.GetExtension(fileName.Value);
    }

    public FSharpOption<string> ReplaceExtension(FSharpOption<string> fileName, FSharpOption<string> extension)
    {
        if (fileName.IsNone())
            return FSharpOption<string>.None;
        // Only a None fileName yields None; the extension is unwrapped with the helper's default
        // when it is None.
        return Path.ChangeExtension(fileName.Value, extension.DefaultIfNone());
    }

    #endregion IFileNameService Members
}
