/*
 * String dictionary whose indexer returns the key followed by " = ???" for a missing key instead
 * of throwing; setting adds or overwrites an entry.
 */
using System.Collections.Generic;

namespace Dialogs2 {
	internal class StringTable : System.Collections.Generic.Dictionary<string, string> {

		#region Variables Locales

		#endregion

		#region Constructeur

		public StringTable() : base() {
		}

		#endregion

		#region Propriétés

		internal new string this[string key] {
			get {

				if (ContainsKey(key))
					return base[key];
				else
					return key + " = " + "???";
			}
			set {
				base[key] = value;
			}
		}
		#endregion

	}
}
