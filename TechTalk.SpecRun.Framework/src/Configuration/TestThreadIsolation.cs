/*
 * Ways to isolate test threads, with Default as zero.
 */
using System;

namespace TechTalk.SpecRun.Framework.Configuration
{
    public enum TestThreadIsolation
    {
        Default = 0,
        AppDomain = 1,
        Process = 2,
        SharedAppDomain = 3
    }

}
