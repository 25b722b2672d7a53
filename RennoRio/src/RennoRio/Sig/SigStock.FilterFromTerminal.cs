/*
 * Filters the stock list by items read from a barcode terminal. The terminal fills an import
 * form's ImportTable. Rows with an empty IT_CODE are unrecognised: their IB_TEXT values are shown
 * and the user chooses whether to go on. The non-empty codes are then joined into a bracketed list
 * that is passed to FilterExpression.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;

using MercatorApi;
using MercatorHtml;
using MercatorWM;
using MercatorTunnel;

namespace RennoRio.Sig
{
	public partial class SigStock : SigBase
	{
		public void FilterFromTerminal(RennoRio.Forms.Sig.SigForm sigForm, RennoRio.BarcodeTerm.BarcodeTerm barcodeTerm)
		{
            // The using block disposes the import form on every path, including the early return.
            using (RennoRio.Sig.SigClasses.ImportFromTerminalForm ImportFromTerminalForm = new RennoRio.Sig.SigClasses.ImportFromTerminalForm())
            {
                barcodeTerm.ProcessImportItems(ImportFromTerminalForm);

                DataRow[] draList = ImportFromTerminalForm.ImportTable.Select("IT_CODE = ''");
                if (draList.Length > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    // One of three texts is chosen by Globals.Langue. Two unrecognised rows "A"
                    // and "B" give "...: \rA, B\r".
                    sb.Append(_Divers.Iif_langue(Globals.Langue, "Articles non reconnus : ", "Non-recognized item(s) : ", "Артикул не распознан : "));
                    bool first = true;
                    foreach (DataRow dr in draList)
                    {
                        if (first)
                        {
                            sb.Append("\r" + dr["IB_TEXT"].ToString());
                            first = false;
                        }
                        else
                        {
                            sb.Append(", " + dr["IB_TEXT"].ToString());
                        }
                    }

                    Dialogs.Stop(sb.ToString() + "\r");
                    // Answering no leaves the current filter unchanged.
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                                "\rContinuer quand même ?", "\rContinue anyway ?", "Продолжить несмотря ?")))
                        return;
                }

                //filtrage des articles sur le code de l'article
                if (ImportFromTerminalForm.ImportTable.Rows.Count > 0)
                {
                    StringBuilder sbExpression = new StringBuilder("(");

                    foreach (DataRow dr in ImportFromTerminalForm.ImportTable.Select("IT_CODE <> ''"))
                    {
                        if (sbExpression.Length > 1)
                            sbExpression.Append(", ");
                        // Each code goes through Api.UnquoteSql before being added to the list.
                        sbExpression.AppendFormat("{0}", string.Format(Api.UnquoteSql(dr["IT_CODE"].ToString()), new Object[] {}));
                    }
                    sbExpression.Append(")");
                    this.FilterExpression(sigForm, sbExpression.ToString());
                }
            }
        }
	}
}
