/*
 * Encrypts and decrypts strings with DES, taking and returning Base64, and offers two MD5 hex
 * helpers. Both DES methods share the fixed IV below, so text only decrypts with the same first
 * eight key characters it was encrypted with.
 */
using System;
using System.Text;

using System.IO;
using System.Security.Cryptography;

public class StringEncryption
{
    public StringEncryption()
    {
    }

    ///DES密钥向量
    private static byte[] IV = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

    ///加密字符串
    ///需要进行DES加密的字符串
    ///进行DES加密的密钥，长度必须是8位
    /// 加密后的字符串
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // Only the first eight characters become the key. A shorter key makes Substring throw,
            // and non-ASCII characters give more than eight bytes, which DES rejects; either
            // failure lands in the catch.
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            byte[] rgbIV = IV;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            cStream.Close();
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch
        {
            // On any failure the input comes back unchanged, so the result alone does not show
            // whether encryption happened.
            return encryptString;
        }
    }

    ///解密字符串
    ///需要进行DES解密的字符串
    ///进行DES解密的密钥，长度必须是8位
    /// 解密后的字符串
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
            byte[] rgbIV = IV;
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            cStream.Close();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            // Decryption behaves the same way: text that is not valid Base64 or fails to decrypt
            // with this key is returned as given.
            return decryptString;
        }
    }


    #region  MD5        
    /// 获取MD5(32位)    
    /// 原始字符串    
    /// 编码方式    
    /// 加密字符串    
    public string GetMD5_32(string s, string _input_charset)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(s));
        StringBuilder sb = new StringBuilder(32);
        for (int i = 0; i < t.Length; i++)
        {
            // The "x" format gives one digit for values under 16, so PadLeft keeps two digits per
            // byte; for example, 10 becomes "0a". The 16 hash bytes give 32 characters.
            sb.Append(t[i].ToString("x").PadLeft(2, '0'));
        }
        return sb.ToString();
    }

    /// 获取大写的MD5签名结果(16位)
    /// 待签名的字符串
    public static string GetMd5_16(string ConvertString)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // Takes the eight middle hash bytes starting at index 4 as uppercase, dash-separated hex,
        // and removing the dashes leaves 16 characters. Encoding.Default depends on the platform.
        string t2 = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(ConvertString)), 4, 8);
        t2 = t2.Replace("-", string.Empty);
        return t2;
    }
    #endregion

}
