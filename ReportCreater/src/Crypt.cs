/*
 * Encrypts ASCII text with RC2 into Base64 strings and decrypts such strings back to text. The
 * constructor sets the key to the MD5 hash of one constant string and the IV to the leading bytes
 * of the MD5 hash of a second constant. Every Crypt instance therefore gets the same transform
 * settings, and text encrypted by one instance decrypts with another. Both methods catch every
 * exception and return null instead.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace ReportCreater
{
    /// <summary>
    /// 暗号化/復号化クラス
    /// </summary>
    public class Crypt
    {
        //独自の値をセットする
        private const string CRYPT_KEY = "CRYPT_KEY_PLACEHOLDER";
        /// <summary>
        /// Read only in the constructor, to derive the RC2 key.
        /// </summary>
        private string cryptKey;

        //CryptoServiceProviderクラスの定義
        private MD5CryptoServiceProvider md5;
        private RC2CryptoServiceProvider rc2;

        public Crypt()
        {
            this.cryptKey = CRYPT_KEY;
            this.md5 = new MD5CryptoServiceProvider();
            this.rc2 = new RC2CryptoServiceProvider();
            // MD5 yields 16 bytes, which gives RC2 a 128-bit key.
            this.rc2.Key = this.GetHashMD5(this.cryptKey);
            byte[] ivs = this.GetHashMD5("CRYPT_IV_PLACEHOLDER");
            // The 16-byte hash is cut down to the IV length RC2 expects for its 8-byte block,
            // keeping the first 8 bytes.
            Array.Resize(ref ivs, this.rc2.IV.Length);
            this.rc2.IV = ivs;
        }
        ~Crypt()
        {
        }

        /// <summary>
        /// 文字列からハッシュコードを取得するメソッド。
        /// </summary>
        /// <param name="key">元の文字列。</param>
        /// <returns>ハッシュを現すbyte配列。</returns>
        public byte[] GetHashMD5(string key)
        {
            // バイト配列に変換
            byte[] keySource = Encoding.ASCII.GetBytes(key);
            // Characters outside ASCII become '?' before hashing, so different strings can give
            // the same hash.
            return this.md5.ComputeHash(keySource);
        }


        /// <summary>
        /// 暗号化された文字列を返すメソッド
        /// </summary>
        /// <param name="orgString">文字列</param>
        /// <returns>暗号化された文字列</returns>
        public string Encrypt(string orgString)
        {
            // A null orgString makes GetBytes throw, and the catch turns that into null. Non-ASCII
            // characters become '?' and do not come back from Decrypt.
            try
            {
                //バイト配列に変換
                byte[] src = Encoding.ASCII.GetBytes(orgString);
                System.Security.Cryptography.ICryptoTransform encryptor = this.rc2.CreateEncryptor();

                //do the encryption.
                MemoryStream tms = new MemoryStream();
                CryptoStream cs = new CryptoStream(tms, encryptor, CryptoStreamMode.Write);
                cs.Write(src, 0, src.Length);
                // Closing the CryptoStream flushes the final padded block into tms. Reading tms
                // before this would lose that block.
                cs.Close();

                byte[] bytes = tms.ToArray();
                tms.Close();

                //convert into Base64 so that the result can be used in xml.
                string result = Convert.ToBase64String(bytes);
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 復号化された文字列を返すメソッド
        /// </summary>
        /// <param name="cryptString">文字列</param>
        /// <returns>復号化された文字列</returns>
        public string Decrypt(string cryptString)
        {
            // Empty input returns null without touching the decryptor, the same result as a
            // failure.
            if (cryptString == null || cryptString.Length == 0)
            {
                return null;
            }
            try
            {
                // Malformed Base64 throws FormatException, which the catch also turns into null.
                byte[] src = Convert.FromBase64String(cryptString);
                System.Security.Cryptography.ICryptoTransform decryptor = this.rc2.CreateDecryptor();

                //do the decryption.
                MemoryStream tms = new MemoryStream();
                CryptoStream cs = new CryptoStream(tms, decryptor, CryptoStreamMode.Write);
                cs.Write(src, 0, src.Length);
                // Close also checks the padding, so a wrong key or damaged data throws here and
                // the method returns null.
                cs.Close();

                byte[] bytes = tms.ToArray();
                tms.Close();

                string result = Encoding.ASCII.GetString(bytes);
                return result;
            }
            catch
            {
                return null;
            }
        }
    }
}
