/*
 * Shows a modal question with six checkboxes that select which SQL steps run, and then runs them
 * together in one transaction. The Load handler decides which boxes are enabled and checked from
 * global flags and from which fields the client and supplier signatures contain. It also reads
 * `_Prefixe` from a query that `GetSql2` later splices into SQL. Unchecking `_CbPr` clears and
 * disables the dependent boxes. OK builds one SQL batch from fragments for each checked box and
 * asks the user to confirm before committing. After committing, it either forces a restart or adds
 * missing rows to the VAT rate table.
 */
namespace Dialogs2
{
	internal class ModalDialogForm : RennoRio._BaseClasses.BaseForm2007
	{
		/// <summary>
		/// Taken in Load from the first cell of a query result and substituted into the SQL by
		/// GetSql2. It stays null when accounting is unavailable.
		/// </summary>
		private string _Prefixe;
		/// <summary>
		/// Kept after Load because CbPr_CheckedChanged checks this signature's fields again when
		/// `_CbPr` is rechecked.
		/// </summary>
		private RennoRio.Sig.SigBase _SigCLI;
		private RennoRio.Sig.SigBase _SigFOU;
		/// <summary>
		/// Controls both the visibility and the enabling of `_CbModSite`, together with
		/// `IsMajuroFlag`.
		/// </summary>
		private bool _SigSitePro;
		private System.ComponentModel.IContainer components;
		public DevComponents.DotNetBar.ButtonX _PbCancel;
		public DevComponents.DotNetBar.ButtonX _PbOK;
		private DevComponents.DotNetBar.PanelEx _PElQuestion;
		private System.Windows.Forms.PictureBox _PicIcone;
		internal RennoRio._BaseClasses.CheckBoxXReadOnly _CbCommande;
		internal RennoRio._BaseClasses.CheckBoxXReadOnly _CbPr;

		internal RennoRio._BaseClasses.CheckBoxXReadOnly _CbDocPr;

		internal RennoRio._BaseClasses.CheckBoxXReadOnly _CbKit;

		internal RennoRio._BaseClasses.CheckBoxXReadOnly _CbNomenclatureFournisseur;

		internal RennoRio._BaseClasses.CheckBoxXReadOnly _CbModSite;

