// The module reaches the hidden text table and Dialogs2's types under several names; each is Dialogs2's.
global using StringPool = Dialogs2.StringPool;
global using StringTable = Dialogs2;
global using LocalStrings = Dialogs2;
global using Resources2 = Dialogs2.Resources2;

namespace Dialogs2 {
	/// <summary>
	/// The text table under the name LocalStrings.ResourceStrings that the Sig classes use.
	/// </summary>
	internal class ResourceStrings : StringPool {
	}
}
