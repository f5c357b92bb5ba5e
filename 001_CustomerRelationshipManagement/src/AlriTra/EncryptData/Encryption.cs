using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace AlriTra.EncryptData
{
    /// <summary>
    /// To Encrypt & Decrypt the Text String with Diffrent Key passed
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// Decrypt and Encrypt must derive the salt, key and IV identically, or a string encrypted
        /// by one overload cannot be read back.
        /// </summary>
        public Encryption()
        { }

        /// <summary>
        /// Decrypts a string using the Rijndael algorithm. Uses a built-in private key.
        /// </summary>
        /// <param name="TextToBeDecrypted">Encrypted Text string to be decrypted.</param>
        public static string Decrypt(string TextToBeDecrypted)
        {
            string DecryptString;

            //Create a new Rijndael object to be used to decrypt the string.
            RijndaelManaged RijndaelCipher = new RijndaelManaged();

            //A second private key used to encrypt the string.
            string PrivateKey = "PRIVATE_KEY_PLACEHOLDER";
            // The salt is the key's length as decimal ASCII digits: a 12-character key gives the
            // two bytes "12". The first GetBytes(32) is the 256-bit key and the next GetBytes(16)
            // is the IV. Both calls continue one output stream, so swapping their order changes
            // both values.
            try
            {
                //We are using Base64 so we have to .FromBase64String the string first.
                byte[] EncryptedData = Convert.FromBase64String(TextToBeDecrypted);

                //Using our secondary key, convert it(PrivateKey) to Bytes.
                byte[] Salt = Encoding.ASCII.GetBytes(PrivateKey.Length.ToString());

                //Now get the key that was used to encrypt the string, by passing the PrivateKey, and Salt into PasswordDeriveBytes
                PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(PrivateKey, Salt);

                //Create a decrytor to perform the stream transform.
                ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

                //Create the streams used for decryption.              
                MemoryStream msDecrypt = new MemoryStream(EncryptedData);
                // The buffer is as long as the ciphertext, and plaintext is never longer than that
                // because padding only adds bytes. Count, not the buffer length, bounds the
                // conversion below.
                CryptoStream csDecrypt = new CryptoStream(msDecrypt, Decryptor, CryptoStreamMode.Read);

                //Arbitrary length string that equals the size of the string that was encrypted.
                byte[] FromEncryption = new byte[EncryptedData.Length];

                //Read the decrypted bytes from the CryptoStream.
                int Count = csDecrypt.Read(FromEncryption, 0, FromEncryption.Length);
                msDecrypt.Close();
                csDecrypt.Close();

                // Convert the byte array back into a string.               
                DecryptString = System.Text.Encoding.Unicode.GetString(FromEncryption, 0, Count);
            }
            catch
            {
                // If Decryption fails, assume this text is not encrypted return the same text as result.
                DecryptString = TextToBeDecrypted;
            }

            // Any failure returns the input unchanged: bad Base64, wrong key, bad padding, or null
            // input (which returns null). Callers cannot tell a failed decryption from plain text.
            return DecryptString;
        }

        /// <summary>
        /// Decrypts a string using the Rijndael algorithm. User passed their own Private key to decrypt the string.
        /// </summary>
        /// <param name="TextToBeDecrypted">Encrypted Text string to be decrypted.</param>
        /// <param name="PrivateKey">Private Key - User defined</param>
        public static string Decrypt(string TextToBeDecrypted, string PrivateKey)
        {
            string DecryptString;

            // Create a new Rijndael object to be used to decrypt the string.
            RijndaelManaged RijndaelCipher = new RijndaelManaged();

            // A null PrivateKey throws at PrivateKey.Length inside the try, so the input text is
            // returned unchanged.
            try
            {

                //We are using Base64 so we have to .FromBase64String the string first.
                byte[] EncryptedData = Convert.FromBase64String(TextToBeDecrypted);

                //Using our secondary key, convert it(PrivateKey) to Bytes.
                byte[] Salt = Encoding.ASCII.GetBytes(PrivateKey.Length.ToString());

                //Now get the key that was used to encrypt the string, by passing the PrivateKey, and Salt into PasswordDeriveBytes
                PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(PrivateKey, Salt);

                //Create a decrytor to perform the stream transform.
                ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

                //Create the streams used for decryption.              
                MemoryStream msDecrypt = new MemoryStream(EncryptedData);
                CryptoStream csDecrypt = new CryptoStream(msDecrypt, Decryptor, CryptoStreamMode.Read);

                //Arbitrary length string that equals the size of the string that was encrypted.
                byte[] FromEncryption = new byte[EncryptedData.Length];

                //Read the decrypted bytes from the CryptoStream.
                int Count = csDecrypt.Read(FromEncryption, 0, FromEncryption.Length);
                msDecrypt.Close();
                csDecrypt.Close();

                // Convert the byte array back into a string.               
                DecryptString = System.Text.Encoding.Unicode.GetString(FromEncryption, 0, Count);
            }
            catch
            {
                // If Decryption fails, assume this text is not encrypted return the same text as result.
                DecryptString = TextToBeDecrypted;
            }

            return DecryptString;

        }

        /// <summary>
        /// Encrypts a string using the Rijndael algorithm. Uses a built-in private key.
        /// </summary>
        /// <param name="TextToBeEncrypted">Text string to be encrypted.</param>
        public static string Encrypt(string TextToBeEncrypted)
        {
            // Create a new Rijndael object to be used to encrypt the string.
            RijndaelManaged RijndaelCipher = new RijndaelManaged();

            // A second private key used to encrypt the string.           
            string PrivateKey = "PRIVATE_KEY_PLACEHOLDER";
            
            //Convert the text to be encrypted into Unicode bytes.
            byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(TextToBeEncrypted);

            //Using our secondary key, convert it(PrivateKey) to Bytes.
            byte[] Salt = Encoding.ASCII.GetBytes(PrivateKey.Length.ToString());

            //Now get the key that will be used to encrypt the string, by passing the PrivateKey, and Salt into PasswordDeriveBytes
            PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(PrivateKey, Salt);

            // Create a encryptor to perform the stream transform.
            ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

            //Create the streams used for encryption.
            MemoryStream memoryStream = new MemoryStream();
            // Text becomes UTF-16 bytes, two per character. With the default PKCS7 padding and
            // 16-byte blocks, 10 characters give 20 bytes, then a 32-byte ciphertext, then 44
            // Base64 characters.
            CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);

            // Convert the string into a byte[] and pass it to the CryptoStream which will convert it to Encrypted Byte[]         
            cryptoStream.Write(PlainText, 0, PlainText.Length);

            //Write it to CryptoStream
            cryptoStream.FlushFinalBlock();

            //Write it out to the underlying Stream
            byte[] FromEncryption = memoryStream.ToArray();
            // ToArray must follow FlushFinalBlock, otherwise the final padded block is missing
            // from the output.
            memoryStream.Close();
            cryptoStream.Close();
            
            //We are going to Base64 encode it before returning or it might contains unrecognized character
            return Convert.ToBase64String(FromEncryption);
        }

        /// <summary>
        /// Encrypt a string using the Rijndael algorithm. User passed their own Private key to encrypt the string.
        /// </summary>
        /// <param name="TextToBeEncrypted">The Text to be encrypted.</param>
        /// <param name="PrivateKey">Private Key - User defined</param>
        public static string Encrypt(string TextToBeEncrypted, string PrivateKey)
        {
            // Create a new Rijndael object to be used to encrypt the string.
            RijndaelManaged RijndaelCipher = new RijndaelManaged();

            //Convert the text to be encrypted into Unicode bytes.
            byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(TextToBeEncrypted);

            //Using our secondary key, convert it(PrivateKey) to Bytes.
            byte[] Salt = Encoding.ASCII.GetBytes(PrivateKey.Length.ToString());

            //Now get the key that will be used to encrypt the string, by passing the PrivateKey, and Salt into PasswordDeriveBytes
            PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(PrivateKey, Salt);

            // Create a encryptor to perform the stream transform.
            ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

            //Create the streams used for encryption.
            MemoryStream memoryStream = new MemoryStream();
            // Unlike Decrypt, there is no catch here: a null text or key throws out to the caller.
            // Round-tripping requires the same key string on both sides.
            CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);

            // Convert the string into a byte[] and pass it to the CryptoStream which will convert it to Encrypted Byte[]  
            cryptoStream.Write(PlainText, 0, PlainText.Length);

            //Write it to CryptoStream
            cryptoStream.FlushFinalBlock();

            //Write it out to the underlying Stream
            byte[] FromEncryption = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();
            
            //We are going to Base64 encode it before returning or it might contains unrecognized character
            return Convert.ToBase64String(FromEncryption);
        }

        /// <summary>
        /// Decrypts the text with the given key and returns it as a character array.
        /// </summary>
        /// <param name="TextToBeEncrypted">Encrypted Text string.</param>
        /// <param name="PrivateKey">Private key use by User.</param>
        public static char[] GetNACList(string TextToBeEncrypted, string PrivateKey)
        {
            // If decryption fails this returns the characters of the input text itself.
            return Decrypt(TextToBeEncrypted, PrivateKey).ToCharArray();
        }
    }
}
