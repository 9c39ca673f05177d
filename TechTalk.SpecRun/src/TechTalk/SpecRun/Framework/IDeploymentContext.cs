using System.Collections.Generic;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Context for dealing with app.config files
    /// </summary>
    public interface IDeploymentContext
    {
        /// <summary>
        /// Returns a unique value per specrun thread for AppDomains
        /// </summary>
        int TestThreadId { get; }

        /// <summary>
        /// Gets or sets the base folder for dealing with app.config files.
        /// If there are existing app.config files in that folder, it might stop functioning.
        /// </summary>
        string BaseFolder { get; set; }

        /// <summary>
        /// Gets the relative path of the Test Assembly to the <see cref="BaseFolder"/>.
        /// </summary>
        string BaseFolderRelativeTestAssemblyPath { get; }

        /// <summary>
        /// Custom data that can be used to pass data between <see cref="IDeploymentTransformationStep"/>'s.
        /// </summary>
        Dictionary<object, object> CustomData { get; }

        /// <summary>
        /// Resolves parameters (%%) from the text.
        /// </summary>
        /// <param name="text">The text that contains parameters.</param>
        /// <returns>The plain text that has all parameters resolved.</returns>
        string ResolveParameters(string text);

        /// <summary>
        /// Gets the fullpath from provided path.
        /// </summary>
        /// <param name="path">The relative path.</param>
        /// <returns>The full path form the current enviroment.</returns>
        string GetFullPath(string path);
    }
}
