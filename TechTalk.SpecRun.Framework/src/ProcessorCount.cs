/*
 * Exposes the machine's processor count through IProcessorCount, read again on each access.
 */
using System;

namespace TechTalk.SpecRun.Framework
{
    public class ProcessorCount : IProcessorCount
    {
        public int Value => Environment.ProcessorCount;
    }
}
