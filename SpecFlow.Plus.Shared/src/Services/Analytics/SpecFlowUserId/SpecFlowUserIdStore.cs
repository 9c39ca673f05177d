using System;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

namespace SpecFlow.Plus.Shared.Services.Analytics.SpecFlowUserId
{
    /// <summary>
    /// Keeps the user id in &lt;LocalAppData&gt;\SpecFlow\userid; a new one is made and saved when
    /// none is stored yet.
    /// </summary>
    public class SpecFlowUserIdStore : ISpecFlowUserIdStore
    {
        public const string FileName = "userid";

        private readonly IFileSystemService _fileSystemService;
        private readonly IEnvironment _environment;

        public SpecFlowUserIdStore(IFileSystemService fileSystemService, IEnvironment environment)
        {
            _fileSystemService = fileSystemService;
            _environment = environment;
        }

        public string GetUserId()
        {
            var filePath = _fileSystemService.CombinePaths(_environment.LocalAppDataPath.AsFSharpOption(), "SpecFlow".AsFSharpOption(), FileName.AsFSharpOption());
            var stored = _fileSystemService.ReadStringFromFile(filePath);
            // Whitespace around the stored id is ignored. Content that is not a GUID counts as
            // missing and gets replaced. The id is returned in the standard lowercase hyphenated
            // form, whatever form the file used.
            if (stored.IsSome() && Guid.TryParse(stored.Value.Trim(), out var userId))
            {
                return userId.ToString();
            }

            var newUserId = Guid.NewGuid().ToString();
            // The write's return value is ignored. If the save fails without an exception, the new
            // id is still returned and the next call makes another one.
            _fileSystemService.ForceWriteStringToFile(filePath, newUserId.AsFSharpOption());
            return newUserId;
        }
    }
}
