using System.Collections.Generic;
using System.IO;
using MercatorApi;

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
        /// <summary>Opens each attached document of the record that still exists on disk.</summary>
        internal void Previsual(RennoRio.Forms.Sig.SigForm sigForm, List<string> files)
        {
            foreach (string file in files)
            {
                if (File.Exists(file))
                    Api.FileStart(file);
            }
        }

        /// <summary>Whether a record form of this module may open; no rule refuses one.</summary>
        internal bool CanOpenForm(RennoRio.Forms.Sig.SigForm sigForm)
        {
            return true;
        }
    }
}
