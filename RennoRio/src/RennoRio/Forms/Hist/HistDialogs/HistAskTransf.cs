using System;
using System.Windows.Forms;
using Dialogs2;
using RennoRio.ICustomizers;

namespace RennoRio.Forms.Hist.HistDialogs
{
    /// <summary>
    /// Asks for the period of the transfer history. On OK, queryText holds the source and filter
    /// part of the history query (everything after FROM), from the holder's text with the two
    /// dates put in.
    /// </summary>
    internal class HistAskTransf : SimpleInputDialog
    {
        private readonly object customizer;
        internal readonly RennoRio._BaseClasses.MercatorDateTimeInput dateTimeInput1;
        internal readonly RennoRio._BaseClasses.MercatorDateTimeInput dateTimeInput2;
        internal string queryText = "";

        public HistAskTransf(object customizer)
        {
            this.customizer = customizer;
            Message.Text = _Divers.Iif_langue(Globals.Langue, "Historique des transferts", "Transfers history", "Transferhistorie");
            dateTimeInput1 = AddInput(new RennoRio._BaseClasses.MercatorDateTimeInput());
            dateTimeInput2 = AddInput(new RennoRio._BaseClasses.MercatorDateTimeInput());
            _Divers.InitDateInputs(dateTimeInput1, dateTimeInput2);
            dateTimeInput1.Tag = new ControlStateSerializer(dateTimeInput1);
            dateTimeInput2.Tag = new ControlStateSerializer(dateTimeInput2);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (customizer is IDialogLoadCustomizer)
                ((IDialogLoadCustomizer)customizer).DialogLoadCustomize(this);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                if (dateTimeInput2.Value < dateTimeInput1.Value)
                {
                    e.Cancel = true;
                    dateTimeInput2.Focus();
                    return;
                }
                queryText = string.Format(HolderTexts.Get(typeof(HistAskTransf), "Query") ?? "",
                    dateTimeInput1.Value.ToString("yyyy-MM-dd"), dateTimeInput2.Value.ToString("yyyy-MM-dd"));
            }
            base.OnFormClosing(e);
        }
    }
}
