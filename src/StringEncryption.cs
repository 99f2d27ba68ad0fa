using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// TripleDES string encryption
/// </summary>
public class StringEncryption
{
    private static string _key = SystemInfo.deviceUniqueIdentifier;
    public static string Encrypt(string strToEncrypt)
    {
        try
        {
            return Encrypt(strToEncrypt, _key);
        }
        catch (Exception)
        {
            throw;
        }
    }
    public static string Decrypt(string strEncrypted)
    {
        try
        {
            return Decrypt(strEncrypted, _key);
        }
        catch (Exception)
        {
            throw;
        }
    }
    /// <summary>
    /// Encode content to string
    /// </summary>
    /// <param name = "strToEncrypt">The string to encrypt</param>
    /// <param name = "strKey">Key</param>
    public static string Encrypt(string strToEncrypt, string strKey)
    {
        return DesEncrypt(strToEncrypt, strKey);
    }

    /// <summary>
    /// Decode content to string
    /// </summary>
    /// <param name = "strEncrypted">The encrypted string</param>
    /// <param name = "strKey">Key</param>
    public static string Decrypt(string strEncrypted, string strKey)
    {
        return DesDecrypt(strEncrypted, strKey);
    }
    /// <summary>
    /// Encode content to string
    /// </summary>
    /// <param name = "strToEncrypt">The string to encrypt</param>
    /// <param name = "strKey">Key</param>
    public static string DesEncrypt(string strToEncrypt, string strKey)
    {
        try
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
            byte[] byteHash, byteBuff;
            byteHash = hashMD5.ComputeHash(Encoding.ASCII.GetBytes(strKey));
            hashMD5.Clear();
            hashMD5 = null;
            des.Key = byteHash;
            des.Mode = CipherMode.ECB;
            byteBuff = Encoding.UTF8.GetBytes(strToEncrypt);
            //using UTF-8 to encode
            using (des)
            using (ICryptoTransform encryptor = des.CreateEncryptor())
                return Convert.ToBase64String(encryptor.TransformFinalBlock(byteBuff, 0, byteBuff.Length));
        }
        catch (Exception ex)
        {
            throw new CryptographicException("Wrong Input. " + ex.Message, ex);
        }
    }
    /// <summary>
    /// Decode content to string
    /// </summary>
    /// <param name = "strEncrypted">The encrypted string</param>
    /// <param name = "strKey">Key</param>
    public static string DesDecrypt(string strEncrypted, string strKey)
    {
        try
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
            byte[] byteHash, byteBuff;
            byteHash = hashMD5.ComputeHash(Encoding.ASCII.GetBytes(strKey));
            hashMD5.Clear();
            hashMD5 = null;
            des.Key = byteHash;
            des.Mode = CipherMode.ECB;
            byteBuff = Convert.FromBase64String(strEncrypted);
            string strDecrypted;
            using (des)
            using (ICryptoTransform decryptor = des.CreateDecryptor())
                strDecrypted = Encoding.UTF8.GetString(decryptor.TransformFinalBlock(byteBuff, 0, byteBuff.Length));
            des = null;
            return strDecrypted;
        }
        catch (Exception ex)
        {
            throw new CryptographicException("Wrong Input. " + ex.Message, ex);
        }
    }
}
