using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Value hiding. Numbers are kept as opaque strings (the float's bits mixed with a fixed constant,
/// written in hex), the same on every client since they travel in spawn data. Logins are kept in
/// Base64, and the experience is AES-encrypted with a key derived from stal.
/// </summary>
public static class Cure
{
	// Filled at start from the game server; texts are requested only once it is set.
	public static string stal = "";

	// The server writes decimals with "a"; this is what float.Parse expects in the current culture.
	public static string Separator
	{
		get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
	}

	private const uint Melange = 0x5A3C96E1;

	public static string obfuscate(float v)
	{
		return ((uint)BitConverter.SingleToInt32Bits(v) ^ Melange).ToString("x8");
	}

	public static float deObfuscate(string s)
	{
		if (string.IsNullOrEmpty(s)) return 0;
		return BitConverter.Int32BitsToSingle((int)(uint.Parse(s, NumberStyles.HexNumber) ^ Melange));
	}

	private static byte[] Cle()
	{
		return SHA256.HashData(Encoding.UTF8.GetBytes(stal ?? ""));
	}

	// Output: Base64 of a random IV followed by the AES-256-CBC cipher text.
	public static string encryptAES(string s)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Cle();
			byte[] iv = RandomNumberGenerator.GetBytes(16);
			byte[] c = aes.EncryptCbc(Encoding.UTF8.GetBytes(s), iv);
			byte[] r = new byte[16 + c.Length];
			iv.CopyTo(r, 0);
			c.CopyTo(r, 16);
			return Convert.ToBase64String(r);
		}
	}

	public static string decryptAES(string s)
	{
		if (string.IsNullOrEmpty(s)) return s;
		byte[] r = Convert.FromBase64String(s);
		using (Aes aes = Aes.Create())
		{
			aes.Key = Cle();
			return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(r, 16, r.Length - 16), new ReadOnlySpan<byte>(r, 0, 16)));
		}
	}

	public static string toBase64(string s)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
	}

	public static string fromBase64(string s)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(s));
	}
}
