/*
 * Target framework values. The XmlEnum attributes give three members dotted XML names such as
 * Netcoreapp2.1, and the other members use their own names.
 */
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.Configuration
{
    public enum FrameworkVersion
    {
        Default = 0,
        Net40 = 440,
        Net461 = 461,
        [XmlEnum("Netcoreapp2.1")]
        Netcoreapp21 = 521,
        [XmlEnum("Netcoreapp3.1")]
        Netcoreapp31 = 531,
        [XmlEnum("Net5.0")]
        Net50 = 550
    }
}
