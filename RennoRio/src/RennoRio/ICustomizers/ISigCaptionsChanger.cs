/*
 * Edits the per-language default captions, or replaces the dictionary outright, since it is passed
 * by ref.
 */
using System.Collections.Generic;
using MercatorApi;

namespace RennoRio.ICustomizers {
	public interface ISigCaptionsChanger {
	void ChangeCaptions(ref Dictionary<ApiLangues, string> defaultCaptions);
}
}
