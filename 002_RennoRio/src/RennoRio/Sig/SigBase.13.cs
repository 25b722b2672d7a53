using System.Windows.Forms;

using RennoRio.Forms.Sig;

namespace RennoRio.Sig {
	public abstract partial class SigBase {
		///<summary>
		///occurs when the importer has already selected a patient resource and prior to executing the import task
		///</summary>
		public event SigClasses.ImportingEventHandler Importing {
			// Custom accessors route subscriptions to importingHandler, which raises this event.
			add {
				importingHandler += value;
			}
			remove {
				importingHandler -= value;
			}
		}

		/// <summary>
		/// Dialog-started imports always pass false for the second argument; callers needing the
		/// other mode must call the two-argument overload.
		/// </summary>
		internal void Import(SigForm oSigForm) {
			Import(oSigForm, false);
		}
	}
}
