// Encrypts the login parameter sent to the server: AES-256-CBC with PKCS7 padding, Base64 text. The server
// replacement (stubs/server) decrypts it with the same key and IV, which are kept here and nowhere else in the head.
using System;
using System.Security.Cryptography;
using System.Text;

namespace TelneTo.Head
{
    public class LoginDetailsEncrypt : ILoginDetailsEncryptDycrypt
    {
        public static readonly byte[] Key = Encoding.ASCII.GetBytes("TelneToLoginParamKey0123456789AB");
        public static readonly byte[] IV = Encoding.ASCII.GetBytes("TelneToLoginIV01");

        public string StringEncrypt(string Text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = IV;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                byte[] plain = Encoding.UTF8.GetBytes(Text);
                using (var encryptor = aes.CreateEncryptor())
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
