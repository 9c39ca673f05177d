/*
 * Trace event kinds numbered 1 to 6, with Execution as an alias of Test. No member has the value
 * zero, so a default value names none of them.
 */
using System;

namespace TechTalk.SpecRun.Framework.Tracing
{
    [Serializable]
    public enum TraceEventType
    {
        TestArrange = 000 + 1,
        TestAct = 000 + 2,
        TestAssert = 000 + 3,
        
        Initialization = 4,
        Cleanup = 5,
        
        Test = 6,
        Execution = Test,
    }
}
