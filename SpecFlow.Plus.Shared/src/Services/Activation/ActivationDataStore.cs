/*
 * Persists activation data as JSON in a file under the local application data folder and reads it
 * back. Load and Save both build the path the same way through GetFilePath. Failures are logged
 * rather than thrown. Load reports a missing file, an unreadable file or bad JSON as null.
 */
using System;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services.Logging;

namespace SpecFlow.Plus.Shared.Services.Activation
{
    public class ActivationDataStore : IActivationDataStore
    {
        /// <summary>
        /// Together these give the path LocalAppDataPath/SpecFlow/.specflowrunner, joined by
        /// CombinePaths.
        /// </summary>
        private const string DirectoryName = "SpecFlow";
        public const string FileName = ".specflowrunner";

        private readonly IFileSystemService _fileSystemService;
        private readonly IEnvironment _environment;
        private readonly ILogger _logger;

        public ActivationDataStore(IFileSystemService fileSystemService, IEnvironment environment, ILogger logger)
        {
            _fileSystemService = fileSystemService;
            _environment = environment;
            _logger = logger;
        }

        /// <summary>
        /// Returns null when there is no content or when parsing fails, so callers cannot tell a
        /// missing file from a corrupt one.
        /// </summary>
        public ActivationData Load()
        {
            FSharpOption<string> content = LoadFromFile();
            if (content.IsNone())
            {
                return null;
            }
            return Parse(content.Value);
        }

        /// <summary>
        /// Exceptions from building the path or reading the file are logged and turned into None,
        /// which Load then maps to null.
        /// </summary>
        private FSharpOption<string> LoadFromFile()
        {
            try
            {
                FSharpOption<string> filePath = GetFilePath();
                return _fileSystemService.ReadStringFromFile(filePath);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to load activation data: " + ex.Message);
                return FSharpOption<string>.None;
            }
        }

        /// <summary>
        /// Any Json.NET exception is logged, and null is returned in its place.
        /// </summary>
        private ActivationData Parse(string content)
        {
            try
            {
                return JsonConvert.DeserializeObject<ActivationData>(content);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to parse activation data: " + ex.Message);
                return null;
            }
        }

        private FSharpOption<string> GetFilePath()
        {
            string localAppdataPath = _environment.LocalAppDataPath;
            return _fileSystemService.CombinePaths(localAppdataPath, DirectoryName, FileName);
        }

        /// <summary>
        /// Writes through ForceWriteStringToFile. Both a false result and an exception are only
        /// logged, so a failed save never reaches the caller.
        /// </summary>
        public void Save(ActivationData activationData)
        {
            try
            {
                string content = JsonConvert.SerializeObject(activationData);
                if (!_fileSystemService.ForceWriteStringToFile(GetFilePath(), content))
                {
                    _logger.Error("Failed to save activation data");
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to save activation data: " + ex.Message);
            }
        }
    }
}
