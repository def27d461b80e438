using System;
using System.Text;

/// <summary>
/// The encoding of every saved text: the Base64 of its UTF-8 bytes.
/// </summary>
public class fileIO
{
	public static string Encrypt(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	/// <summary>
	/// A value that is not Encrypt's output gives an empty text, which the loaders read as missing.
	/// </summary>
	public static string Decrypt(string text)
	{
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}
		catch (FormatException)
		{
			return string.Empty;
		}
	}
}
