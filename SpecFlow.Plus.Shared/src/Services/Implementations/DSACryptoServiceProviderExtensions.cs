/*
 * Reads a DSA key from an XML string into the given provider. P, Q, G and Y are required child
 * elements of the root, J and X are optional, and Seed and PgenCounter must appear together or not
 * at all. Each value is Base64-decoded into a DSAParameters struct, which is imported only after
 * every check has passed. A missing or empty required element throws CryptographicException, with
 * the element's name at the end of the message.
 */
using System;
using System.Security.Cryptography;
using System.Xml;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public static class DSACryptoServiceProviderExtensions
{
    public static void ImportParametersFromXmlString(
        this DSACryptoServiceProvider dsaCryptoServiceProvider, string xmlString)
    {
        // An empty string is rejected here with ArgumentNullException too, so XML parsing never
        // sees it.
        if (string.IsNullOrEmpty(xmlString))
            throw new ArgumentNullException("xmlString");
        var parameters = new DSAParameters();
        var xmlDocument = new XmlDocument();
        xmlDocument.Load(new System.IO.StringReader(xmlString));
        var documentElement = xmlDocument.DocumentElement;
        var base64P = documentElement?.SelectSingleNode("P")?.InnerText;
        if (string.IsNullOrEmpty(base64P))
            throw new CryptographicException("Cryptography_InvalidFromXmlString - P");

        parameters.P = Convert.FromBase64String(base64P.Trim());
        var base64Q = documentElement?.SelectSingleNode("Q")?.InnerText;
        if (string.IsNullOrEmpty(base64Q))
            throw new CryptographicException("Cryptography_InvalidFromXmlString - Q");

        parameters.Q = Convert.FromBase64String(base64Q.Trim());
        var base64G = documentElement?.SelectSingleNode("G")?.InnerText;
        if (string.IsNullOrEmpty(base64G))
            throw new CryptographicException("Cryptography_InvalidFromXmlString - G");
        parameters.G = Convert.FromBase64String(base64G.Trim());
        var base64Y = documentElement?.SelectSingleNode("Y")?.InnerText;

        if (string.IsNullOrEmpty(base64Y))
            throw new CryptographicException("Cryptography_InvalidFromXmlString - Y");
        parameters.Y = Convert.FromBase64String(base64Y.Trim());
        // documentElement is non-null here: had it been null, the P lookup would already have
        // thrown. Unlike P through Y, the J and X text is decoded without Trim.
        var base64J = documentElement.SelectSingleNode("J")?.InnerText;
        if (base64J != null) parameters.J = Convert.FromBase64String(base64J);
        var base64X = documentElement.SelectSingleNode("X")?.InnerText;
        if (base64X != null) parameters.X = Convert.FromBase64String(base64X);
        var base64Seed = documentElement.SelectSingleNode("Seed")?.InnerText;
        var base64Pgen = documentElement.SelectSingleNode("PgenCounter")?.InnerText;
        // Seed and PgenCounter are paired: with both present, both are decoded; with exactly one
        // present, the else branch throws.
        if (base64Seed != null && base64Pgen != null)
        {
            parameters.Seed = Convert.FromBase64String(base64Seed.Trim());
            parameters.Counter = ConvertByteArrayToInt(Convert.FromBase64String(base64Pgen.Trim()));
        }
        else if (base64Seed != null || base64Pgen != null)
        {
            // The message names whichever of the two is missing.
            if (base64Seed == null)
                throw new CryptographicException("Cryptography_InvalidFromXmlString - Seed");
            throw new CryptographicException("Cryptography_InvalidFromXmlString - PgenCounter");
        }

        dsaCryptoServiceProvider.ImportParameters(parameters);
    }

    private static int ConvertByteArrayToInt(byte[] input)
    {
        var num = 0;

        // Reads the bytes big-endian, each step shifting the total left by one byte; for example,
        // bytes {0x01, 0x02} give 1 * 256 + 2 = 258.
        foreach (var num1 in input) num = (num * 256) + num1;

        return num;
    }
}
