/*
 * Activation record persisted per user: environment id, activation token, and the user and machine
 * names.
 */
using System;

namespace SpecFlow.Plus.Shared.Services.Activation
{
    public class ActivationData
    {
        public Guid UserEnvironmentId { get; set; }

        public string ActivationToken { get; set; }

        public string UserName { get; set; }

        public string MachineName { get; set; }
    }
}
