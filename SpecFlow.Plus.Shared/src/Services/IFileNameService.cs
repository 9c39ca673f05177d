using System.Collections.Generic;
using Microsoft.FSharp.Core;

namespace SpecFlow.Plus.Shared.Services
{
    public interface IFileNameService
    {
        // the pattern contains exactly one placeholder {0} which is replaced
        // by startNumber, startNumber + 1, ... to build the actual file names
        IEnumerable<string> GetNumberedFileNames(string fileNamePattern, int startNumber);
        /// <summary>
        /// Overload with count gives a finite sequence, while the one without it may not end.
        /// </summary>
        IEnumerable<string> GetNumberedFileNames(string fileNamePattern, int startNumber, int count);

        /// <summary>
        /// Options carry missing input, so None in gives None out instead of an exception.
        /// </summary>
        FSharpOption<string> GetParentDirectory(FSharpOption<string> fileName);

        FSharpOption<string> GetFileName(FSharpOption<string> filePath);
        FSharpOption<string> GetFileNameWithoutExtension(FSharpOption<string> fileName);
        FSharpOption<string> GetFileExtension(FSharpOption<string> fileName);

        /// <summary>
        /// Both inputs are optional, and a missing one gives back None rather than throwing.
        /// </summary>
        FSharpOption<string> ReplaceExtension(
            FSharpOption<string> fileName,
            FSharpOption<string> extension);
    }
}
