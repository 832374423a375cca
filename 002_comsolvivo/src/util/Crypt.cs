/*
 * Turns a string into Base64 TripleDES ciphertext and back, using the MD5 hash of the UTF-8
 * passphrase as the key. Both methods set ECB mode and PKCS7 padding the same way, so
 * DecryptString reverses EncryptString only under the same passphrase.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace com.solvivo.util
{
    class Crypt
    {
        public static string DecryptString(string Message, string Passphrase)
        {
            byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();

            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            // MD5 gives 16 bytes, which TripleDES takes as a two-part key. ECB uses no IV, so the
            // same message and passphrase always give the same output.
            TDESAlgorithm.Key = new MD5CryptoServiceProvider().ComputeHash(UTF8.GetBytes(Passphrase));
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;

            try
            {
                byte[] DataToDecrypt = Convert.FromBase64String(Message);
                Results = TDESAlgorithm.CreateDecryptor().TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
            }
            catch (Exception)
            {
                // Malformed text or a wrong passphrase: null, so no error text passes for the message.
                return null;
            }
            finally
            {
                // Clear releases the provider and wipes its key whether or not the transform
                // succeeded.
                TDESAlgorithm.Clear();
            }
            return UTF8.GetString(Results);
        }

        public static string EncryptString(string Message, string Passphrase)
        {
            byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();

            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = new MD5CryptoServiceProvider().ComputeHash(UTF8.GetBytes(Passphrase));
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;

            try
            {
                byte[] DataToEncrypt = UTF8.GetBytes(Message);
                Results = TDESAlgorithm.CreateEncryptor().TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
            }
            catch (Exception e)
            {
                return e.StackTrace;
            }
            finally
            {
                TDESAlgorithm.Clear();
            }
            // Base64 turns the binary ciphertext into text that can sit inside an XML element, as
            // ConfigXML stores it.
            return Convert.ToBase64String(Results);
        }
    }
}
