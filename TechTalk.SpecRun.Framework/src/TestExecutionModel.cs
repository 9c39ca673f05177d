/*
 * Execution model kinds. InProc and OutOfProc are aliases for AppDomain (1) and OutProc (2).
 */
using System;

namespace TechTalk.SpecRun.Framework
{
    public enum TestExecutionModel
    {
        Unknown,
        AppDomain,
        OutProc,
        Remote,
        SharedAppDomain,
        InProc = AppDomain,
        OutOfProc = OutProc
    }
}
