/*
 * Maps keys to file patterns; reading a key that is not stored through this indexer returns the
 * key followed by ".*" instead of throwing.
 */
using System.Collections.Generic;
using MercatorApi;
using MercatorTunnel;
using MercatorController;

namespace RennoRio.Internals;

internal class FilePatternDictionary : Dictionary<string, string>
{
	internal new string this[string key]
	{
		get
		{
			if (ContainsKey(key))
			{
				return base[key];
			}
			return key + ".*";
		}
		set
		{
			base[key] = value;
		}
	}
}