		/// <summary>
		/// OK is the AcceptButton and Cancel the CancelButton, so Enter runs the transaction and
		/// Esc closes the form with Cancel. OK has no preset DialogResult, so the form closes only
		/// when `_PbOK_Click` sets one.
		/// </summary>
		private void _InitializeComponent()
		{
			_PbCancel = new DevComponents.DotNetBar.ButtonX();
			_PbOK = new DevComponents.DotNetBar.ButtonX();
			_PElQuestion = new DevComponents.DotNetBar.PanelEx();
			_PicIcone = new System.Windows.Forms.PictureBox();
			_CbCommande = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			_CbPr = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			_CbDocPr = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			_CbKit = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			_CbNomenclatureFournisseur = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			_CbModSite = new RennoRio._BaseClasses.CheckBoxXReadOnly();
			((System.ComponentModel.ISupportInitialize)_PicIcone).BeginInit();
			SuspendLayout();
			_PbCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_PbCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			_PbCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			_PbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			_PbCancel.Location = new System.Drawing.Point(233, 269);
			_PbCancel.Name = StringPool.GetString(8806);
			_PbCancel.Size = new System.Drawing.Size(77, 24);
			_PbCancel.TabIndex = 8;
			_PbCancel.Text = StringPool.GetString(8831);
			_PbOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_PbOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			_PbOK.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			_PbOK.Location = new System.Drawing.Point(150, 269);
			_PbOK.Name = StringPool.GetString(8846);
			_PbOK.Size = new System.Drawing.Size(77, 24);
			_PbOK.TabIndex = 7;
			_PbOK.Text = StringPool.GetString(8863);
			_PbOK.Click += new System.EventHandler(_PbOK_Click);
			_PElQuestion.AntiAlias = false;
			_PElQuestion.CanvasColor = System.Drawing.SystemColors.Control;
			_PElQuestion.Location = new System.Drawing.Point(50, 19);
			_PElQuestion.Name = StringPool.GetString(22087);
			_PElQuestion.Size = new System.Drawing.Size(308, 36);
			_PElQuestion.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			_PElQuestion.Style.BorderWidth = 0;
			_PElQuestion.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			_PElQuestion.Style.GradientAngle = 90;
			_PElQuestion.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			_PElQuestion.Style.WordWrap = true;
			_PElQuestion.TabIndex = 0;
			_PicIcone.BackColor = System.Drawing.Color.Transparent;
			_PicIcone.Location = new System.Drawing.Point(12, 12);
			_PicIcone.Name = StringPool.GetString(22106);
			_PicIcone.Size = new System.Drawing.Size(32, 32);
			_PicIcone.TabIndex = 21;
			_PicIcone.TabStop = false;
			_CbCommande.BackgroundStyle.Class = "";
			_CbCommande.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_CbCommande.Location = new System.Drawing.Point(106, 73);
			_CbCommande.Name = StringPool.GetString(351860);
			_CbCommande.Size = new System.Drawing.Size(194, 23);
			_CbCommande.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_CbCommande.TabIndex = 1;
			_CbCommande.Text = StringPool.GetString(319431);
			_CbPr.BackgroundStyle.Class = "";
			_CbPr.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_CbPr.Location = new System.Drawing.Point(106, 102);
			_CbPr.Name = StringPool.GetString(351887);
			_CbPr.Size = new System.Drawing.Size(194, 23);
			_CbPr.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_CbPr.TabIndex = 2;
			_CbPr.Text = StringPool.GetString(319566);
			_CbDocPr.BackgroundStyle.Class = "";
			_CbDocPr.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_CbDocPr.Location = new System.Drawing.Point(106, 131);
			_CbDocPr.Name = StringPool.GetString(351920);
			_CbDocPr.Size = new System.Drawing.Size(302, 23);
			_CbDocPr.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_CbDocPr.TabIndex = 3;
			_CbDocPr.Text = StringPool.GetString(319773);
			_CbKit.BackgroundStyle.Class = "";
			_CbKit.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_CbKit.Location = new System.Drawing.Point(106, 160);
			_CbKit.Name = StringPool.GetString(351943);
			_CbKit.Size = new System.Drawing.Size(302, 23);
			_CbKit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_CbKit.TabIndex = 4;
			_CbKit.Text = StringPool.GetString(319984);
			_CbNomenclatureFournisseur.BackgroundStyle.Class = "";
			_CbNomenclatureFournisseur.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_CbNomenclatureFournisseur.Location = new System.Drawing.Point(106, 189);
			_CbNomenclatureFournisseur.Name = StringPool.GetString(351966);
			_CbNomenclatureFournisseur.Size = new System.Drawing.Size(302, 23);
			_CbNomenclatureFournisseur.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_CbNomenclatureFournisseur.TabIndex = 5;
			_CbNomenclatureFournisseur.Text = StringPool.GetString(320187);
			_CbModSite.BackgroundStyle.Class = "";
			_CbModSite.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			_CbModSite.Location = new System.Drawing.Point(106, 218);
			_CbModSite.Name = StringPool.GetString(351989);
			_CbModSite.Size = new System.Drawing.Size(302, 23);
			_CbModSite.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			_CbModSite.TabIndex = 6;
			_CbModSite.Text = StringPool.GetString(320388);
			AcceptButton = _PbOK;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = _PbCancel;
			ClientSize = new System.Drawing.Size(468, 312);
			Controls.Add(_CbModSite);
			Controls.Add(_CbNomenclatureFournisseur);
			Controls.Add(_CbKit);
			Controls.Add(_CbDocPr);
			Controls.Add(_CbPr);
			Controls.Add(_CbCommande);
			Controls.Add(_PbCancel);
			Controls.Add(_PbOK);
			Controls.Add(_PElQuestion);
			Controls.Add(_PicIcone);
			DoubleBuffered = true;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = StringPool.GetString(352020);
			ShowIcon = false;
			Load += new System.EventHandler(CommandeOrStockOrProForma_Load);
			((System.ComponentModel.ISupportInitialize)_PicIcone).EndInit();
			ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void CommandeOrStockOrProForma_Load(object sender, System.EventArgs e)
		{
			_PicIcone.Image = RennoRio._Divers.GetSystemImageQuestion();
			RennoRio._Divers.ChangeForeColor(_PElQuestion);
			_PbCancel.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
			_PElQuestion.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(319132), StringPool.GetString(319197), StringPool.GetString(319262));
			_CbCommande.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(319331), StringPool.GetString(319372), StringPool.GetString(319431));
			_CbPr.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(319492), StringPool.GetString(319525), StringPool.GetString(319566));
			_CbDocPr.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(319607), StringPool.GetString(319682), StringPool.GetString(319773));
			_CbKit.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(319856), StringPool.GetString(319917), StringPool.GetString(319984));
			_CbNomenclatureFournisseur.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(320049), StringPool.GetString(320110), StringPool.GetString(320187));
			_CbModSite.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(320262), StringPool.GetString(320327), StringPool.GetString(320388));
			_CbCommande.Enabled = !(RennoRio.Globals.ApplicationKind == RennoRio.MercatorAppl.MCPTA);
			_CbPr.Enabled = RennoRio.Globals.MercatorComptaAvailable;
			_CbDocPr.Enabled = RennoRio.Globals.MercatorComptaAvailable;
			_SigCLI = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
			// Kit needs accounting and a specific field in the client signature. The same test
			// runs again in CbPr_CheckedChanged.
			_CbKit.Enabled = (RennoRio.Globals.MercatorComptaAvailable && _SigCLI.FieldList.ContainsKey(StringPool.GetString(32293)));
			_CbModSite.Visible = _SigSitePro;
			_CbModSite.Enabled = (_SigSitePro && RennoRio.Globals.IsMajuroFlag);
			_SigFOU = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
			// The supplier signature may be missing, so the supplier box is disabled instead of
			// being dereferenced.
			if (_SigFOU != null)
			{
				_CbNomenclatureFournisseur.Enabled = (RennoRio.Globals.MercatorComptaAvailable && _SigFOU.FieldList.ContainsKey(StringPool.GetString(32650)));
			}
			else
			{
				_CbNomenclatureFournisseur.Enabled = false;
			}
			// Only enabled boxes get a default check, so disabled boxes stay unchecked and
			// `_PbOK_Click` never appends their SQL. `_CbCommande` is checked by default only once
			// the clock has passed a fixed moment.
			if (_CbCommande.Enabled)
			{
				_CbCommande.Checked = (System.DateTime.Now >= new System.DateTime(2015, 1, 1));
			}
			if (_CbPr.Enabled)
			{
				_CbPr.Checked = true;
			}
			if (_CbDocPr.Enabled)
			{
				_CbDocPr.Checked = true;
			}
			if (_CbKit.Enabled)
			{
				_CbKit.Checked = true;
			}
			if (_CbNomenclatureFournisseur.Enabled)
			{
				_CbNomenclatureFournisseur.Checked = true;
			}
			if (_CbModSite.Enabled)
			{
				_CbModSite.Checked = true;
			}
			// The handler is attached after the defaults are set, so checking `_CbPr` above does
			// not trigger the cascade during load.
			_CbPr.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(CbPr_CheckedChanged);
			if (RennoRio.Globals.MercatorComptaAvailable)
			{
				// If this query fails, OK is disabled and `_Prefixe` stays null, so the
				// transaction cannot run.
				System.Data.DataSet dataSet = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, StringPool.GetString(320459));
				if (dataSet == null)
				{
					_PbOK.Enabled = false;
					return;
				}
				_Prefixe = MercatorApi.Api.StrExtract(dataSet.Tables[0].Rows[0][0].ToString(), StringPool.GetString(140014), StringPool.GetString(16911));
			}
		}

		/// <summary>
		/// Unchecking clears and disables all four dependent boxes. Rechecking re-enables them
		/// under the Load rules (without the accounting flag) but leaves them unchecked, so the
		/// user must tick them again.
		/// </summary>
		private void CbPr_CheckedChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
		{
			if (!e.NewChecked.Checked)
			{
				_CbDocPr.Checked = false;
				_CbDocPr.Enabled = false;
				_CbKit.Checked = false;
				_CbKit.Enabled = false;
				_CbNomenclatureFournisseur.Checked = false;
				_CbNomenclatureFournisseur.Enabled = false;
				_CbModSite.Checked = false;
				_CbModSite.Enabled = false;
				return;
			}
			_CbDocPr.Enabled = true;
			_CbKit.Enabled = (_SigCLI.FieldList.ContainsKey(StringPool.GetString(32293)));
			_CbNomenclatureFournisseur.Enabled = (_SigFOU != null && _SigFOU.FieldList.ContainsKey(StringPool.GetString(32650)));
			_CbModSite.Enabled = (_SigSitePro && RennoRio.Globals.IsMajuroFlag);
		}

		/// <summary>
		/// Replaces one fragment with another, then collapses a separator followed by four copies
		/// of that replacement into the separator alone. Finally it puts `_Prefixe` in place of a
		/// placeholder.
		/// </summary>
		private string GetSql2()
		{
			return StringPool.GetString(320582).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 4), StringPool.GetString(5503)).Replace(StringPool.GetString(330214), _Prefixe);
		}

		/// <summary>
		/// Does the same two replacements as GetSql2 but substitutes no prefix.
		/// </summary>
		private string GetSqlAffaire()
		{
			return StringPool.GetString(330233).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 4), StringPool.GetString(5503));
		}

		private void _PbOK_Click(object sender, System.EventArgs e)
		{
			// If none of `_CbPr`, `_CbDocPr` or `_CbCommande` is checked, nothing runs and the
			// dialog stays open without a result.
			if (!_CbPr.Checked)
			{
				if (!_CbDocPr.Checked)
				{
					if (!_CbCommande.Checked)
					{
						return;
					}
				}
			}
			// A failed connection returns early, leaving the dialog open with no DialogResult.
			using (MercatorApi.MercatorSqlConnection connection = new MercatorApi.MercatorSqlConnection(RennoRio.Globals.RepDataValue, true))
			{
				if (connection.Connection == null)
				{
					return;
				}
				using (System.Data.SqlClient.SqlTransaction sqlTransaction = connection.Connection.BeginTransaction())
				{
					using (System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand("", connection.Connection, sqlTransaction))
					{
						// With `_CbPr` checked, this statement runs first in the same transaction.
						// If it fails, everything is rolled back.
						if (_CbPr.Checked)
						{
							sqlCommand.CommandText = GetSqlAffaire();
							if (!MercatorApi.Api.SqlExec(sqlCommand))
							{
								MercatorApi.Api.SafeRollback(sqlTransaction);
								return;
							}
						}
						// Base batch, cleaned like GetSql2 but collapsing eight repeats instead of
						// four. Each checked box then appends its fragment in a fixed order.
						sqlCommand.CommandText = StringPool.GetString(343367).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 8), StringPool.GetString(5503));
						if (_CbPr.Checked)
						{
							sqlCommand.CommandText = sqlCommand.CommandText + GetSql2() + StringPool.GetString(347471);
						}
						if (_CbDocPr.Checked)
						{
							sqlCommand.CommandText += StringPool.GetString(347484);
						}
						if (_CbKit.Checked)
						{
							sqlCommand.CommandText += StringPool.GetString(348406);
						}
						if (_CbNomenclatureFournisseur.Checked)
						{
							sqlCommand.CommandText += StringPool.GetString(348680);
						}
						if (_CbModSite.Checked)
						{
							sqlCommand.CommandText += StringPool.GetString(348954);
						}
						if (_CbCommande.Checked)
						{
							sqlCommand.CommandText += StringPool.GetString(349338);
						}
						// The closing fragment depends on `_CbPr`. With it, the batch returns
						// result sets; without it, the batch is only executed.
						if (_CbPr.Checked)
						{
							sqlCommand.CommandText += StringPool.GetString(349704);
						}
						else
						{
							sqlCommand.CommandText += StringPool.GetString(350118);
						}
						if (!_CbPr.Checked)
						{
							if (!MercatorApi.Api.SqlExec(sqlCommand))
							{
								MercatorApi.Api.SafeRollback(sqlTransaction);
								return;
							}
						}
						else
						{
							// The query's first table holds rows to report and its second table
							// holds a value shown in the final confirmation.
							System.Data.DataSet dataSet = MercatorApi.Api.Zselect(connection.Connection, sqlCommand);
							if (dataSet == null)
							{
								MercatorApi.Api.SafeRollback(sqlTransaction);
								return;
							}
							// Each reported row is trimmed and formatted from a language-specific
							// column plus one other column. The user then sees the list and may
							// still continue or roll back.
							if (dataSet.Tables[0].Rows.Count > 0)
							{
								MercatorApi.Api.TrimEndDataTable(dataSet.Tables[0]);
								System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
								foreach (System.Data.DataRow dataRow in dataSet.Tables[0].Rows)
								{
									stringBuilder.AppendFormat(StringPool.GetString(350408), dataRow[StringPool.GetString(350457) + RennoRio.Globals.Langue.ToString()], dataRow[StringPool.GetString(350468)]);
								}
								RennoRio.Dialogs.Stop(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(350481), StringPool.GetString(350629), StringPool.GetString(350801)) + stringBuilder.ToString());
								if (!RennoRio.Dialogs.AnswerYesNo(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(31294), StringPool.GetString(31315), StringPool.GetString(31342))))
								{
									MercatorApi.Api.SafeRollback(sqlTransaction);
									return;
								}
							}
							// The first cell of the second table is shown in the question.
							// Answering No rolls back before the connection is disposed.
							string question = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(350973), StringPool.GetString(351022), StringPool.GetString(351075)) + StringPool.GetString(5243) + dataSet.Tables[1].Rows[0][0].ToString() + StringPool.GetString(351120) + RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(31294), StringPool.GetString(31315), StringPool.GetString(31342));
							if (!RennoRio.Dialogs.AnswerYesNo(question))
							{
								MercatorApi.Api.SafeRollback(sqlTransaction);
								return;
							}
						}
					}
					// Reached only when no step returned early, so every rollback path skips the
					// commit.
					sqlTransaction.Commit();
				}
			}
			// Setting DialogResult on a modal form closes it, and hiding the form gives the
			// follow-up messages no visible dialog behind them.
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
			Visible = false;
			if (_CbModSite.Checked)
			{
				RennoRio._Divers.ForceRestart();
			}
			else
			{
				// Each value is added only if no existing rate rounds to the same two decimals.
				// For example, 17.004 matches 17 because Round(0.004, 2) is 0, but 16.99 does not,
				// because the difference rounds to -0.01. New rows are cleared by
				// DataRowResetContent before the rate is set.
				foreach (double value in new double[] { 8.0, 14.0, 17.0 })
				{
					bool flag = false;
					foreach (System.Data.DataRow dataRow2 in RennoRio.Globals.VatRatesTable.Rows)
					{
						if (System.Math.Round(System.Convert.ToDouble(dataRow2[StringPool.GetString(72325)]) - value, 2) == 0.0)
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						System.Data.DataRow dataRow3 = RennoRio.Globals.VatRatesTable.NewRow();
						MercatorApi.Api.DataRowResetContent(dataRow3);
						dataRow3[StringPool.GetString(72325)] = value;
						RennoRio.Globals.VatRatesTable.Rows.Add(dataRow3);
					}
				}
			}
			// Outside Majuro and with accounting available, each of two parameters that is present
			// and set triggers a formatted notice built from two language-specific texts.
			if (!RennoRio.Globals.IsMajuroFlag && RennoRio.Globals.MercatorComptaAvailable)
			{
				if (RennoRio.Globals.Params.ContainsKey(StringPool.GetString(274838)))
				{
					if (RennoRio.Globals.Params[StringPool.GetString(274838)] != "")
					{
						RennoRio.Dialogs.Stop(string.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(351127), StringPool.GetString(351208), StringPool.GetString(351301)), RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(351392), StringPool.GetString(351459), StringPool.GetString(351522))) + StringPool.GetString(351595));
					}
				}
				if (RennoRio.Globals.Params.ContainsKey(StringPool.GetString(274859)))
				{
					if (RennoRio.Globals.Params[StringPool.GetString(274859)] != "")
					{
						RennoRio.Dialogs.Stop(string.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(351127), StringPool.GetString(351208), StringPool.GetString(351301)), RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(351622), StringPool.GetString(351697), StringPool.GetString(351760))) + StringPool.GetString(351833));
					}
				}
			}
		}
	}
}
