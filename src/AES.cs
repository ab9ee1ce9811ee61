using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;


/// <summary>
/// Class AES--a short version of the Advanced Encryption Standard.
/// </summary>
public class AES
{
	/// <summary>
	/// Encodes the specified string code.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="strCryptoText">Strings ccrypto text.</param>
	/// <param name="iv">Iv.</param>
	/// <param name="key">Key.</param>
	public static string Encode(string strCryptoText, string iv, string key) 
	{
		// Null or empty input returns an empty string without touching iv or key.
		if (string.IsNullOrEmpty(strCryptoText) || string.IsNullOrEmpty(strCryptoText))
		{
			return string.Empty;
		}
		
		string ret = null;

		try {
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(strCryptoText);
			
			using (RijndaelManaged rija = new RijndaelManaged()) {
				// AES CBC
				rija.Mode = CipherMode.CBC;

				// iv and key are Base64. RijndaelManaged defaults to 128-bit blocks with PKCS7
				// padding, so the IV must decode to 16 bytes and the key to 16, 24 or 32. Other
				// sizes throw and end in the catch.
				rija.IV = System.Convert.FromBase64String (iv);
				rija.Key = System.Convert.FromBase64String (key);

				ICryptoTransform encryptor = rija.CreateEncryptor(rija.Key, rija.IV);

				using (MemoryStream memStream = new MemoryStream())
				{
					using (CryptoStream cryptStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
					{
						cryptStream.Write(bytes, 0, bytes.Length);
						// FlushFinalBlock writes the padded last block, and the array is read
						// before the streams are disposed.
						cryptStream.FlushFinalBlock();
						
						byte[] encryptedBytes = memStream.ToArray();
						
						ret = Convert.ToBase64String(encryptedBytes);
					}
				}
			}
		} catch {
			// Any failure returns an empty string, the same as for empty input.
			ret = string.Empty;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Decodes the specified string code.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="strCryptoText">Strings ccrypto text.</param>
	/// <param name="iv">Iv.</param>
	/// <param name="key">Key.</param>
	public static string Decode(string strCryptoText, string iv, string key) 
	{
		if (string.IsNullOrEmpty(strCryptoText) || string.IsNullOrEmpty(strCryptoText))
		{
			return string.Empty;
		}
		
		string ret = null;

		try { 
			byte[] bytes = System.Convert.FromBase64String(strCryptoText);
			
			using (RijndaelManaged rija = new RijndaelManaged()) {
				// AES CBC
				rija.Mode = CipherMode.CBC;

				rija.IV = System.Convert.FromBase64String (iv);
				rija.Key = System.Convert.FromBase64String (key);

				ICryptoTransform decryptor = rija.CreateDecryptor(rija.Key, rija.IV);

				using (MemoryStream memStream = new MemoryStream(bytes))
				{
					using (CryptoStream cryptStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
					{
						// Padding makes the ciphertext at least as long as the plaintext, so its
						// length bounds the buffer. One Read may return only part of it, so read to the end.
						byte[] text = new byte[bytes.Length];
						int decryptLen = cryptStream.ReadAtLeast(text, text.Length, false);

						// Only the bytes Read reports are decoded as UTF-8.
						ret = System.Text.Encoding.UTF8.GetString(text, 0, decryptLen);
					}
				}
			}
		} catch {
			// A wrong key, wrong IV or bad padding also ends here with an empty string.
			ret = string.Empty;
		}
		
		return ret;
	}
}
