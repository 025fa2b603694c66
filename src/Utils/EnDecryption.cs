/*
 * Hashes and encrypts strings with two separate cipher pairs. getMD5 renders an MD5 digest as
 * lowercase hex, and verifyMD5 compares a hash against it ignoring case. EnCryptor and DeCryptor
 * use m_I's bytes directly as an AES key in ECB mode with PKCS7 padding, reading and writing UTF-8
 * text as Base64. The AES_128 pair derives its key and IV from a passphrase with
 * Rfc2898DeriveBytes and encodes text as UTF-16. Output from one pair does not decrypt with the
 * other.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Encryption-Decryption Class
	/// </summary>
	class EnDecryption
	{
		/// <summary>
		/// These UTF-8 bytes become the Rijndael key directly, so their length must be 16, 24 or
		/// 32, or setting Key throws.
		/// </summary>
		private static string m_I = "YOUR_32_BYTE_ENCRYPTION_KEY_HERE"; // key
		// AES Key　(m_I.substring(0,16) )
		private static string m_AES_I = "YOUR_32_BYTE_ENC";

		/* md5 string */
		public static string getMD5(string input)
		{
			MD5 md5Hash = MD5.Create();
			// 입력된 문자열을 해쉬 코드로 변환
			byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
			
			// 해쉬 코드를 16진 문자열로 변환하기 위한 StringBuilder
			StringBuilder sBuilder = new StringBuilder();
			
			// 모든 바이트를 반복해서 16진 문자열에 추가
			for (int i = 0; i < data.Length; i++)
			{
				// "x2" writes two lowercase hex digits per byte, so the 16-byte digest becomes a
				// 32-character string.
				sBuilder.Append(data[i].ToString("x2"));
			}
			// 16진 문자열을 반환
			return sBuilder.ToString();
		}

		public static bool verifyMD5(string input, string hash)
		{
			// 입력값의 hash_code
			string hashOfInput = getMD5(input);
			
			// 두개의 해쉬를 비교하기 위해 기본 문자열 비교기 생성
			StringComparer comparer = StringComparer.OrdinalIgnoreCase;
			
			// The ordinal ignore-case comparison lets an uppercase hex hash still match getMD5's
			// lowercase output.
			if (0 == comparer.Compare(hashOfInput, hash))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/* encryption */
		public static string EnCryptor(string toEnCrypt)
		{ 
			byte[] keyArray = UTF8Encoding.UTF8.GetBytes(m_I); 
			byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEnCrypt); 
			// RijndaelManaged defaults to a 128-bit block. ECB takes no IV, so the same input
			// always encrypts to the same Base64 text.
			RijndaelManaged rDel = new RijndaelManaged(); 
			rDel.Key = keyArray;
			rDel.Mode = CipherMode.ECB; 
			rDel.Padding = PaddingMode.PKCS7;
			ICryptoTransform cTransform = rDel.CreateEncryptor();
			byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length  );
			return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
		}

		/* decryption */
		public static string DeCryptor(string toDeCrypt)
		{
			byte[] keyArray = UTF8Encoding.UTF8.GetBytes(m_I);
			// Input that is not valid Base64 throws a FormatException here. Bad padding, for
			// example from a wrong key, throws in TransformFinalBlock.
			byte[] toDecryptArray = Convert.FromBase64String(toDeCrypt);

			RijndaelManaged rDel = new RijndaelManaged();
			rDel.Key = keyArray;
			rDel.Mode = CipherMode.ECB; 
			rDel.Padding = PaddingMode.PKCS7;

			ICryptoTransform cTransform = rDel.CreateDecryptor();
			byte[] resultArray = cTransform.TransformFinalBlock( toDecryptArray, 0, toDecryptArray.Length );
			
			return UTF8Encoding.UTF8.GetString(resultArray, 0, resultArray.Length);
		}

		public static string AES_128EnCryptor(string toEnCrypt, string key)
		{
			RijndaelManaged RMCrypto = new RijndaelManaged();
			// Encoding.Unicode is UTF-16, and AES_128DeCryptor decodes with the same encoding.
			byte[] plainText = System.Text.Encoding.Unicode.GetBytes(toEnCrypt);
			byte[] salt      = System.Text.Encoding.ASCII.GetBytes(key.Length.ToString());
			
			Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes(key, salt);
			// The two GetBytes calls continue one derived stream: the first 32 bytes form a
			// 256-bit key and the next 16 form the IV. The decryptor repeats this order to get the
			// same pair.
			ICryptoTransform encryptor = RMCrypto.CreateEncryptor(secretKey.GetBytes(32), secretKey.GetBytes(16));
			
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
			
			cryptoStream.Write(plainText, 0, plainText.Length);
			// FlushFinalBlock writes the padded last block. It must run before ToArray, or the
			// tail of the ciphertext would be missing.
			cryptoStream.FlushFinalBlock();
			byte[] cipherBytes = memoryStream.ToArray();
			memoryStream.Close();
			cryptoStream.Close();
			return Convert.ToBase64String(cipherBytes);
		}
		
		public static string AES_128EnCryptor(string toEnCrypt)
		{
			// Uses the class passphrase m_AES_I.
			return AES_128EnCryptor (toEnCrypt, m_AES_I);
		}
		
		
		public static string AES_128DeCryptor(string toDeCrypt, string key)
		{
			RijndaelManaged RMCrypto = new RijndaelManaged();
			
			byte[] cipherText = Convert.FromBase64String(toDeCrypt);
			byte[] salt      = System.Text.Encoding.ASCII.GetBytes(key.Length.ToString());
			
			Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes(key, salt);
			ICryptoTransform decryptor = RMCrypto.CreateDecryptor(secretKey.GetBytes(32), secretKey.GetBytes(16));
			MemoryStream memoryStream = new MemoryStream(cipherText);
			CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
			
			// Padded ciphertext is never shorter than its plaintext, so cipherText.Length is large
			// enough for the whole result.
			byte[] plainText = new byte[cipherText.Length];
			// a read may give less than the whole message: read until the stream ends
			int decryptedCount = 0, read;
			while ((read = cryptoStream.Read(plainText, decryptedCount, plainText.Length - decryptedCount)) > 0)
				decryptedCount += read;
			
			memoryStream.Close();
			cryptoStream.Close();
			
			// Only the decryptedCount bytes actually read are decoded; the rest of the buffer is
			// unused slack.
			return System.Text.Encoding.Unicode.GetString(plainText, 0, decryptedCount);
		}
		
		public static string AES_128DeCryptor(string toDeCrypt)
		{
			// Uses the same class passphrase as the one-argument encryptor.
			return AES_128DeCryptor (toDeCrypt, m_AES_I);
		}

	}
}
