/*
 * Valid result for a project license, naming the project it was issued to alongside the key and
 * optional end date from the base.
 */
using System;

namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class ValidLicenseForProjectResult : ValidLicenseResult
    {
        public ValidLicenseForProjectResult(
            string licenseKey,
            string issuedToProject,
            DateTime? validUntil)
            : base(licenseKey, validUntil)
        {
            IssuedToProject = issuedToProject;
        }

        public string IssuedToProject { get; }
    }
}
