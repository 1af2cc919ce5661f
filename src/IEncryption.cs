/*
 * Encrypts and decrypts a string with a password (DESEncryption implements it).
 */
public interface IEncryption
{
    string Encrypt(string plainText, string password);

    bool TryDecrypt(string cipherText, string password, out string plainText);
}
