/*
 * Reads, writes and deletes the license file as lines of text, with each operation returning a
 * result.
 */
using System.Collections.Generic;
using SpecFlow.Plus.Shared.ResultModel;

namespace SpecFlow.Plus.Shared.Services.Licensing
{
    public interface ILicenseFileProvider
    {
        IResult<IEnumerable<string>> GetLicenseFile();
        IResult WriteLicenseFile(IEnumerable<string> content);
        IResult DeleteLicenseFile();
    }
}
