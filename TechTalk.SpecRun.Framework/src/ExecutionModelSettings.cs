/*
 * Holds the settings that choose how and where tests are executed: execution model, CLR version,
 * platform, apartment state, host, target and framework version. The constructor fills neutral
 * defaults, and GetClrVersion maps a framework version to the CLR version used to run it. Equality
 * and hashing cover only part of the state: two settings that differ only in Target,
 * FrameworkVersion or TestExecutionEngine compare equal.
 */
using System;
using System.Threading;
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// For this attribute to work at run time, the types of the non-null property values (Host,
    /// Target and the enums) must also be serializable.
    /// </summary>
    [Serializable]
    public class ExecutionModelSettings
    {
        public TestExecutionModel Model { get; set; }
        public ClrVersion ClrVersion { get; set; }
        public Platform Platform { get; set; }
        public ApartmentState ApartmentState { get; set; }
        public Guid ExecutorUniqueId { get; set; }
        public HostSettings Host { get; set; }

        /// <summary>
        /// The same value as Model, under the name the target execution model settings use.
        /// </summary>
        public TestExecutionModel ExecutionModel { get => Model; set => Model = value; }
        public TargetConfiguration Target { get; set; }
        public FrameworkVersion FrameworkVersion { get; set; }
        public string TestExecutionEngine { get; set; }

        /// <summary>
        /// Only AppDomain and SharedAppDomain give true; Unknown, the constructor default, gives
        /// false.
        /// </summary>
        public bool IsInProcModel => Model == TestExecutionModel.AppDomain || Model == TestExecutionModel.SharedAppDomain;

        /// <summary>
        /// Target, FrameworkVersion and TestExecutionEngine are not set here, so they keep null or
        /// the enum's zero value.
        /// </summary>
        public ExecutionModelSettings()
        {
            ExecutorUniqueId = Guid.Empty;
            Model = TestExecutionModel.Unknown;
            ClrVersion = ClrVersion.Default;
            Platform = Platform.Default;
            ApartmentState = ApartmentState.Unknown;
            Host = null;
        }

        /// <summary>
        /// Default and both .NET Framework versions share clr40, so Net461 gives clr40. Each .NET
        /// Core or .NET 5 version maps to its own value, and any enum value not listed here throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ClrVersion GetClrVersion(FrameworkVersion frameworkVersion)
        {
            switch (frameworkVersion)
            {
                case FrameworkVersion.Default:
                case FrameworkVersion.Net40:
                case FrameworkVersion.Net461:
                    return ClrVersion.clr40;
                case FrameworkVersion.Netcoreapp21:
                    return ClrVersion.netcore21;
                case FrameworkVersion.Netcoreapp31:
                    return ClrVersion.netcore31;
                case FrameworkVersion.Net50:
                    return ClrVersion.net50;
                default:
                    throw new ArgumentOutOfRangeException(nameof(frameworkVersion), frameworkVersion, null);
            }
        }

        /// <summary>
        /// Host goes through the static object.Equals, so two null hosts compare equal.
        /// </summary>
        protected bool Equals(ExecutionModelSettings other)
        {
            return ExecutorUniqueId == other.ExecutorUniqueId &&
                   Model == other.Model &&
                   ClrVersion == other.ClrVersion &&
                   Platform == other.Platform &&
                   ApartmentState == other.ApartmentState &&
                   Equals(Host, other.Host);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so a derived instance never equals a base
            // instance even when all compared properties agree.
            if (obj.GetType() != GetType()) return false;
            return Equals((ExecutionModelSettings)obj);
        }

        /// <summary>
        /// ExecutorUniqueId is left out of the hash, but equal objects still hash alike because it
        /// is only narrowed further by Equals. The multiply-by-397-then-xor chain mixes each field
        /// in turn, and unchecked lets the multiplication wrap instead of throwing on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)Model;
                hashCode = (hashCode * 397) ^ (int)ClrVersion;
                hashCode = (hashCode * 397) ^ (int)Platform;
                hashCode = (hashCode * 397) ^ (int)ApartmentState;
                hashCode = (hashCode * 397) ^ (Host != null ? Host.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
