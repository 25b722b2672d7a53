/*
 * Handles the dialog's buttons. OK turns the checked report nodes into a key string, loads their
 * docs_attachments rows and any signature forms they need, then checks that the selection can be
 * merged before closing with OK. Save writes the checked codes after a header and the module key,
 * either to a chosen file or as a download; Open reads such a file back and re-checks matching
 * nodes. Every handler walks _atnNodes, the flat node list built by the constructor, where module
 * and category nodes have no DataKey and report nodes carry a ColumnDescriptor2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DevComponents.AdvTree;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using RennoRio.Sig;
using RennoRio.Forms.Sig;

namespace Dialogs2
{
    partial class SigSelectForm
    {
        /// <summary>
        /// Concatenated Code of every checked report, set by the OK handler; left empty when
        /// nothing was checked or loading failed.
        /// </summary>
        internal string SelectedKeys = "";
        /// <summary>
        /// Holds the inverse of the first checked report's Visible flag; every later checked report
        /// must have the same Visible flag as the first for the merge check to pass.
        /// </summary>
        internal bool FirstOrientation = true;
        

		#region _ok
		/// <summary>
		/// With nothing checked, the highlighted node is checked if it shows a checkbox, so OK on a
		/// single highlighted report selects it. Module and category nodes have no checkbox, so the
		/// count stays zero and the dialog stays open.
		/// </summary>
		void _ok_Click(object sender, EventArgs e)
		{
            if (_Checked() == 0)
            {
                if (_AdvTree.SelectedNode != null)
                {
                    if (_AdvTree.SelectedNode.CheckBoxVisible)
                        _AdvTree.SelectedNode.Checked = true;
                }
            }
            SelectedKeys = SelectedItem();
			// An empty result means no report was checked or a load step failed; the dialog stays
			// open with no message.
			if(SelectedKeys =="" )
				return;

            if (!TreeReportTypeCheck())
                return;

            DialogResult = DialogResult.OK;

			Close();

		}
		#endregion _ok

		#region selectedItem
		/// <summary>
		/// Two passes over the checked report nodes. The first concatenates their codes and counts
		/// them. The second builds one SELECT per code into a single batch, expecting one result
		/// table per statement in the same order. SelectedRows and SigForms are filled as side
		/// effects, and "" is returned if the table count differs, a code has no row, or a needed
		/// signature form is not chosen. Example: two checked reports give two statements, two
		/// tables and a SelectedRows of length 2.
		/// </summary>
		string SelectedItem()
		{     
			string ret="";
            int nb = 0;
            foreach (Node node in _atnNodes)
			{
				if(node.Checked)
				{
                    if (node.DataKey != null)  // ce ne sont pas les categs
					{
                        ret += ((ColumnDescriptor2)node.DataKey).Code;
                        nb++;
					}
				}
			}
            if (nb == 0) return "";

            // Sized from the first pass; the second pass visits the same nodes in the same order,
            // so index i matches table i.
            SelectedRows = new DataRow[nb];

			string str = "";
            foreach (Node node in _atnNodes)
			{
				if(node.Checked)
				{
                    if (node.DataKey != null)  // c'est un box etat selected
					{
                        // Statements are separated by semicolons so the batch yields one table per
                        // report; each code goes through Api.UnquoteSql before being placed inside
                        // quotes.
                        str += string.Format("Select * from docs_attachments where atn_name = '{0}'; ", Api.UnquoteSql(((ColumnDescriptor2)node.DataKey).Code));
					}
				}
			}

			DataSet ds = Api.Zselect(Globals.RepData, str);

            if (ds == null || ds.Tables.Count != nb)
                return "";

            Api.TrimEndDataSet(ds);

            // A new dictionary on each OK press, so forms from an earlier failed attempt are not
            // kept.
            SigForms = new Dictionary<_SigEnum, SigForm>();

			for (int i = 0; i < nb; i++)
			{
                if (ds.Tables[i].Rows.Count == 0)
                    return "";

				SelectedRows[i] = ds.Tables[i].Rows[0];

                // atn_pck must hold the name of a _SigEnum member; otherwise Enum.Parse throws.
                _SigEnum m = (_SigEnum)Enum.Parse(typeof(_SigEnum), ds.Tables[i].Rows[0]["atn_pck"].ToString());
                SigBase sig = _SigsStatic.SigByModule(m);

                // A form is asked for only when the row's atn_disp is true, SigFormNeeded agrees
                // for its file, and the module has no form yet, so reports of one module share one
                // form. A null from SelectSigForm aborts the whole selection.
                if (Convert.ToBoolean(ds.Tables[i].Rows[0]["atn_disp"]))
                    if (RennoRio.Forms.Reporting.ReportingForm.SigFormNeeded(sig, ds.Tables[i].Rows[0]["filename"].ToString()))
                        if (!SigForms.ContainsKey(m))
                        {
                            SigForm f = sig.SelectSigForm();
                            if (f == null)
                                return "";
                            SigForms.Add(m, f);
                        }

            }
                

            return ret;
		}
		#endregion selectedItem

        /// <summary>
        /// Runs three checks in order and stops with a message at the first failure. With more than
        /// one checked node, no report whose Caption starts with "1" or, ignoring case, "excel" is
        /// allowed. Then all checked reports must share the same Visible flag, and all must agree
        /// on whether Width equals 1, which also sets IsFixed for the caller.
        /// </summary>
        private bool TreeReportTypeCheck()
        {
            int nb = _Checked();
            if (nb > 1)
            {
                // tous les docs sont de type compatible pour merge                 
                foreach (Node node in _atnNodes)
                {
                    if (node.Checked)
                    {
                        if (node.DataKey != null)  // c'est un box etat selected
                        {
                            string sel = ((ColumnDescriptor2)node.DataKey).Caption;
                            if (sel.StartsWith("1") || sel.ToLower().StartsWith("excel"))
                            {
                                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Conditions pour la fusion de documents :\r\n1 - Plusieurs documents du même type\r\n2 - Type [Texte fusion] seulement.", "Conditions for merge documents :\r\n1 - Multiple documents need to be the same type\r\n2 -  Type [Text merge] only.", "Conditions for fusion of documents :\r\n1 - Several documents of the same type\r\n2 - Type [Text fusion] only."), node.Text));                                
                                return false; 
                            }
                        }
                    }
                }
            }

            // tous les doc proviennent d'utilisateurs du meme type ?
            bool first = true;
            foreach (Node node in _atnNodes)
            {
                if (node.Checked)
                {
                    if (node.DataKey != null)  // c'est un box etat selected
                    {
                        if (first)
                        {
                            first = false;
                            // Stored inverted, so the equality test below catches a mismatch.
                            // Example: the first report has Visible true, giving FirstOrientation
                            // false; a later report with Visible false equals it and fails.
                            FirstOrientation = !((ColumnDescriptor2)node.DataKey).Visible;
                        }
                        else
                        {
                            if (FirstOrientation == ((ColumnDescriptor2)node.DataKey).Visible)
                            {
                                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Conditions pour la fusion de documents :\r\n1 - Plusieurs documents du même type\r\n2 - Type [Texte fusion] seulement.", "Conditions for merge documents :\r\n1 - Multiple documents need to be the same type\r\n2 -  Type [Text merge] only.", "Conditions for fusion of documents :\r\n1 - Several documents of the same type\r\n2 - Type [Text fusion] only."));                                
                                return false; 
                            }
                        }
                    }
                }
            }

            first = true;
            foreach (Node node in _atnNodes)
            {
                if (node.Checked)
                {
                    if (node.DataKey != null)  // c'est un box etat selected
                    {
                        if (first)
                        {
                            first = false;
                            // True when the first report's Width is 1; widths 1 and 3 in one
                            // selection fail the check.
                            IsFixed = ((ColumnDescriptor2)node.DataKey).Width == 1;
                        }
                        else
                        {
                            if (IsFixed != (((ColumnDescriptor2)node.DataKey).Width == 1))
                            {
                                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Sélection de rapports de types incompatibles", "Incompatible type of reports", "Sélection de états de types incompatibles"));
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Counts every checked node in the flat list, not only report nodes.
        /// </summary>
        int _Checked()
        {
            int nb = 0;
            foreach (Node node in _atnNodes)
            {
                if (node.Checked)
                {
                    nb++;
                }
            }
            return nb;
        }



        /// <summary>
        /// Saves the selection as one string: the header padded to at least 10 characters, the
        /// 10-character ModuleKey, then each checked report's Code. While the string is built, a
        /// separator follows every field, so each code is bounded on both sides and the IndexOf
        /// test skips duplicates; all separators are removed before writing. Without VirtualUI a
        /// save dialog picks the path; with it, the text goes to a temporary file that is sent to
        /// the client.
        /// </summary>
        void _save_Click(object sender, EventArgs e)
		{
            // si rien du tout (même pas le nom de la sélection ont zap 
			if(_Checked()==0)
                return;

			string str = "{3bb9d264-3969-4f64-a8e1-551c0e12d0bb}".PadRight(10) + ModuleKey + "{d48d2e42-ba9b-48b2-83f1-933442667184}";
            
			foreach (Node node in _atnNodes)
			{
				if(node.Checked)
				{
                    if (node.DataKey != null)  // c'est un box etat selected
					{
						// Requiring the separator on both sides keeps a code that is part of a
						// longer code from being taken for a duplicate.
						if(str.IndexOf("{d48d2e42-ba9b-48b2-83f1-933442667184}" + ((ColumnDescriptor2)node.DataKey).Code + "{d48d2e42-ba9b-48b2-83f1-933442667184}")==-1)
						{
							str = str+((ColumnDescriptor2)node.DataKey).Code+"{d48d2e42-ba9b-48b2-83f1-933442667184}";
						}
					}
				}
			}

			if(Globals.VirtualUI == null)
			{
				using(SaveFileDialog dlg = new SaveFileDialog())
				{
					dlg.Filter = "{5c9c3dab-dd14-46e4-a841-4bb35565c36e}";
					dlg.DefaultExt = "{ac6e66d5-5acd-4281-91be-985a3a608436}";
					dlg.InitialDirectory = Globals.RepData;
					if (dlg.ShowDialog(this) == DialogResult.Cancel || dlg.FileName=="")
						return;

					Api.StrToFile(str.Replace("{d48d2e42-ba9b-48b2-83f1-933442667184}", ""), dlg.FileName);

				}
			}
			else
			{
                string file = Api.TmpFilename("{ac6e66d5-5acd-4281-91be-985a3a608436}");
                Api.StrToFile(str.Replace("{d48d2e42-ba9b-48b2-83f1-933442667184}", ""), file);
                Globals.VirtualUI.DownloadFile(file, Api.JustFName(file), "{1852961f-af36-4654-b70b-1f9eeabf3fe6}");
            }

		}

		/// <summary>
		/// Loads a saved selection. The file must be at least 30 characters long, a multiple of 10
		/// in length, and its first 10 characters must equal the padded header. The first 20
		/// characters, header and module key, are skipped without comparing the module. The rest is
		/// read in 10-character slices, and each slice checks the report nodes whose Code equals
		/// it.
		/// </summary>
		void _open_Click(object sender, EventArgs e)
		{
			using(OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "{5c9c3dab-dd14-46e4-a841-4bb35565c36e}";
				dlg.DefaultExt = "{ac6e66d5-5acd-4281-91be-985a3a608436}";
				dlg.InitialDirectory = Globals.RepData;
				if (dlg.ShowDialog(this) == DialogResult.Cancel || dlg.FileName=="")
					return;
				string str = Api.FileToStr(dlg.FileName);

                if (str.Length < 30 || str.Length % 10 != 0 || str.Substring(0, 10) != "{3bb9d264-3969-4f64-a8e1-551c0e12d0bb}".PadRight(10))
                {
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le fichier ne contient pas des états de sélection", "The file doesn't contains reports for selection", "Le fichier ne contient pas des états de sélection"));
					return;
				}

				// Clearing first makes the file replace the current selection rather than add to
				// it.
				foreach (Node node in _atnNodes)
				{
					node.Checked = false;
				}
				str = str.Substring(20, str.Length - 20);
				// Each pass consumes one code; the length check keeps the remainder a multiple of
				// 10, so Substring never runs short. Example: a 50-character file leaves 30
				// characters, giving three codes.
				while (str!="")
				{
					foreach (Node node in _atnNodes)
					{
						if(node.DataKey!=null)  // ce n'est pas les categs
						{
							if(((ColumnDescriptor2)node.DataKey).Code==str.Substring(0, 10))
							{
								node.Checked = true;
							}
						}
					}
					str = str.Substring(10, str.Length - 10);
				}

			}
		}

		/// <summary>
		/// Only root nodes are expanded; deeper category levels keep their own state.
		/// </summary>
		void _expand_Click(object sender, EventArgs e)
		{
            foreach (Node node in _AdvTree.Nodes)
			{
				node.Expanded = true;
			}
		}

		/// <summary>
		/// Collapses only root nodes; their children keep their own expanded state.
		/// </summary>
		void _collapse_Click(object sender, EventArgs e)
		{
			foreach (Node node in _AdvTree.Nodes)
			{
				node.Expanded = false;
			}

		}


    }
}
