/*
 * Test scheduling order; Sequential is zero and is the execution settings default.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.Configuration
{
    public enum TestSchedulingMode
    {
        Sequential = 0,
        Random = 1,
        Adaptive = 2,
    }

}
