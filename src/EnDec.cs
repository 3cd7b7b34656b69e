using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the saved values: AES with a key derived from the salt by PBKDF2, a random IV in front
/// of the cipher text, Base64 text out.
/// </summary>
public class EnDec
{
	static readonly byte[] kdfSalt=Encoding.UTF8.GetBytes("EnDec.kdf.v1");
	const int iterations=10000;

	/// <summary>
	/// The key of the last salt, kept because the preferences are read often.
	/// </summary>
	string keySalt;
	byte[] key;

	byte[] GetKey(string salt)
	{
		if(key==null || keySalt!=salt)
		{
			key=Rfc2898DeriveBytes.Pbkdf2(salt,kdfSalt,iterations,HashAlgorithmName.SHA256,32);
			keySalt=salt;
		}
		return key;
	}

	public string Encrypt(string plain, string salt)
	{
		using(Aes aes=Aes.Create())
		{
			aes.Key=GetKey(salt);
			aes.GenerateIV();
			byte[] cipher=aes.EncryptCbc(Encoding.UTF8.GetBytes(plain),aes.IV);
			byte[] data=new byte[aes.IV.Length+cipher.Length];
			Buffer.BlockCopy(aes.IV,0,data,0,aes.IV.Length);
			Buffer.BlockCopy(cipher,0,data,aes.IV.Length,cipher.Length);
			return Convert.ToBase64String(data);
		}
	}

	public string Decrypt(string cipher, string salt)
	{
		byte[] data=Convert.FromBase64String(cipher);
		using(Aes aes=Aes.Create())
		{
			aes.Key=GetKey(salt);
			byte[] iv=new byte[aes.BlockSize/8];
			Buffer.BlockCopy(data,0,iv,0,iv.Length);
			byte[] plain=aes.DecryptCbc(new ReadOnlySpan<byte>(data,iv.Length,data.Length-iv.Length),iv);
			return Encoding.UTF8.GetString(plain);
		}
	}
}
