/*
 * Maps a string ID to a Guid by MD5-hashing its default-encoded bytes; the 16-byte hash fills the
 * Guid exactly.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Turnbased
{
	public static class MatchExtensions
	{
		public static Guid ToGuid(this string id)
		{
			using MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
			byte[] inputBytes = Encoding.Default.GetBytes(id);
			byte[] hashBytes = provider.ComputeHash(inputBytes);
        
			return new Guid(hashBytes);
		}
	}
}
