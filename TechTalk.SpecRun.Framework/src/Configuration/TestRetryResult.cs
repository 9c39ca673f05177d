/*
 * How retried test results are reported; Separate is zero.
 */
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.Configuration
{
    public enum TestRetryResult
    {
        Separate,
        Unified
    }

}
