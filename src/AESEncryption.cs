using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Saved values are stored as Base64 text of the value's invariant string ("123", "True") encrypted
/// with AES-128 in CBC mode with PKCS7 padding under the game's fixed key and IV, so the same value
/// always gives the same text. Text that is empty or does not decrypt to a value reads back as 0 or
/// false, which is what a first run sees for keys never saved.
/// </summary>
public static class AESEncryption {

	static readonly byte[] key = Encoding.UTF8.GetBytes ("GameSaveData#Key");
	static readonly byte[] iv = Encoding.UTF8.GetBytes ("GamePrefs-IV-016");

	public static string EncryptInt(int value)
	{
		return Encrypt (value.ToString (CultureInfo.InvariantCulture));
	}

	public static int DecryptInt(string text)
	{
		int value;
		if (int.TryParse (Decrypt (text), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
			return value;
		}
		return 0;
	}

	public static string EncryptBool(bool value)
	{
		return Encrypt (value.ToString ());
	}

	public static bool DecryptBool(string text)
	{
		bool value;
		if (bool.TryParse (Decrypt (text), out value)) {
			return value;
		}
		return false;
	}

	static string Encrypt(string plainText)
	{
		using (Aes aes = Aes.Create ())
		using (ICryptoTransform encryptor = aes.CreateEncryptor (key, iv)) {
			byte[] plain = Encoding.UTF8.GetBytes (plainText);
			return Convert.ToBase64String (encryptor.TransformFinalBlock (plain, 0, plain.Length));
		}
	}

	/// <summary>
	/// Returns null for empty text, text that is not Base64 and text that fails to decrypt.
	/// </summary>
	static string Decrypt(string cipherText)
	{
		if (string.IsNullOrEmpty (cipherText)) {
			return null;
		}
		try {
			byte[] cipher = Convert.FromBase64String (cipherText);
			using (Aes aes = Aes.Create ())
			using (ICryptoTransform decryptor = aes.CreateDecryptor (key, iv)) {
				return Encoding.UTF8.GetString (decryptor.TransformFinalBlock (cipher, 0, cipher.Length));
			}
		} catch (FormatException) {
			return null;
		} catch (CryptographicException) {
			return null;
		}
	}
}
