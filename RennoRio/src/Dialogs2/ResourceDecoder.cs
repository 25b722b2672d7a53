using System;
using System.IO;
using System.Security;
using System.Reflection;
using System.Threading;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Dialogs2 {
	// key derivation and decryption routines
	internal class ResourceDecoder
	{
		static readonly object syncRoot = new object();
		private static readonly MemoryStream decryptBuffer;
		private static readonly MemoryStream inflateBuffer;
		static ResourceDecoder()
		{
			decryptBuffer = new MemoryStream(0);
			inflateBuffer = new MemoryStream(0);
			return;
		}
	
		// strong name signature 'public key token' is used as the symmetric key
		private static byte[] GetPublicKeyToken(Assembly assembly) {
			// Any parse failure returns null instead of throwing.
			try {
				string text = assembly.FullName;
				int num = text.IndexOf("PublicKeyToken=");
				if (num < 0)
					num = text.IndexOf("publickeytoken=");

				if (num < 0)
					return null;

				// Skips the 15 characters of "PublicKeyToken=". A token of "null" means the
				// assembly is unsigned, so no key is returned.
				num += 15;
				if (text[num] == 'n' || text[num] == 'N')
					return null;

				// 8 byte sig / 16 hex chars
				string key = text.Substring(num, 16);
				long ret = long.Parse(key, System.Globalization.NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(ret);
				// BitConverter is little-endian, so the bytes are reversed to follow the order of
				// the hex text.
				Array.Reverse(bytes);
				return bytes;

			} catch {
			}
			return null;
		}
		
		/// <summary>
		/// Serialises use of the shared static decrypt and inflate buffers, which every call
		/// rewinds and overwrites.
		/// </summary>
		internal static byte[] DecryptLocked(System.IO.Stream stream)
		{
			byte[] mem;
			Monitor.Enter(syncRoot);
			try
			{
				mem = DecryptAndDecompress(97L, stream);
			}
			finally { Monitor.Exit(syncRoot); }
			return mem;
		}

		/// <summary>
		/// The seed argument is ignored and 97 is passed on. If taking the monitor raises
		/// HostProtectionException, decoding runs without the lock.
		/// </summary>
		internal static byte[] DecryptResource(long seed, System.IO.Stream stream)
		{
			try
			{
				return DecryptLocked(stream);
			}
			catch (HostProtectionException)
			{
				return DecryptAndDecompress(97L, stream);
			}
		}

		/// <summary>
		/// Layout: three ignored bytes, then a flag byte stored inverted, then an optional 8-byte
		/// IV and 8-byte key. Flag bit 2 means DES-encrypted and bit 8 means deflated. With neither
		/// bit set, the remaining raw bytes are returned.
		/// </summary>
		internal static byte[] DecryptAndDecompress(long seed, Stream stream) {
			Stream source = stream;
			MemoryStream result = null;
			// skip the first three header bytes
			for (int i = 1; i < 4; i++)
				stream.ReadByte();
	
			// read the inverted flag byte
			ushort num2 = (ushort) stream.ReadByte();
			num2 = (ushort) ~num2;
			if ((num2 & 2) != 0) {
				// Setup the decryptor
				DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
	
				// setup DES using the next 16 bytes
				byte[] rgbIV = new byte[8];
				int k = stream.Read(rgbIV, 0, 8);
				cryptoProvider.IV = rgbIV;

				byte[] rgbKey = new byte[8];
				stream.Read(rgbKey, 0, 8);
				bool isZeroKey = true;
				foreach (byte cur in rgbKey) {
					if (cur != 0) {
						isZeroKey = false;
						break;
					}
				}
	
				if (isZeroKey) {
					rgbKey = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				
				cryptoProvider.Key = rgbKey;

				// point to beginning of stream
				decryptBuffer.Position = 0;
	
				ICryptoTransform transform = cryptoProvider.CreateDecryptor();
				int inputBlockSize = transform.InputBlockSize;

				byte[] buffer = new byte[transform.OutputBlockSize];
				byte[] inputBuffer = new byte[transform.InputBlockSize];
	
				// Full blocks are transformed only while more than one block remains. The last
				// block always goes through TransformFinalBlock so that padding is removed.
				int num8 = (int) stream.Position;
				int num11;
				while (num8 + inputBlockSize < stream.Length) {
					int num10 = stream.Read(inputBuffer, 0, inputBlockSize);
					num11 = transform.TransformBlock(inputBuffer, 0, inputBlockSize, buffer, 0);
					decryptBuffer.Write(buffer, 0, num11);
					num8 += inputBlockSize;
				}
				stream.Read(inputBuffer, 0, (int) (stream.Length - num8));
				byte [] final = transform.TransformFinalBlock(inputBuffer, 0, (int) (stream.Length - num8));
				decryptBuffer.Write(final, 0, final.Length);
				// Decompression then reads from the decrypted bytes rather than the raw stream.
				source = (Stream) decryptBuffer;
				source.Position = 0L;
				result = decryptBuffer;
			}
			int num14;
			if ((num2 & 8) != 0) {
				// point to beginning of stream
				inflateBuffer.Position = 0;
	
				DeflateStream input = new DeflateStream(source, CompressionMode.Decompress);
				int num12 = 0x3e8;
				byte[] buffer3 = new byte[num12];
	
				do {
					num14 = input.Read(buffer3, 0, num12);
					if (num14 > 0) {
						inflateBuffer.Write(buffer3, 0, num14);
					}
				} while (num14 >= num12);
				
				result = inflateBuffer;
			}
			if (result != null) {
				return result.ToArray();
			} else {
				byte[] buffer4 = new byte[stream.Length - stream.Position];
				num14 = stream.Read(buffer4, 0, buffer4.Length);
				return buffer4;
			}
		}
	}
}
