/*
 * Stores strings in Unity PlayerPrefs with each key replaced by its MD5 hash in hex and each value
 * DES-encrypted under a key derived from a password. Encrypt returns Base64 whose first 8 bytes
 * are a random IV, and TryDecrypt reads that IV back to derive the same key. Every
 * SecurePlayerPrefs method hashes the key the same way, so set, get, HasKey and DeleteKey all
 * reach the same entry. The overloads without a password use Serializer.PKey.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Debug = UnityEngine.Debug;

public class DESEncryption : IEncryption
{
    /// <summary>
    /// PBKDF2 iteration count. Encryption and decryption must use the same value, or the derived
    /// key differs and stored data no longer decrypts.
    /// </summary>
    private const int Iterations = 1000;

    public string Encrypt(string plainText, string password)
    {
        if (plainText == null) { throw new ArgumentNullException("plainText"); }
        // An empty plain text is allowed and still produces the IV plus one padding block.
        if (string.IsNullOrEmpty(password)) { throw new ArgumentNullException("password"); }

        // Derive the initialization vector as well as the secret key from the password. We need the initialization
        // vector in the decryption phase, so we will store it in the cipher text.
        DESCryptoServiceProvider symmetricKey = new DESCryptoServiceProvider();
        // A fresh random IV per call also serves as the PBKDF2 salt, so encrypting the same value
        // twice gives different output.
        symmetricKey.GenerateIV();
        Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes(password, symmetricKey.IV, Iterations);
        // 8 bytes is the DES key length.
        byte[] secretKeyBytes = secretKey.GetBytes(8);
        using (MemoryStream cipherTextStream = new MemoryStream())
        {
            // Write the initialization vector.
            using (CryptoStream cryptoStream = new CryptoStream(cipherTextStream, symmetricKey.CreateEncryptor(secretKeyBytes, symmetricKey.IV), CryptoStreamMode.Write))
            {
                // Writes the IV straight into the underlying stream, past the encryptor and ahead
                // of any cipher bytes, giving the layout [8-byte IV][cipher blocks].
                cipherTextStream.Write(symmetricKey.IV, 0, symmetricKey.IV.Length);
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // Pads and writes the final block. Reading the array before this would miss it.
                cryptoStream.FlushFinalBlock();
                return Convert.ToBase64String(cipherTextStream.ToArray());
            }
        }
    }

    public bool TryDecrypt(string cipherText, string password, out string plainText)
    {
        // Empty input cannot hold an IV, so this fails early with an empty result.
        if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
        {
            plainText = string.Empty;
            return false;
        }

        // Get the complete stream of bytes that represent:
        // [64 bits of Initialization Vector][cipherTextBytes]
        try
        {
            var cipherTextBytesWithSalt = Convert.FromBase64String(cipherText);
            // Get the initialization vector from the encrypted stream
            using (MemoryStream cipherTextStream = new MemoryStream(cipherTextBytesWithSalt))
            {
                DESCryptoServiceProvider symmetricKey = new DESCryptoServiceProvider();
                byte[] initializationVector = new byte[8];
                // Reads the 8-byte IV that Encrypt wrote first, which leaves the stream at the
                // start of the cipher blocks.
                cipherTextStream.Read(initializationVector, 0, initializationVector.Length);
                Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes(password, initializationVector, Iterations);
                byte[] secretKeyBytes = secretKey.GetBytes(8);

                using (CryptoStream cryptoStream = new CryptoStream(cipherTextStream, symmetricKey.CreateDecryptor(secretKeyBytes, initializationVector), CryptoStreamMode.Read))
                {
                    using (StreamReader streamReader = new StreamReader(cryptoStream))
                    {
                        plainText = streamReader.ReadToEnd();
                        return true;
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Bad Base64, a wrong password or a damaged payload most often end here through a
            // format or padding error. The method then returns false with an empty string.
            Console.WriteLine(e);
            plainText = string.Empty;
            return false;
        }
    }
}

public static class SecurePlayerPrefs
{
    public static void SetString(string key, string value, string password)
    {
        DESEncryption encryption = new DESEncryption();
        string md5Key = GenerateMD5(key);
        string encryptedValue = encryption.Encrypt(value, password);
        UnityEngine.PlayerPrefs.SetString(md5Key, encryptedValue);
    }
    
    /// <summary>
    /// Returns TryDecrypt's output, which is empty when decryption fails. A failed entry and a
    /// missing key therefore both give an empty string.
    /// </summary>
    public static string GetString(string key, string password)
    {
        string md5Key = GenerateMD5(key);
        if (UnityEngine.PlayerPrefs.HasKey(md5Key))
        {
            DESEncryption encryption = new DESEncryption();
            string encryptedValue = UnityEngine.PlayerPrefs.GetString(md5Key);
            string decryptedValue;
            encryption.TryDecrypt(encryptedValue, password, out decryptedValue);
            return decryptedValue;
        }

        return string.Empty;
    }

    public static void SetString(string key, string value)
    {
        SetString(key, value, Serializer.PKey);
    }

    public static string GetString(string key)
    {
        return GetString(key, Serializer.PKey);
    }

    /// <summary>
    /// The default applies only when the key is absent. A present entry that fails to decrypt still
    /// returns an empty string.
    /// </summary>
    public static string GetString(string key, string defaultValue, string password)
    {
        if (HasKey(key))
        {
            return GetString(key, password);
        }
        else
        {
            return defaultValue;
        }
    }

    public static bool HasKey(string key)
    {
        string md5Key = GenerateMD5(key);
        return UnityEngine.PlayerPrefs.HasKey(md5Key);
    }
    
    /// <summary>
    /// Turns the 16-byte MD5 into 32 uppercase hex characters, two per byte via X2. That string is
    /// the key actually stored in PlayerPrefs.
    /// </summary>
    private static string GenerateMD5(string text)
    {
        MD5 hashMD5 = MD5.Create();
        var bytes = Encoding.UTF8.GetBytes(text);
        // Convert the input string to a byte array and compute the hash.
        byte[] data = hashMD5.ComputeHash(bytes);

        StringBuilder sBuilder = new StringBuilder();

        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("X2"));
        }

        return sBuilder.ToString();
    }

    public static void DeleteKey(string key)
    {
        string md5Key = GenerateMD5(key);
        UnityEngine.PlayerPrefs.DeleteKey(md5Key);
    }

    /// <summary>
    /// Writes pending PlayerPrefs changes to disk.
    /// </summary>
    public static void Save()
    {
        UnityEngine.PlayerPrefs.Save();
    }
}
