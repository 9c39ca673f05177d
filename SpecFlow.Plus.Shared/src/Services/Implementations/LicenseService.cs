/*
 * Facade over the license storage and decoding services. Reading goes through the reader and then
 * the deserializer, so GetLicense yields None when nothing is stored or when the key does not
 * decode and verify. Writing and removal are passed straight to their services, which report
 * success as a bool.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services.Licensing;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class LicenseService : ILicenseService
    {
        private readonly ILicenseReaderService _licenseReaderService;
        private readonly ILicenseDeserializationService _licenseDeserializationService;
        private readonly ILicenseWriterService _licenseWriterService;
        private readonly ILicenseRemovalService _licenseRemovalService;

        public LicenseService(
            ILicenseReaderService licenseReaderService,
            ILicenseDeserializationService licenseDeserializationService,
            ILicenseWriterService licenseWriterService,
            ILicenseRemovalService licenseRemovalService)
        {
            _licenseReaderService = licenseReaderService;
            _licenseDeserializationService = licenseDeserializationService;
            _licenseWriterService = licenseWriterService;
            _licenseRemovalService = licenseRemovalService;
        }

        public FSharpOption<LicenseInfo> GetLicense()
        {
            // The reader's option is passed on unchanged, and DeserializeLicense maps None to
            // None.
            var licenseInfo = _licenseReaderService.ReadLicense();
            return _licenseDeserializationService.DeserializeLicense(licenseInfo);
        }

        public bool SetLicense(StorageLicenseInfo storageLicenseInfo)
        {
            return _licenseWriterService.WriteLicense(storageLicenseInfo);
        }

        public bool RemoveLicense()
        {
            return _licenseRemovalService.RemoveLicense();
        }
    }
}
