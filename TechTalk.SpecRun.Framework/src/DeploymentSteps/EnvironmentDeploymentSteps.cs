using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Web.XmlTransform;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    /// <summary>
    /// Sets an environment variable of the process (parameters in the value resolved) and puts
    /// the old value back on restore.
    /// </summary>
    public class EnvironmentVariableStep : IDeploymentTransformationStep
    {
        private readonly EnvironmentVariableStepConfiguration _configuration;
        private string _originalValue;

        public EnvironmentVariableStep(EnvironmentVariableStepConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void Apply(IDeploymentContext deploymentContext)
        {
            _originalValue = Environment.GetEnvironmentVariable(_configuration.Variable);
            Environment.SetEnvironmentVariable(_configuration.Variable, deploymentContext.ResolveParameters(_configuration.Value));
        }

        public void Restore(IDeploymentContext deploymentContext)
        {
            Environment.SetEnvironmentVariable(_configuration.Variable, _originalValue);
        }
    }

    /// <summary>
    /// Applies an XML document transformation to a configuration file (the test assembly's
    /// .config when none is named) and writes the original back on restore.
    /// </summary>
    public class ConfigFileTransformationStep : IDeploymentTransformationStep
    {
        private readonly ConfigFileTransformationStepConfiguration _configuration;
        private string _configFilePath;
        private string _originalContent;

        public ConfigFileTransformationStep(ConfigFileTransformationStepConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void Apply(IDeploymentContext deploymentContext)
        {
            _configFilePath = string.IsNullOrEmpty(_configuration.ConfigFilePath)
                ? deploymentContext.GetFullPath(deploymentContext.BaseFolderRelativeTestAssemblyPath + ".config")
                : deploymentContext.GetFullPath(_configuration.ConfigFilePath);
            _originalContent = File.ReadAllText(_configFilePath);

            using (var document = new XmlTransformableDocument { PreserveWhitespace = true })
            using (var transformation = new XmlTransformation(deploymentContext.ResolveParameters(_configuration.TransformationFileContent), false, null))
            {
                document.LoadXml(_originalContent);
                if (!transformation.Apply(document))
                {
                    throw new SpecRunException("The configuration transformation of '{0}' failed.", _configFilePath);
                }

                document.Save(_configFilePath);
            }
        }

        public void Restore(IDeploymentContext deploymentContext)
        {
            if (_originalContent != null)
            {
                File.WriteAllText(_configFilePath, _originalContent);
            }
        }
    }

    /// <summary>
    /// Copies the test assembly's configuration file to another name, removed again on restore.
    /// </summary>
    public class RelocateConfigurationFileStep : IDeploymentTransformationStep
    {
        private readonly RelocateConfigurationFileStepConfiguration _configuration;
        private string _targetPath;

        public RelocateConfigurationFileStep(RelocateConfigurationFileStepConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void Apply(IDeploymentContext deploymentContext)
        {
            _targetPath = deploymentContext.GetFullPath(_configuration.TargetFileName);
            File.Copy(deploymentContext.GetFullPath(deploymentContext.BaseFolderRelativeTestAssemblyPath + ".config"), _targetPath, true);
        }

        public void Restore(IDeploymentContext deploymentContext)
        {
            if (File.Exists(_targetPath))
            {
                File.Delete(_targetPath);
            }
        }
    }

    /// <summary>
    /// A step of the test code: the type (an IDeploymentTransformationStep, looked up by its
    /// assembly-qualified name or in the loaded assemblies) is made with the arguments when it has
    /// a constructor taking a string, else with its parameterless constructor.
    /// </summary>
    public static class CustomDeploymentStep
    {
        public static IDeploymentTransformationStep Create(CustomDeploymentStepConfiguration configuration)
        {
            var type = Type.GetType(configuration.TypeName)
                       ?? AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(configuration.TypeName)).FirstOrDefault(t => t != null)
                       ?? throw new SpecRunConfigurationException("The custom deployment step type '{0}' was not found.", configuration.TypeName);
            if (!typeof(IDeploymentTransformationStep).IsAssignableFrom(type))
            {
                throw new SpecRunConfigurationException("The custom deployment step type '{0}' is not an IDeploymentTransformationStep.", configuration.TypeName);
            }

            return (IDeploymentTransformationStep)(configuration.Arguments != null && type.GetConstructor(new[] { typeof(string) }) != null
                ? Activator.CreateInstance(type, configuration.Arguments)
                : Activator.CreateInstance(type));
        }
    }

    /// <summary>
    /// Starts IIS Express for a web application folder during the run and stops it on restore.
    /// </summary>
    public class IISExpressStep : IDeploymentTransformationStep
    {
        private readonly IISExpressStepConfiguration _configuration;
        private Process _process;

        public IISExpressStep(IISExpressStepConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void Apply(IDeploymentContext deploymentContext)
        {
            var startInfo = new ProcessStartInfo(deploymentContext.ResolveParameters(_configuration.IISExpressPath),
                $"/path:\"{deploymentContext.GetFullPath(_configuration.WebAppFolder)}\" /port:{_configuration.Port}")
            {
                UseShellExecute = _configuration.UseShellExecute
            };
            _process = Process.Start(startInfo);
        }

        public void Restore(IDeploymentContext deploymentContext)
        {
            if (_process != null && !_process.HasExited)
            {
                _process.Kill();
            }

            _process?.Dispose();
        }
    }
}
