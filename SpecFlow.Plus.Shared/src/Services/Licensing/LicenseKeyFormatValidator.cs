namespace SpecFlow.Plus.Shared.Services.Licensing
{
    using System;
    using System.Linq;

    public class LicenseKeyFormatValidator : ILicenseKeyFormatValidator
    {
        /// <summary>
        /// <para>
        ///     This might returns true even if the license key is invalid.
        /// </para>
        /// <para>
        ///     Performs a very simple validation whether the license key has been corrupted.
        ///     It does not perform any validation if the license key contains allowed data.
        /// </para>
        /// </summary>
        /// <param name="licenseKey">The license key which should be checked.</param>
        /// <returns>
        /// False if the validation found an invalid part in the license key.
        /// </returns>
        public bool Validate(string licenseKey)
        {
            // The order matters: data is null when decoding fails, and bytes 6 and 7 are read only
            // after the length is known to be at least 8.
            return
                this.TryGetLicenseDataFromBase64String(licenseKey, out byte[] data) &&
                this.HasHeaderMinimumLength(data.Length) &&
                this.IsBooleanRepresentation(data[6]) &&
                this.IsBooleanRepresentation(data[7]);
        }

        public bool TryGetLicenseDataFromBase64String(string licenseKey, out byte[] data)
        {
            if (licenseKey == null)
            {
                data = null;
                return false;
            }

            try
            {
                var bytes = Convert.FromBase64String(licenseKey);

                if (bytes.Length < 1)
                {
                    data = null;
                    return false;
                }

                // The first decoded byte counts the filler bytes that follow it. For example, with
                // 03 first, four bytes are dropped. An empty key decodes to nothing and fails. A
                // count beyond the length leaves an empty array, which then fails the header
                // check.
                var addedNumberOfBytes = bytes[0];

                data = bytes.Skip(1 + addedNumberOfBytes).ToArray();
                return true;
            }
            catch (FormatException)
            {
                data = null;
                return false;
            }
        }

        public bool IsBooleanRepresentation(byte value)
        {
            return value == 0x00 || value == 0x01;
        }

        public bool HasHeaderMinimumLength(int dataLength)
        {
            // Eight bytes are needed because the checks read offsets 6 and 7.
            return dataLength >= 8;
        }
    }
}
