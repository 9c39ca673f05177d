using System;
using System.IO;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    /// <summary>
    /// Copies a file to a target file or folder; a file it overwrote comes back on restore, and
    /// the copy is deleted on restore when asked to.
    /// </summary>
    public class CopyFileStep : IDeploymentTransformationStep
    {
        private readonly CopyFileStepConfiguration _configuration;
        private string _targetPath;
        /// <summary>
        /// Holds the content of the file the copy replaced. It is null when no file was there, and
        /// that is what makes restore delete the copy instead of rewriting it.
        /// </summary>
        private byte[] _overwrittenContent;

        public CopyFileStep(CopyFileStepConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void Apply(IDeploymentContext deploymentContext)
        {
            var sourcePath = deploymentContext.GetFullPath(_configuration.SourceFileName);
            // With no target file name, the source's name is kept in the target folder, or in the
            // working folder when no folder is set. For example, source "lib/app.config" with
            // TargetFolder "bin" gives "bin/app.config" under the context's full path.
            _targetPath = string.IsNullOrEmpty(_configuration.TargetFileName)
                ? Path.Combine(deploymentContext.GetFullPath(_configuration.TargetFolder ?? "."), Path.GetFileName(sourcePath))
                : deploymentContext.GetFullPath(Path.Combine(_configuration.TargetFolder ?? "", _configuration.TargetFileName));
            // The old content is read before the copy overwrites it, and the whole file stays in
            // memory until restore. An empty file gives an empty array, not null, so it is
            // restored too.
            _overwrittenContent = File.Exists(_targetPath) ? File.ReadAllBytes(_targetPath) : null;
            // File.Copy fails if the target folder does not exist. A folder created here is not
            // removed on restore.
            Directory.CreateDirectory(Path.GetDirectoryName(_targetPath));
            File.Copy(sourcePath, _targetPath, true);
        }

        public void Restore(IDeploymentContext deploymentContext)
        {
            // An overwritten file is always put back, even when DeleteOnRestore is set.
            if (_overwrittenContent != null)
            {
                File.WriteAllBytes(_targetPath, _overwrittenContent);
            }
            else if (_configuration.DeleteOnRestore && File.Exists(_targetPath))
            {
                File.Delete(_targetPath);
            }
        }
    }

    /// <summary>
    /// Copies a folder into a target folder, optionally emptying the target first and deleting it
    /// on restore. Files this step overwrote are not brought back.
    /// </summary>
    public class CopyFolderStep : IDeploymentTransformationStep
    {
        private readonly CopyFolderStepConfiguration _configuration;
        private string _targetFolder;

        public CopyFolderStep(CopyFolderStepConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void Apply(IDeploymentContext deploymentContext)
        {
            _targetFolder = deploymentContext.GetFullPath(_configuration.TargetFolder);
            // Without DeleteFolderOnApply, files already in the target that the source lacks
            // remain.
            if (_configuration.DeleteFolderOnApply && Directory.Exists(_targetFolder))
            {
                Directory.Delete(_targetFolder, true);
            }

            CopyFolder(deploymentContext.GetFullPath(_configuration.SourceFolder), _targetFolder);
        }

        public void Restore(IDeploymentContext deploymentContext)
        {
            if (_configuration.DeleteFolderOnRestore && Directory.Exists(_targetFolder))
            {
                Directory.Delete(_targetFolder, true);
            }
        }

        /// <summary>
        /// Copies the folder's files and subfolders; a target inside the source is not copied into
        /// itself.
        /// </summary>
        public static void CopyFolder(string sourceFolder, string targetFolder)
        {
            Directory.CreateDirectory(targetFolder);
            foreach (var file in Directory.GetFiles(sourceFolder))
            {
                File.Copy(file, Path.Combine(targetFolder, Path.GetFileName(file)), true);
            }

            foreach (var folder in Directory.GetDirectories(sourceFolder))
            {
                // Full paths are compared ignoring case.
                if (!string.Equals(Path.GetFullPath(folder), Path.GetFullPath(targetFolder), StringComparison.OrdinalIgnoreCase))
                {
                    CopyFolder(folder, Path.Combine(targetFolder, Path.GetFileName(folder)));
                }
            }
        }
    }

    /// <summary>
    /// Deletes a folder with its contents. Restore does nothing, so the folder does not come back.
    /// </summary>
    public class DeleteFolderStep : IDeploymentTransformationStep
    {
        private readonly DeleteFolderStepConfiguration _configuration;

        public DeleteFolderStep(DeleteFolderStepConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void Apply(IDeploymentContext deploymentContext)
        {
            var folder = deploymentContext.GetFullPath(_configuration.Path);
            // A missing folder is ignored unless ThrowExceptionIfFolderDoesNotExist is set.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            else if (_configuration.ThrowExceptionIfFolderDoesNotExist)
            {
                throw new SpecRunException("The folder '{0}' to delete does not exist.", folder);
            }
        }

        public void Restore(IDeploymentContext deploymentContext)
        {
        }
    }

    /// <summary>
    /// Runs the tests from a copy of the base folder: the base folder moves there until restore.
    /// </summary>
    public class RelocateStep : IDeploymentTransformationStep
    {
        private readonly RelocateStepConfiguration _configuration;
        private string _originalBaseFolder;
        private string _targetFolder;

        public RelocateStep(RelocateStepConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void Apply(IDeploymentContext deploymentContext)
        {
            _originalBaseFolder = deploymentContext.BaseFolder;
            _targetFolder = deploymentContext.GetFullPath(_configuration.TargetFolder);
            // An existing target is always cleared first, whatever the settings, so no files from
            // an earlier copy remain.
            if (Directory.Exists(_targetFolder))
            {
                Directory.Delete(_targetFolder, true);
            }

            CopyFolderStep.CopyFolder(_originalBaseFolder, _targetFolder);
            // This is set only after the copy succeeds, so a failed copy leaves the context on the
            // original folder.
            deploymentContext.BaseFolder = _targetFolder;
        }

        public void Restore(IDeploymentContext deploymentContext)
        {
            // The base folder is pointed back before the copy is deleted, and it is pointed back
            // even when the copy is kept.
            deploymentContext.BaseFolder = _originalBaseFolder;
            if (_configuration.DeleteFolderOnRestore && Directory.Exists(_targetFolder))
            {
                Directory.Delete(_targetFolder, true);
            }
        }
    }
}
