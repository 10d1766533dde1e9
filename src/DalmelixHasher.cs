/*
 * Computes the SHA-256 and HMAC-SHA256 digests used by AWS Signature Version 4. GetSignatureKey
 * derives the signing key, and the two public string helpers return digests as lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class DalmelixHasher
{

    private static byte[] HmacSHA256(string data, byte[] key)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(data);
        return HmacSHA256(bytes, key);
    }

    private static byte[] HmacSHA256(byte[] data, byte[] key)
    {
        using (HMACSHA256 hmacsha256 = new HMACSHA256(key))
        {
            return hmacsha256.ComputeHash(data);
        }
    }

    private static byte[] HashSHA256(string value)
    {
        using (SHA256 sha256 = SHA256.Create())
        {
            return sha256.ComputeHash(Encoding.UTF8.GetBytes(value));
        }
    }

    public static byte[] GetSignatureKey(string key, string dateStamp, string regionName, string serviceName)
    {
        // Each HMAC output becomes the key for the next step, starting from "AWS4" prefixed to the
        // secret, then date, region, service and finally "aws4_request". Changing this order
        // yields a different key.
        byte[] bytes = Encoding.UTF8.GetBytes(("AWS4" + key).ToCharArray());
        byte[] data = HmacSHA256(dateStamp, bytes);
        byte[] data2 = HmacSHA256(regionName, data);
        byte[] data3 = HmacSHA256(serviceName, data2);
        byte[] data4 = HmacSHA256("aws4_request", data3);
        return data4;
    }

    public static string HmacAmazon(string data, byte[] key)
    {
        // BitConverter writes "AB-0F-..." so the dashes are removed and the result lowercased,
        // turning the 32-byte digest into 64 hex characters.
        return System.BitConverter.ToString(HmacSHA256(data, key)).Replace("-", string.Empty).ToLower();
    }

    public static string HashAmazon(string data)
    {
        return System.BitConverter.ToString(HashSHA256(data)).Replace("-", string.Empty).ToLower();
    }
}
