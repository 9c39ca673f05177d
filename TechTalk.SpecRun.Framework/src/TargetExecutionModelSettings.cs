/*
 * Serializable dictionary from string keys to ExecutionModelSettings, which can be built directly
 * or through runtime deserialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TechTalk.SpecRun.Framework
{
    [Serializable]
    public partial class TargetExecutionModelSettings: Dictionary<string, ExecutionModelSettings>
    {
        public TargetExecutionModelSettings()
        {
        }

        /// <summary>
        /// Runtime deserialization calls this constructor, and the base dictionary restores the
        /// stored entries.
        /// </summary>
        protected TargetExecutionModelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
