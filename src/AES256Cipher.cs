using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Key and IV strings are read once, when the class is first used. Both methods encode them the
/// same way, which keeps encrypt and decrypt symmetric.
/// </summary>
public static class AES256Cipher
{
	private static string _key = NConstantsCS.Restriction.PacketEncryptKey;
	
	private static string _iv  = NConstantsCS.Restriction.PacketEncryptIV;
	
	public static string AES_encrypt(string Input)
	{
		byte[] encrypted = null;
		
		using (RijndaelManaged rijndaelCipher = new RijndaelManaged())
		{
			//Key가 128bit, 192bit, 256bit여부를 이 코드에서 결정합니다.
			rijndaelCipher.KeySize = 256;
			// 암호화 블록크기와 블록 운용 모드를 결정합니다. CBC, CFB, CTS, ECB, OFB 다 사용가능.
			rijndaelCipher.BlockSize = 128;
			rijndaelCipher.Mode = CipherMode.CBC;
			// 패딩방식 설정. 
			rijndaelCipher.Padding = PaddingMode.PKCS7;
			
			// The UTF-8 byte count of the key sets the real key size, so the key string must
			// encode to 32 bytes for AES-256. With 16 or 24 bytes KeySize changes to match. The IV
			// must encode to exactly 16 bytes.
			rijndaelCipher.Key = Encoding.UTF8.GetBytes(_key);
			rijndaelCipher.IV = Encoding.UTF8.GetBytes(_iv);
			
			ICryptoTransform transform = rijndaelCipher.CreateEncryptor(rijndaelCipher.Key, rijndaelCipher.IV);
			
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
				{
					byte[] Input_ByteArray = System.Text.Encoding.UTF8.GetBytes(Input);
					cryptoStream.Write(Input_ByteArray, 0, Input_ByteArray.Length);
					
					// FlushFinalBlock adds the PKCS7 padding. For example, 20 input bytes become
					// 32 cipher bytes and 44 Base64 chars, and a 16-byte input gains a whole extra
					// block.
					cryptoStream.FlushFinalBlock();
				}
				encrypted = memoryStream.ToArray();
			}
		}
		// 암호화된 데이터를 String으로 바꾸기 위해 Base64로 Encode
		string Output = Convert.ToBase64String(encrypted);
		// 리턴
		return Output;
	}
	
	public static string AES_decrypt(string Input)
	{
		// Base64로 인코딩되서 요청되므로 일단 Decode
		byte[] encrypted = System.Convert.FromBase64String(Input);
		// The buffer has the cipher length, which is always at least the plain length. The bytes
		// past the plain text stay zero, e.g. 12 of 32 for a 20-byte text.
		byte[] decrypted = new byte[encrypted.Length];
			
		// 위의 AES_encrypt의 역순
		using (RijndaelManaged rijndaelCipher = new RijndaelManaged())
		{
			rijndaelCipher.KeySize = 256;
			rijndaelCipher.BlockSize = 128;
			rijndaelCipher.Mode = CipherMode.CBC;
			rijndaelCipher.Padding = PaddingMode.PKCS7;
			rijndaelCipher.Key = Encoding.UTF8.GetBytes(_key);
			rijndaelCipher.IV = Encoding.UTF8.GetBytes(_iv);
			
			ICryptoTransform transform = rijndaelCipher.CreateDecryptor();
			
			using (MemoryStream memoryStream = new MemoryStream(encrypted))
			{
				using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
				{
					// A single Read may return only part of the plain text; read to the end.
					cryptoStream.ReadAtLeast(decrypted, decrypted.Length, false);
				}
			}
		}
		// 이상하게 원본에서 00 만큼 늘어나서 나온다. 제거필요.
		string Output = Encoding.UTF8.GetString(decrypted);
		// Every NUL is dropped, so a NUL inside the decrypted text is removed as well.
		Output = Output.Replace("\0", string.Empty);
		return Output;
	}
}
