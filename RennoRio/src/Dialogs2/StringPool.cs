using System;

// The desktop start reads the same table to build the token with which it opens a data folder.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MercatorBlazorComponents")]

namespace Dialogs2
{
	/// <summary>
	/// Reads the module's text table once, from an embedded resource, when the type is first used.
	/// </summary>
	internal class StringPool
	{
		internal static readonly byte[] decodedData;

		static StringPool()
		{
			if (decodedData == null)
			{
				string str = "TWVyY2F0b3JVaSQ=";
				byte[] bytes = Convert.FromBase64String(str);
				str = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(str);
				decodedData = ResourceDecoder.DecryptResource(97L, manifestResourceStream);
			}
		}

		/// <summary>
		/// Index points at a length prefix. High bit clear means a one-byte length. Bits 10 mean a
		/// two-byte length with the top bit masked off. Bits 11 mean a four-byte length with the
		/// top two bits masked off. The length counts bytes of UTF-16 text.
		/// </summary>
		internal static string GetString(int index)
		{
			int num = 0;
			if ((decodedData[index] & 128) == 0)
			{
				num = decodedData[index];
				index++;
			}
			else if ((decodedData[index] & 64) == 0)
			{
				// For example, bytes 0x81 0x2C give a length of 0x012C, which is 300 bytes or 150
				// characters.
				num = (decodedData[index] & -129) << 8;
				num |= decodedData[index + 1];
				index += 2;
			}
			else
			{
				num = (decodedData[index] & -193) << 24;
				num |= decodedData[index + 1] << 16;
				num |= decodedData[index + 2] << 8;
				num |= decodedData[index + 3];
				index += 4;
			}
			// A zero length returns the empty string without decoding anything.
			if (num < 1)
			{
				return string.Empty;
			}
			string text = System.Text.Encoding.Unicode.GetString(decodedData, index, num);
			return string.Intern(text);
		}
	}
}
