/*
 * Encrypts strings with AES in CBC mode with PKCS7 padding and a 128-bit key and block, returning
 * Base64 text, and turns such Base64 text back into the string. Both directions read the fixed Key
 * and IV properties. Each call builds its own RijndaelManaged, so calls share no cipher state. The
 * overloads taking returnNull only wrap the single-argument methods.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class AESEncryption : MonoBehaviour
{
    //加密，密钥，可以更换为自己的密钥
    static string Key
    {
        get { return "YOUR_AES_KEY"; }
    }
    //自定义IV向量
    static string IV
    {
        get { return "0000000000000000"; }
    }

    /// <summary>
    /// AES加密算法
    /// </summary>
    /// <param name="plainStr">明文字符串</param>
    /// <returns>返回加密后的Base64密文字符串</returns>
    public static string AESEncrypt(string plainStr)
    {
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Mode = System.Security.Cryptography.CipherMode.CBC;
        rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
        rDel.KeySize = 128;
        rDel.BlockSize = 128;

        // The key is fitted to exactly 16 bytes. A longer UTF-8 encoding is cut to its first 16
        // bytes, and a shorter one is followed by zero bytes, so a 10-byte key gets 6 trailing
        // zeros.
        byte[] key = System.Text.Encoding.UTF8.GetBytes(Key);
        byte[] keyArray = new byte[16];
        int num = key.Length;
        if (num > keyArray.Length)
        {
            num = keyArray.Length;
        }
        System.Array.Copy(key, keyArray, num);
        rDel.Key = keyArray;

        byte[] iv = System.Text.Encoding.UTF8.GetBytes(IV);
        byte[] ivArray = new byte[16];
        // Unlike the key, the IV length is not clamped. An IV that encodes to more than 16 bytes
        // makes Array.Copy throw, and a shorter one is zero-padded.
        num = iv.Length;
        System.Array.Copy(iv, ivArray, num);
        rDel.IV = ivArray;

        System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateEncryptor();
        // PKCS7 always adds 1 to 16 bytes, so the ciphertext is the UTF-8 length rounded up to the
        // next multiple of 16. An empty string yields one full padding block, which is 24 Base64
        // characters.
        byte[] plainText = System.Text.Encoding.UTF8.GetBytes(plainStr);
        return System.Convert.ToBase64String(cTransform.TransformFinalBlock(plainText, 0, plainText.Length));
    }

    public static string AESEncrypt(string plainStr, bool returnNull)
    {
        var encryptStr = AESEncrypt(plainStr);
        // When returnNull is false, a null result is turned into an empty string; when it is true,
        // the result is passed through unchanged.
        if (returnNull)
        {
            return encryptStr;
        }
        else
        {
            return encryptStr ?? string.Empty;
        }
    }

    /// <summary>
    /// AES解密算法
    /// </summary>
    /// <param name="text">Base64密文字符串</param>
    /// <returns>返回解密后的明文字符串</returns>
    public static string AESDecrypt(string text)
    {
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Mode = System.Security.Cryptography.CipherMode.CBC;
        rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
        rDel.KeySize = 128;
        rDel.BlockSize = 128;
        // The text must be valid Base64, otherwise FormatException is thrown before any
        // decryption.
        byte[] encryptedData = Convert.FromBase64String(text);
        byte[] key = System.Text.Encoding.UTF8.GetBytes(Key);
        byte[] keyArray = new byte[16];
        int num = key.Length;
        if (num > keyArray.Length)
        {
            num = keyArray.Length;
        }
        System.Array.Copy(key, keyArray, num);
        rDel.Key = keyArray;
        byte[] iv = System.Text.Encoding.UTF8.GetBytes(IV);
        // Here the IV bytes are used without padding, so IV must encode to exactly 16 bytes, the
        // block size, for the cipher to accept it.
        rDel.IV = iv;
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        // A wrong key, a wrong IV or truncated input usually fails the PKCS7 padding check and
        // throws CryptographicException.
        byte[] resultArray = cTransform.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
        // new char[1] holds a single '\0', so trailing NUL characters are trimmed from the decoded
        // text.
        return System.Text.Encoding.UTF8.GetString(resultArray).TrimEnd(new char[1]);
    }

    public static string AESDecrypt(string encryptStr, bool returnNull)
    {
        var decryptStr = AESDecrypt(encryptStr);
        if (returnNull)
        {
            return decryptStr;
        }
        else
        {
            return decryptStr ?? string.Empty;
        }
    }

}
