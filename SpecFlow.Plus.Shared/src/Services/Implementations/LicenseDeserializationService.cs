/*
 * Decodes a base64 license key and checks its DSA signature against a public key read from the
 * assembly's resources. The key's first byte gives the signature length and the signature follows
 * it. The remaining bytes hold the version, the license type, two encoded dates and flags.
 * DeserializeLicense runs both private paths: Deserialize reads the fields, and
 * ValidateSpecLogLicense verifies that the signature covers those bytes plus the UTF-8 bytes of
 * the name the license was issued to. A key therefore only verifies together with its own name.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services.Licensing;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class LicenseDeserializationService : ILicenseDeserializationService
    {
        /// <summary>
        /// Base date for DeserializeDate; each stored day count is an offset from it.
        /// </summary>
        private readonly DateTime magicDate = new DateTime(2009, 11, 27);
        private readonly ILicenseKeyFormatValidator _licenseKeyFormatValidator;


        public LicenseDeserializationService(ILicenseKeyFormatValidator licenseKeyFormatValidator)
        {
            _licenseKeyFormatValidator = licenseKeyFormatValidator;
        }

        /// <summary>
        /// A new provider is built on each call and loaded with the public key parameters stored as
        /// an XML string resource.
        /// </summary>
        private static System.Security.Cryptography.DSACryptoServiceProvider ReadCryptoProvider()
        {
            var cryptoProvider = new System.Security.Cryptography.DSACryptoServiceProvider();
            cryptoProvider.ImportParametersFromXmlString(LicensingResources.LicensePublicKey2012);
            return cryptoProvider;
        }

        private static System.Security.Cryptography.DSACryptoServiceProvider GetCryptoProvider(LicenseType licenseType,
            byte licenseVersion)
        {
            return ReadCryptoProvider();
        }

        private LicenseType GetLicenseType(byte[] data)
        {
            // Bytes 0 to 6 hold the version, the type, two 16-bit dates and the activation flag,
            // so shorter data is rejected.
            if (data.Length < 7)
                throw new InvalidLicenseException("Data length is invalid");

            return (LicenseType)data[1];
        }

        private static byte GetLicenseVersion(byte[] data)
        {
            if (data.Length < 7)
                throw new InvalidLicenseException("Data length is invalid");

            return data[0];
        }

        public bool ValidateSpecLogLicense(string licenseKey, string issuedTo)
        {
            if (!_licenseKeyFormatValidator.Validate(licenseKey))
            {
                return false;
            }

            // prepare the client name
            var nameBytes =
                Encoding.UTF8.GetBytes(issuedTo);

            // parse the license key as a base64 string
            var licenseKeyData = Convert.FromBase64String(licenseKey);

            // first byte is the signature length
            var licenseDataLength = licenseKeyData[0];

            // skip the first byte and the signature to get to the license data
            var dataToCheck = licenseKeyData.Skip(1 + licenseDataLength).ToArray();

            // Example: if the key's first byte is 40, the signature is bytes 1 to 40 and the data
            // starts at byte 41. The version is then byte 41 and the type byte 42. Both calls
            // throw InvalidLicenseException when fewer than 7 data bytes remain.
            var licenseType = GetLicenseType(dataToCheck);
            var licenseVersion = GetLicenseVersion(dataToCheck);

            // get the proper provider
            var provider = GetCryptoProvider(licenseType, licenseVersion);

            switch (licenseType)
            {
                // Only these three types are verified; any other value, including one outside the
                // enum, returns false.
                case LicenseType.SpecFlowPlusSeatLicense:
                case LicenseType.SpecFlowPlusOemLicense:
                case LicenseType.SpecFlowPlusProjectLicense:
                    var signature = licenseKeyData.Skip(1).Take(licenseDataLength).ToArray();
                    // The name bytes are appended to the signed data, so the same key checked with
                    // a different issuedTo fails verification.
                    var data = dataToCheck.Concat(nameBytes).ToArray();
                    return provider.VerifyData(data, signature);
                default:
                    return false;
            }
        }

        /// <summary>
        /// 0 means there is no date. Otherwise the result is magicDate plus (65536 - days) days, so
        /// 65535 gives one day after magicDate and 65534 gives two. Smaller stored values therefore
        /// mean later dates.
        /// </summary>
        private DateTime? DeserializeDate(ushort days)
        {
            if (days == 0)
                return null;
            else
                return magicDate.AddDays(65535 - days + 1);
        }


        private FSharpOption<LicenseInfo> Deserialize(string licenseKey, string issuedTo)
        {
            if (!_licenseKeyFormatValidator.Validate(licenseKey))
            {
                return FSharpOption<LicenseInfo>.None;
            }

            // parse the license key as a base64 string
            var licenseKeyData = Convert.FromBase64String(licenseKey);

            // skip the first byte and the signature to get to the license data
            var dataToCheck = licenseKeyData.Skip(1 + licenseKeyData[0]).ToArray();

            // Unlike ValidateSpecLogLicense, an undefined type throws here instead of returning
            // false.
            var licenseType = GetLicenseType(dataToCheck);

            if (!Enum.IsDefined(typeof(LicenseType), licenseType))
            {
                throw new InvalidLicenseException(string.Format("Invalid license type: '{0}'.", (LicenseType)dataToCheck[17]));
            }

            // Byte 7, the extension length, is read below, so at least 8 bytes are needed.
            if (dataToCheck.Length < 8)
                throw new InvalidLicenseException("Data length is invalid");

            // check the version
            if (GetLicenseVersion(dataToCheck) != 1)
                throw new InvalidLicenseException("License version not supported");

            // check the production flag
            if (dataToCheck[6] is not 0 and not 1)
                throw new InvalidLicenseException("Invalid data format");

            // register extension
            if (dataToCheck[7] is not 0 and not 1)
                throw new InvalidLicenseException("Invalid data format");

            var extensionLength = dataToCheck[7];
            byte[] extensionData = null;
            if (extensionLength > 0)
            {
                extensionData = new byte[extensionLength];
                Array.Copy(dataToCheck, 8, extensionData, 0, extensionLength);
            }

            try
            {
                // The dates are read as 16-bit values from data bytes 2-3 (valid until) and 4-5
                // (can upgrade until), in the machine's byte order. Any exception while building
                // the result gives None.
                return FSharpOption<LicenseInfo>.Some(new LicenseInfo(
                    licenseKey: licenseKey,
                    issuedTo: issuedTo,
                    licenseVersion: dataToCheck[0],
                    requiresActivation: Convert.ToBoolean(dataToCheck[6]),
                    canUpgradeUntil: DeserializeDate(BitConverter.ToUInt16(dataToCheck, 4)),
                    validUntil: DeserializeDate(BitConverter.ToUInt16(dataToCheck, 2)),
                    licenseType: (LicenseType)dataToCheck[1]));
            }
            catch (Exception)
            {
                return FSharpOption<LicenseInfo>.None;
            }
        }

        public FSharpOption<LicenseInfo> DeserializeLicense(FSharpOption<StorageLicenseInfo> storageLicenseInfo)
        {
            if (storageLicenseInfo.IsNone())
            {
                return FSharpOption<LicenseInfo>.None;
            }

            // Both values are trimmed, so surrounding whitespace in the stored key or name affects
            // neither decoding nor the signature check.
            var licenseKey = storageLicenseInfo.Value.LicenseKey.Trim();
            var issuedTo = storageLicenseInfo.Value.IssuedTo.Trim();

            // Deserialize runs before the signature check. Its InvalidLicenseException for a bad
            // type, version or format therefore reaches the caller even for a key whose signature
            // would fail.
            var license = Deserialize(licenseKey, issuedTo);

            // A decoded license is returned only when the signature over its data and name
            // verifies; a failed signature gives None.
            return ValidateSpecLogLicense(licenseKey, issuedTo) ? license : FSharpOption<LicenseInfo>.None;
        }
    }
}
