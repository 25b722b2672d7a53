/*
 * Builds the lines-editor grid in one pass. It sets the grid's behaviour flags and binds it to
 * LinesTable. It then walks the configured Columns and creates at most one grid column for each,
 * choosing the column kind from the lowercased source name, the user's level and department
 * rights, and a few global options. While doing so it records the Enter-key stop chain in
 * enterStopDescriptor. Afterwards it adds hidden helper columns, wires the grid events and key
 * handlers, and builds the context menu. The formula assembly, sourceId, canInsert and the menu
 * item fields are stored in the class's fields for use by its other handlers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.CommonObjects;
using RennoRio.MovableControls.Tools;
using Dialogs2;

namespace RennoRio.Forms.Billing.BillingObjects
{
	public partial class LinesEditor
	{
		/// <summary>
		/// tabLignes is used only as the scode key when looking up the compiled formula assembly.
		/// LinesTable must already be filled, because it becomes the DataSource and every Contains
		/// check below reads it. Each call appends columns, menu items and event subscriptions, so
		/// a second call on the same grid would duplicate them.
		/// </summary>
		private void InitGridCourant(string tabLignes)
		{
			// Grouping breaks and filtering are turned off before any column exists.
			grid.AllowRupture=false;
			grid.AllowFilter=false;

			// With AutoGenerateColumns off, binding LinesTable below creates no columns by itself;
			// only the loop and the hidden helper columns further down define what the grid shows.
			// User row adding is off because new rows come from the handlers assigned to
			// lastRowDownHandler and ctrlMouseKeyHandler.
			grid.AutoGenerateColumns=false;
			grid.AllowUserToAddRows=false;

			// la source
			grid.DataSource=LinesTable;
			grid.RemoveDbNullBeforeValidated=true;

			// Sorting by header click is disabled; sorting is offered only through the "Sort by
			// column" menu item built at the end.
			grid.ColumnsSortable=false;

			// la grille ne pas redimmensionner toutes les colonnes mm si elles ne sont pas visiblent 
			grid.IgnoreAutoDim=true;
			
			// La touche supprimer les données
			grid.DelKeyClearCell=true;


			// Touch mode needs both the global TouchScreen flag and the TACTILE sequence value.
			// Convert.ToBoolean throws if that value is not convertible, for example a non-boolean
			// string.
			if (Globals.TouchScreen)
			{
				if (Convert.ToBoolean(Engine.SEQUENC["TACTILE"]))
					grid.TouchMode=true;
			}

			//Contrôle de la police
			if (EditorFont != null) grid.DefaultCellStyle.Font = EditorFont;
			
			// Every row the grid creates from now on takes RowHeight from the row template.
			grid.RowTemplate.Height = RowHeight;

			// Initialisation des colonnes par défaut
			if (Columns==null || Columns.Count==0) Columns = Column.DefaultColumns(false, 0);
			
			// Each configured Column yields at most one grid column. It yields none when the
			// user's level or department forbids it, when ForceRecalc is set for a SourceReadOnly
			// column, when a formula cannot be loaded, or when its source is absent from
			// LinesTable in the branches that check it. With ForceRecalc set, a Formula column
			// skips the formula branch and is built like a plain source column.
			foreach(Column c in Columns)
			{
				//Fleche de déplacement sur les entrées/sorties de ligne
				if (c.EnterStop)
				{
					// The next stop is the first later entry in list order whose Index is greater,
					// not the smallest greater Index. With entries ordered by Index as 1, 5, 3,
					// all enter-stop, the stop after 1 is 5. It stays null for the last stop.
					// Stops are registered before the permission checks, so hidden columns still
					// enter the chain.
					Column _Next=null;
					//On récupère le prochain controle enter/stop
					foreach(Column col in Columns)
						if (col.Index > c.Index)
							if (col.EnterStop)
							{
								_Next = col;
								break;
							}

					//On rajoute ou crée le descripteur
					if (enterStopDescriptor == null)
						enterStopDescriptor = new EnterStopDescriptor(c,_Next);
					else
						enterStopDescriptor.Add(c,_Next);
				}

				// Source must not be null. All the name tests below compare against this
				// lowercased copy.
				String source = c.Source.ToLower();
				
				// A plain source column is created only once: a second Column naming the same
				// source is skipped when the grid already holds a column with that name. Formula
				// and SourceReadOnly columns bypass this test.
				if (!String.IsNullOrEmpty(c.Formula) || !String.IsNullOrEmpty(c.SourceReadOnly) || !grid.Columns.Contains(source))
				{
					if (source != "")
					{
						// controle columns
						if (LinesTable.Columns.Contains(source))
						{
							// A read-only DataTable column forces the Column object itself to
							// ReadOnly, so the change persists on the shared Column after this
							// method returns.
							if (LinesTable.Columns[source].ReadOnly) c.ReadOnly=true;
						}
					}

					// The value at index 59 of Globals.CurrentUser is the user's level. A column
					// is created only if this level is at least c.Niveau. The same value is
					// compared against c.Niveau2 below to decide whether the column is editable.
					int niveau = Convert.ToInt32(Globals.CurrentUser[59]);
					if (niveau>=c.Niveau)
					{
						// The login at index 17 is checked against c.Dept for visibility; Dept2 is
						// checked later for editability.
						String _login = Globals.CurrentUser[17].ToString();
						if ( MercatorController.General.IsDeptVisible(_login,c.Dept) )
						{
							// A SourceReadOnly column takes its cell kind from the SignatureStock
							// field type: boolean becomes a checkbox, bytes become an image,
							// anything else becomes text. With ForceRecalc set, nothing is added
							// for it.
							if (!String.IsNullOrEmpty(c.SourceReadOnly))
							{
								if (!ForceRecalc)
								{
									// Substring(6) of "LIGNES." keeps the dot, so "LIGNES.QTE"
									// looks up the key ".QTE".
									if (c.SourceReadOnly.StartsWith("LIGNES."))
										if (SignatureStock.FieldList.ContainsKey(c.SourceReadOnly.Substring(6)))
											if (SignatureStock.FieldList[c.SourceReadOnly.Substring(6)].IsBoolean)
											{
												// Adding any read-only signature column sets
												// canInsert; continue skips every other branch for
												// this Column.
												grid.Columns.Add((DataGridViewColumn) new LinesEditorReadOnlyColumnCheckBox(c));
												canInsert = true;
												continue;
											}

									if (c.SourceReadOnly.StartsWith("LIGNES."))
										if (SignatureStock.FieldList.ContainsKey(c.SourceReadOnly.Substring(6)))
											if (SignatureStock.FieldList[c.SourceReadOnly.Substring(6)].IsBytes)
											{
												grid.Columns.Add((DataGridViewColumn) new LinesEditorReadOnlyColumnBinaryImage(c));
												canInsert = true;
												continue;
											}

									// Reached when the source has no "LIGNES." prefix, the field
									// is unknown, or the field is neither boolean nor bytes.
									grid.Columns.Add((DataGridViewColumn) new LinesEditorReadOnlyColumnTextBox(c));
									canInsert = true;
								}
							}
							else if (!String.IsNullOrEmpty(c.Formula) && !ForceRecalc)
							{
								// s is the localized heading placed before every error message
								// shown for this column.
								String s = String.Format(_Divers.Iif_langue(Globals.Langue, "Formule invalide sur la colonne ","Invalid formula on column ","Formule ungültig in Spalte ") + "\r\n",c.Formula);

								//On crée une colonne virtuelle
								if (assembly == null)
								{
									DataRow[] rows = MovableControls.Tools.MovableStatic.Form.Assemblies.Select(String.Format("lmodule={0} and scode='{1}'", MercatorApi.Api.UnquoteSql(MovableControls.Tools.MovableStatic.Form.Smodule.PadRight(6)),tabLignes.Replace("'", "''")));
									
									// When no compiled code exists, the column is dropped without
									// any message.
									if (rows.Length == 0 || rows[0]["ocode"] == DBNull.Value)
									{
										continue;	
									}
									else
										sourceId=rows[0]["scode"].ToString();

									try
									{
										// An exception while loading is reported through
										// Dialogs.Stop, including the inner exception's message,
										// and only this column is skipped.
										assembly = System.Reflection.Assembly.Load((byte[])rows[0]["ocode"]);
									}
									catch(System.Exception err)
									{
										Dialogs.Stop(s + err.Message + ((err.InnerException != null)?"\r\n" + err.InnerException.Message:""));
										continue;
									}
								}

								System.Reflection.MethodInfo mi=null;
								try
								{
									// GetType is called with throwOnError true and ignoreCase
									// false, so a missing type class throws and is reported by the
									// catch below. The method name is "K" followed by Xsha1 of the
									// formula text. If that is not found, the lookup is retried
									// with every "ç" in the formula replaced by CRLF.
									Type t = assembly.GetType("TorlevikClu.Library.UserDll." + sourceId ,true,false);
									mi = t.GetMethod("K" + MercatorApi.Api.Xsha1(c.Formula));

									if (mi == null)
										mi = t.GetMethod("K" + MercatorApi.Api.Xsha1(c.Formula.Replace("ç","\r\n")));

									// A type without the matching method shows "Code non
									// disponible" and skips the column.
									if (mi==null)
									{
										Dialogs.Stop(s + " : Code non disponible");
										continue;
									}
								}
								catch(System.Exception err)
								{
									Dialogs.Stop(s + err.Message + ((err.InnerException != null)?"\r\n" + err.InnerException.Message:""));
									continue;
								}
								
								// The column gets a generated name from Api.Ident instead of
								// source, so the duplicate-name test above never matches it.
								FormulaColumn col = new FormulaColumn(c.Formula, mi);
								col.Name = MercatorApi.Api.Ident();
								// Iif_langue chooses one of the four header texts according to
								// Globals.Langue; every branch below builds its header the same
								// way.
								col.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
								col.Width=c.Width;

								col.NumericFormat = c.InputMask;

								// liaison dataset
								if (!String.IsNullOrEmpty(source))
								{
									if (LinesTable.Columns.Contains(source))
										col.DataPropertyName = source;
								}

								col.DefaultCellStyle.Alignment=c.Alignment;

								// Formula columns are always read-only, whatever c.ReadOnly says.
								col.ReadOnly=true;
								grid.Columns.Add(col);
							}
							else if (source == "designation")// designation
							{
								// Editing rule shared by most branches below: a column is
								// read-only if c.ReadOnly is set, if the level is below Niveau2,
								// or if Dept2 is not visible to the login. A user can therefore
								// see a column through Niveau/Dept without being allowed to edit
								// it.
								DataGridViewUpperCaseTextBoxColumn designation = new DataGridViewUpperCaseTextBoxColumn();
								designation.Name="designation";
								designation.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
								designation.Width=c.Width;
								designation.DataPropertyName="designation";
								designation.DefaultCellStyle.Alignment=c.Alignment;

								designation.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);
								
								grid.Columns.Add(designation);
							}
							else
							{
								// complement, complement2 and complement4 bind to the
								// "ob_"-prefixed table columns but keep the unprefixed name.
								// Without the f_bl_veg option they are skipped. If the ob_ column
								// is missing, the source falls through to the later tests.
								if (source == "complement")// complement
								{
									if (LinesTable.Columns.Contains("ob_complement"))
									{
										if (!Globals.OptionsValue.Contains("f_bl_veg")) continue;
										
										DataGridViewUpperCaseTextBoxColumn complement = new DataGridViewUpperCaseTextBoxColumn();
										complement.Name="complement";
										complement.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
										complement.Width=c.Width;
										complement.DataPropertyName="ob_complement";
										complement.DefaultCellStyle.Alignment=c.Alignment;
										complement.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);										
										grid.Columns.Add(complement);
										continue;
									}
								}

								if (source == "complement2")// complement 2
								{
									if (LinesTable.Columns.Contains("ob_complement2"))
									{
										if (!Globals.OptionsValue.Contains("f_bl_veg")) continue;
										
										DataGridViewUpperCaseTextBoxColumn complement2 = new DataGridViewUpperCaseTextBoxColumn();
										complement2.Name="complement2";
										complement2.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
										complement2.Width=c.Width;
										complement2.DataPropertyName="ob_complement2";
										complement2.DefaultCellStyle.Alignment=c.Alignment;
										complement2.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);										
										grid.Columns.Add(complement2);
										continue;
									}
								}

								if (source == "complement4")// complement 4
								{
									if (LinesTable.Columns.Contains("ob_complement4"))
									{
										if (!Globals.OptionsValue.Contains("f_bl_veg")) continue;

										DataGridViewUpperCaseTextBoxColumn complement4 = new DataGridViewUpperCaseTextBoxColumn();
										complement4.Name="complement4";
										complement4.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
										complement4.Width=c.Width;
										complement4.DataPropertyName="ob_complement4";
										complement4.DefaultCellStyle.Alignment=c.Alignment;
										complement4.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);
										grid.Columns.Add(complement4);
										continue;
									}
								}

								// complement3 is added unconditionally and bound to "complement3",
								// without checking LinesTable.
								if (source == "complement3")// complement 3
								{
									DataGridViewUpperCaseTextBoxColumn complement3 = new DataGridViewUpperCaseTextBoxColumn();
									complement3.Name="complement3";
									complement3.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
									complement3.Width=c.Width;
									complement3.DataPropertyName="complement3";
									complement3.DefaultCellStyle.Alignment=c.Alignment;
									complement3.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);										
									grid.Columns.Add(complement3);
									continue;
								}

								// The expected source is "tx_tva" followed by
								// Engine.TypeVA.ToString() in lower case. The column is skipped
								// unless MercatorComptaAvailable is set or ExternalGenTable
								// exists.
								if (source == "tx_tva" + Engine.TypeVA.ToString().ToLower())// tva
								{
									if (LinesTable.Columns.Contains(source))
									{
										if (!Globals.MercatorComptaAvailable && Globals.ExternalGenTable==null) continue;
										
										DataGridViewUpperCaseTextBoxColumn tva = new DataGridViewUpperCaseTextBoxColumn();
										tva.Name=source;
										tva.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
										tva.Width=c.Width;
										tva.DataPropertyName=source;
										tva.DefaultCellStyle.Alignment=c.Alignment;
										tva.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);										
										grid.Columns.Add(tva);
										continue;
									}
								}

								// Matches "no_cpt" or "no_cpt" followed by exactly one digit.
								// "no_cpt3" matches (length 7, last character numeric); "no_cpt12"
								// (length 8) and "no_cptx" do not. It is shown only when some
								// accounting is available, and, if MercatorComptaAvailable is set,
								// only with the ob_force_no_cpt option.
								if (source == "no_cpt" || ((source.StartsWith("no_cpt")) && (source.Length == 7) && (MercatorApi.Api.IsNumeric(MercatorApi.Api.Right(source,1)))))
								{
									if (LinesTable.Columns.Contains(source))
									{
										if (!Globals.AnyComptaAvailable || (Globals.MercatorComptaAvailable && !Globals.OptionsValue.Contains("ob_force_no_cpt"))) continue;


										DataGridViewUpperCaseTextBoxColumn no_cpt = new DataGridViewUpperCaseTextBoxColumn();
										no_cpt.Name=source;
										no_cpt.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
										no_cpt.Width=c.Width;
										no_cpt.DataPropertyName=source;
										no_cpt.DefaultCellStyle.Alignment=c.Alignment;
										no_cpt.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);										
										grid.Columns.Add(no_cpt);
										continue;
									}
								}
								//------------
								if (source == "famille")// Famille
								{
									// The famille button column has no DataPropertyName and is
									// always added. Each defile button column below gets its own
									// paint handler, numbered First through Sixth, subscribed to
									// BeforeCellPaint.
									DataGridViewHidableButtonXColumn defileIcon = new DataGridViewHidableButtonXColumn();

									defileIcon.Name="famille";
									defileIcon.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
									defileIcon.Image = (Image)Resources2._catch;
									defileIcon.Width=c.Width;

									grid.Columns.Add(defileIcon);

									defileIcon.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(PaintFirstHidableButton);
									defileIcon.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(PaintFirstHidableButton);
									continue;
								}

								// The three defile_complement buttons require the f_bl_veg option
								// and the matching ob_ table column.
								if (Globals.OptionsValue.Contains("f_bl_veg"))
								{
									if (source == "defile_complement")
									{
										if (LinesTable.Columns.Contains("ob_complement"))
										{
											DataGridViewHidableButtonXColumn defileIcon = new DataGridViewHidableButtonXColumn();

											defileIcon.Name="defile_complement";
											defileIcon.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
											defileIcon.Image = (Image)Resources2._catch;
											defileIcon.Width=c.Width;

											grid.Columns.Add(defileIcon);

											defileIcon.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(PaintSecondHidableButton);
											defileIcon.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(PaintSecondHidableButton);
											continue;
										}
									}
								}

								if (Globals.OptionsValue.Contains("f_bl_veg"))
								{
									if (source == "defile_complement2")
									{
										if (LinesTable.Columns.Contains("ob_complement2"))
										{
											DataGridViewHidableButtonXColumn defileIcon = new DataGridViewHidableButtonXColumn();

											defileIcon.Name="defile_complement2";
											defileIcon.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
											defileIcon.Image = (Image)Resources2._catch;
											defileIcon.Width=c.Width;

											grid.Columns.Add(defileIcon);

											defileIcon.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(PaintThirdHidableButton);
											defileIcon.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(PaintThirdHidableButton);
											continue;
										}
									}
								}

								if (Globals.OptionsValue.Contains("f_bl_veg"))
								{
									if (source == "defile_complement4")
									{
										if (LinesTable.Columns.Contains("ob_complement4"))
										{
											DataGridViewHidableButtonXColumn defileIcon = new DataGridViewHidableButtonXColumn();

											defileIcon.Name="defile_complement4";
											defileIcon.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
											defileIcon.Image = (Image)Resources2._catch;
											defileIcon.Width=c.Width;
											grid.Columns.Add(defileIcon);

											defileIcon.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(PaintFourthHidableButton);
											defileIcon.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(PaintFourthHidableButton);
											continue;
										}
									}
								}

								// defile_complement3 does not depend on f_bl_veg but does require
								// the complement3 table column.
								if (source == "defile_complement3")
								{
									if (LinesTable.Columns.Contains("complement3"))
									{
										DataGridViewHidableButtonXColumn defileIcon = new DataGridViewHidableButtonXColumn();

										defileIcon.Name="defile_complement3";
										defileIcon.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
										defileIcon.Image = (Image)Resources2._catch;
										defileIcon.Width=c.Width;
										grid.Columns.Add(defileIcon);

										defileIcon.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(PaintFifthHidableButton);
										defileIcon.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(PaintFifthHidableButton);
										continue;
									}
								}

								// DataColumnCollection.Contains ignores case, so the
								// non-lowercased "tx_tva" name still matches the table column.
								if (Globals.MercatorComptaAvailable)
								{
									if (source == "defile_tva" + Engine.TypeVA.ToString().ToLower())// tva
									{
										if (LinesTable.Columns.Contains("tx_tva" + Engine.TypeVA.ToString()))
										{
											DataGridViewHidableButtonXColumn defileIcon = new DataGridViewHidableButtonXColumn();

											defileIcon.Name=source;
											defileIcon.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
											defileIcon.Image = (Image)Resources2._catch;
											defileIcon.Width=c.Width;
											grid.Columns.Add(defileIcon);

											defileIcon.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(PaintSixthHidableButton);
											defileIcon.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(PaintSixthHidableButton);
											continue;
										}
									}
								}
								//------------
								if (Globals.OptionsValue.Contains("f_bl_veg"))
								{
									// The lib_ columns are plain text columns created by name,
									// read-only and grey. They require f_bl_veg and the table
									// column.
									if (source == "lib_complement")
									{
										if (LinesTable.Columns.Contains(source))
										{
											grid.Columns.Add("lib_complement", MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF));
											grid.Columns["lib_complement"].Width=c.Width;
											grid.Columns["lib_complement"].DataPropertyName="lib_complement";
											grid.Columns["lib_complement"].ReadOnly=true;
											grid.Columns["lib_complement"].DefaultCellStyle.ForeColor = Color.Gray;
											grid.Columns["lib_complement"].DefaultCellStyle.Alignment=c.Alignment;
											continue;
										}
									}
								}

								if (Globals.OptionsValue.Contains("f_bl_veg"))
								{
									if (source == "lib_complement2")
									{
										if (LinesTable.Columns.Contains(source))
										{
											grid.Columns.Add("lib_complement2", MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF));
											grid.Columns["lib_complement2"].Width=c.Width;
											grid.Columns["lib_complement2"].DataPropertyName="lib_complement2";
											grid.Columns["lib_complement2"].ReadOnly=true;
											grid.Columns["lib_complement2"].DefaultCellStyle.ForeColor = Color.Gray;
											grid.Columns["lib_complement2"].DefaultCellStyle.Alignment=c.Alignment;
											continue;
										}
									}
								}

								if (Globals.OptionsValue.Contains("f_bl_veg"))
								{
									if (source == "lib_complement4")
									{
										if (LinesTable.Columns.Contains(source))
										{
											grid.Columns.Add("lib_complement4", MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF));
											grid.Columns["lib_complement4"].Width=c.Width;
											grid.Columns["lib_complement4"].DataPropertyName="lib_complement4";
											grid.Columns["lib_complement4"].ReadOnly=true;
											grid.Columns["lib_complement4"].DefaultCellStyle.ForeColor = Color.Gray;
											grid.Columns["lib_complement4"].DefaultCellStyle.Alignment=c.Alignment;
											continue;
										}
									}
								}

								// no_ligc is always read-only and grey when present in LinesTable.
								if (source == "no_ligc")// ligne commande client
								{
									if (LinesTable.Columns.Contains(source))
									{
										grid.Columns.Add("no_ligc", MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF));
										grid.Columns["no_ligc"].Width=c.Width;
										grid.Columns["no_ligc"].DataPropertyName="no_ligc";
										grid.Columns["no_ligc"].ReadOnly=true;
										grid.Columns["no_ligc"].DefaultCellStyle.ForeColor = Color.Gray;
										grid.Columns["no_ligc"].DefaultCellStyle.Alignment=c.Alignment;
										continue;
									}
								}

								// no_tva follows the same naming as tx_tva and is shown only with
								// MercatorComptaAvailable or an ExternalGenTable.
								if (Globals.MercatorComptaAvailable || Globals.ExternalGenTable != null)
								{
									if (source == "no_tva" + Engine.TypeVA.ToString().ToLower())// no tva
									{
										if (LinesTable.Columns.Contains(source))
										{
											grid.Columns.Add(source, MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF));
											grid.Columns[source].Width=c.Width;
											grid.Columns[source].DataPropertyName=source;
											grid.Columns[source].ReadOnly=true;
											grid.Columns[source].DefaultCellStyle.ForeColor = Color.Gray;
											grid.Columns[source].DefaultCellStyle.Alignment=c.Alignment;
											continue;
										}
									}
								}
								//-----------
								if (source == "magasin")// magasins
								{
									// The magasin combo stores no_dep and shows nom_dep from
									// Engine.MAGASINS. When MAGASINS is null, "magasin" falls
									// through to the generic branch at the end of this chain.
									if (Engine.MAGASINS!=null)
									{
										DataGridViewComboBoxExColumn colmag = new DataGridViewComboBoxExColumn();
										colmag.Name = "magasin";
										colmag.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
										colmag.DataPropertyName = "magasin";
										colmag.DisplayMember = "nom_dep";
										colmag.ValueMember = "no_dep";
										colmag.DataSource = Engine.MAGASINS;
										colmag.Width=c.Width;
										colmag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList; 
										colmag.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);										
										grid.Columns.Add(colmag);
										continue;
									}
								}
								//-----------
								if (source == "tarif" && Engine.TARIFS!=null)// tarif
								{
									RennoRio.GridPro.DataGridViewComboBoxColumn coltarif = new RennoRio.GridPro.DataGridViewComboBoxColumn();
									coltarif.Name = "tarif";
									coltarif.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
									coltarif.DataPropertyName = "tarif";
									// Each TARIFS row becomes an item labelled nom_dep with
									// no_tarif as an Int16 id; Convert.ToInt16 throws on DBNull or
									// out-of-range values. A non-empty tarifs_ok enables the item
									// only if it contains the footer's magasin as a substring. For
									// example, tarifs_ok "12" with magasin "1" is enabled, and
									// with magasin "3" it is disabled.
									BindingList<TorlevikComboItem> _List = new BindingList<TorlevikComboItem>();
									foreach(DataRow row in Engine.TARIFS.Rows)
									{
										TorlevikComboItem t = new TorlevikComboItem(row["nom_dep"].ToString(), Convert.ToInt16(row["no_tarif"]));
										if (row["tarifs_ok"].ToString() != "")
											t.Enabled = row["tarifs_ok"].ToString().Contains(Engine.PIEDS["magasin"].ToString());
										_List.Add(t);
									}
									
									coltarif.DisplayMember = "lib";
									coltarif.ValueMember = "id";

									coltarif.DataSource = _List;
									coltarif.Width=c.Width;
									coltarif.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList; 
									coltarif.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);										
									grid.Columns.Add(coltarif);
								}
								//-----------
								else if (source == "cod_tva")// cod_tva
								{
									// With COD_TVA null, cod_tva gets no column at all, since this
									// else-if already matched.
									if (Engine.COD_TVA!=null)
									{
										DataGridViewComboBoxExColumn coltvac = new DataGridViewComboBoxExColumn();
										coltvac.Name = "cod_tva";
										coltvac.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
										coltvac.DataPropertyName="cod_tva";
										coltvac.DisplayMember="lib";
										coltvac.ValueMember="livraison";
										coltvac.DataSource = Engine.COD_TVA;
										coltvac.Width=c.Width;
										coltvac.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList; 
										coltvac.ReadOnly=c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2);									
										grid.Columns.Add(coltvac);
									}
								}
								//-----------
								else if (source == "no_pmp")
								{
									DataGridViewUpperCaseTextBoxColumn no_pmp = new DataGridViewUpperCaseTextBoxColumn();
									no_pmp.Name=source;
									no_pmp.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
									no_pmp.Width=c.Width;
									no_pmp.DataPropertyName=source;
									no_pmp.DefaultCellStyle.Alignment=c.Alignment;
									// no_pmp is editable only when the PMPDISPLAY parameter equals
									// "ONDEMAND"; otherwise it is always read-only.
									if (Globals.ParamsMap["PMPDISPLAY"] == "ONDEMAND")
										no_pmp.ReadOnly=(c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login,c.Dept2));											
									else
										no_pmp.ReadOnly=true;
									
									grid.Columns.Add(no_pmp);
								}
								else if (source == "qtecond")
								{
									// qtecond is displayed with PictBase, read-only, with
									// Increment 0.
									DataGridViewDoubleTextBoxColumn qtecond = new DataGridViewDoubleTextBoxColumn();
									qtecond.Name=source;
									qtecond.HeaderText=MercatorApi.Api.Iif_langue(Globals.Langue,c.TextD,c.TextE,c.TextN,c.TextF);
									qtecond.Width=c.Width;
									qtecond.DisplayFormat=Globals.PictBase;
									qtecond.DataPropertyName=source;
									qtecond.DefaultCellStyle.Alignment=c.Alignment;
									qtecond.Increment=0;
									qtecond.ReadOnly=true;
									grid.Columns.Add(qtecond);
								}
								else if (source != "")
								{
									// Generic branch: the LinesTable column must exist, and its
									// descriptor comes from FieldListLignes under the uppercased
									// source. A SqlQuery selects the overload taking length and
									// Xtype; string fields pass their length; any other field
									// passes only the input mask. This branch does not call
									// grid.Columns.Add itself.
									if (LinesTable.Columns.Contains(source))
									{
										RennoRio.Engine.Gescom.Tools.FieldDescriptor _currentColumn = Engine.billing.FieldListLignes[source.ToUpper()];

										DataGridViewColumn _CURRENT_COLUMN = null;
										if (!String.IsNullOrEmpty(c.SqlQuery))
										{
											_CURRENT_COLUMN = RennoRio.Forms.Sig.SigGrids.UserDefined.CreateColumn(grid, LinesTable.Columns[source], c.InputMask, _currentColumn.Length, c.SqlQuery, _currentColumn.Xtype);
										}
										else if (_currentColumn.IsString)
										{
											_CURRENT_COLUMN = RennoRio.Forms.Sig.SigGrids.UserDefined.CreateColumn(grid, LinesTable.Columns[source], c.InputMask, _currentColumn.Length);
										}
										else
										{
											_CURRENT_COLUMN = RennoRio.Forms.Sig.SigGrids.UserDefined.CreateColumn(grid, LinesTable.Columns[source], c.InputMask);
										}

										// A null result from CreateColumn leaves this Column
										// without settings applied here.
										if (_CURRENT_COLUMN != null)
										{
											_CURRENT_COLUMN.ReadOnly = c.ReadOnly || niveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(_login, c.Dept2);
											_CURRENT_COLUMN.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF);
											_CURRENT_COLUMN.Width = c.Width;
											_CURRENT_COLUMN.DefaultCellStyle.Alignment = c.Alignment;

											// A date column uses InputMask as a custom format only
											// when a mask is given; otherwise it keeps its default
											// format.
											if (_CURRENT_COLUMN is DataGridViewDateTimeInputColumn)
											{
												// INPUT MASK
												if (!String.IsNullOrEmpty(c.InputMask))
												{
													((DataGridViewDateTimeInputColumn)_CURRENT_COLUMN).Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
													((DataGridViewDateTimeInputColumn)_CURRENT_COLUMN).CustomFormat = c.InputMask;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}


			// When the quantity column is "UNITE", the existing Selection column is renamed and
			// rebound as UNITE with a localized header. A fresh hidden text column named Selection
			// is then added and bound to Selection, so the next check applies to that new hidden
			// column.
			if ( grid.Columns.Contains("Selection") )
			{
				if (Engine.quantityColumn == "UNITE")
				{
					grid.Columns["Selection"].Name = "UNITE";
					grid.Columns["UNITE"].DataPropertyName = "UNITE";
					grid.Columns["UNITE"].HeaderText = _Divers.Iif_langue(Globals.Langue, "Unité","Unit","Einheit");
					grid.Columns.Add("Selection", "Selection");
					grid.Columns["Selection"].DataPropertyName = "Selection";
					grid.Columns["Selection"].Visible = false;
				}
			}

			if (grid.Columns.Contains("Selection"))
			{
				// Selection becomes read-only whenever the UNITE sequence value is non-empty.
				if (Engine.SEQUENC["UNITE"].ToString() != "")
				{
					grid.Columns["Selection"].ReadOnly = true;
				}
			}

			// PictQ is applied only when the quantity column is a double text box; other column
			// kinds keep their format.
			if (grid.Columns.Contains(Engine.quantityColumn))
			{
				if (grid.Columns[Engine.quantityColumn] is DataGridViewDoubleTextBoxColumn)
				{
					((DataGridViewDoubleTextBoxColumn) grid.Columns[Engine.quantityColumn]).DisplayFormat=Globals.PictQ;
				}
			}			

			// prixachat, total_ttc and est_ptf are always added as hidden bound columns.
			// code_tarif and coef_tarif are added only when LinesTable has them. Their values can
			// then be read through grid.Columns by name without being shown.
			grid.Columns.Add("prixachat", "prixachat");
			grid.Columns["prixachat"].DataPropertyName="prixachat";
			grid.Columns["prixachat"].Visible=false;

			//Le montant total TTC
			grid.Columns.Add("total_ttc", "total_ttc");
			grid.Columns["total_ttc"].DataPropertyName="total_ttc";
			grid.Columns["total_ttc"].Visible=false;

			if (LinesTable.Columns.Contains("code_tarif"))
			{
				grid.Columns.Add("code_tarif", "code_tarif");
				grid.Columns["code_tarif"].DataPropertyName="code_tarif";
				grid.Columns["code_tarif"].Visible=false;
			}
			
			if (LinesTable.Columns.Contains("coef_tarif"))
			{
				grid.Columns.Add("coef_tarif", "coef_tarif");
				grid.Columns["coef_tarif"].DataPropertyName="coef_tarif";
				grid.Columns["coef_tarif"].Visible=false;
			}
		
			grid.Columns.Add("est_ptf", "est_ptf");
			grid.Columns["est_ptf"].DataPropertyName="est_ptf";
			grid.Columns["est_ptf"].Visible=false;

			// OnBeforeCellPaint is attached to every double column, but only when a designation
			// column exists. The hidden helpers are plain text columns, so they are not included.
			if (grid.Columns.Contains("designation"))
			{
				foreach(DataGridViewColumn _Column in grid.Columns)
				{
					if (_Column is DataGridViewDoubleTextBoxColumn)
					{
						DataGridViewDoubleTextBoxColumn _LEDataGridViewDoubleTextBoxColumn = (DataGridViewDoubleTextBoxColumn)_Column;
						_LEDataGridViewDoubleTextBoxColumn.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(OnBeforeCellPaint);
					}
				}
			}


			// replaceQByQunite is set only when at least one enter-stop column was registered.
			if (enterStopDescriptor != null)
			{
				if (Engine.quantityColumn == "UNITE")
				{
					enterStopDescriptor.replaceQByQunite=true;
				}
			}

			// These are += subscriptions, so each call of this method adds one more handler per
			// event.
			grid.DataError += new DataGridViewDataErrorEventHandler(HandleDataError);
			grid.CellPainting += new DataGridViewCellPaintingEventHandler(HighlightFlaggedRows);
			grid.CellFormatting += new DataGridViewCellFormattingEventHandler(ItalicizeEmptyLines);
			grid.CellEnter += new DataGridViewCellEventHandler(CaptureCellValue);
			grid.CellValidating += new DataGridViewCellValidatingEventHandler(OnCellValidating);
			grid.CellValidated += new DataGridViewCellEventHandler(RaiseEnterPressed);

			if (enterStopDescriptor != null)
			{
				// CellValidatedForEnterPressed is assigned, not subscribed, and only when an
				// Enter-stop chain exists. EnterPressed below additionally needs the descriptor's
				// dicoColumns.
				grid.CellValidatedForEnterPressed = new RennoRio.GridPro.DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(this.OnCellEnterPressed);
			}

			grid.CellValueChanged += new DataGridViewCellEventHandler(HandleCheckboxCellClick);

			grid.CellSuperClick += new CellSuperClickHandler(HandleLookupCellClick);

			grid.Enter += new EventHandler(UpdateActiveMode);
			grid.Enter += new EventHandler(OnGridEnter);

			if (enterStopDescriptor != null && enterStopDescriptor.dicoColumns != null)
			{
				grid.EnterPressed += new EnterPressedHandler(OnEnterPressed);
			}

			grid.SuperKeyDown += new KeyEventHandler(HandleGridKeyDown);
			grid.EditingControlShowing  += new DataGridViewEditingControlShowingEventHandler(GridEditingControlShowing);

			// Locked-cell edit cancelling applies only when automatic instalments are available
			// and the billing engine Type equals 1.
			if (OwnerForm.BillingEngine.AutoInstallmentAvaible)
			{
				if (OwnerForm.BillingEngine.Type == 1)
					grid.CellBeginEdit+=new DataGridViewCellCancelEventHandler(CancelEditOfLockedCell);
			}

			grid.RightClickSelectCell=true;

			// These four handlers are plain assignments, so each replaces any earlier handler on
			// the grid.
			grid.lastRowDownHandler = new EventHandler(AddRowAtEnd);
			grid.ctrlMouseKeyHandler = new EventHandler(InsertRowAbove);
			grid.ctrlBackspaceHandler = new EventHandler(DeleteSelectedRow);
			grid.ctrlYHandler = new EventHandler(DeleteRows);


			// Saved column preferences apply only when VersionNumber is at least 860 and SAUVCOLS
			// is true. The preference key is "LE_" followed by the journal code.
			if (Globals.VersionNumber >= 860)
			{
				if (Convert.ToBoolean(Engine.SEQUENC["SAUVCOLS"]))
				{
					Engine.RaiseLinesEditorPrefApplying(grid);
					grid.PrefUserName = "LE_" + Engine.Journal;
				}
			}


			// Called only after every configured, renamed and hidden column and the preference
			// setup are in place.
			grid.OnStandardColumnsCreated();

			// création menu contextuel
			grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

			// The text of this item is fixed and not passed through Iif_langue. The field keeps it
			// so it can be reached after the menu is built.
			gridMenuItemOne = new ToolStripMenuItem("Sélectionner / désélectionner la ligne");
			gridMenuItemOne.Click += new System.EventHandler(this.ToggleCurrentLine);

			ToolStripMenuItem selectAllItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Sélectionner toutes les lignes", "Select all lines", "Alle Zeilen auswählen"));
			selectAllItem.Click += new System.EventHandler(this.SelectAllLines);

			ToolStripMenuItem deselectAllItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Désélectionner toutes les lignes", "Deselect all lines", "Alle Zeilen abwählen"));
			deselectAllItem.Click += new System.EventHandler(this.DeselectAllLines);

			ToolStripMenuItem invertSelectionItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Inverser la sélection", "Invert selection", "Auswahl umkehren"));
			invertSelectionItem.Click += new System.EventHandler(this.InvertLineSelection);

			gridMenuItemTwo = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Sélectionner une plage de lignes", "Select a range of lines", "Zeilenbereich auswählen"));
			gridMenuItemTwo.Click += new System.EventHandler(this.SelectLineRange);

			grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[]{							  
							 gridMenuItemOne,
							 selectAllItem,
							 deselectAllItem,
							 invertSelectionItem,
							 gridMenuItemTwo});


			grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem exportItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Exporter les lignes", "Export lines", "Zeilen exportieren"));
			// Export is enabled or disabled according to Engine.AllowRounding.
			exportItem.Enabled = Engine.AllowRounding;
			exportItem.Click += new System.EventHandler(this.ExportSelectedLines);

			editMenu = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Coller des lignes", "Paste lines", "Zeilen einfügen"));
			editMenu.Click += new System.EventHandler(this.PasteLines);


			grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[]{
									   exportItem,
									   editMenu});


			grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

			gridMenuItemFive = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Regrouper les lignes", "Group lines", "Zeilen gruppieren"));
			gridMenuItemFive.Click += new System.EventHandler(this.GroupLines);

			columnMenu = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Trier selon la colonne", "Sort by column", "Nach Spalte sortieren"));
			columnMenu.Click += new System.EventHandler(this.SortByGridColumn);


			grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[]{
									   gridMenuItemFive,
									   columnMenu});


			grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

			// MFACT and MFD get two import items, with Tag false and Tag true, both handled by
			// ImportPieceFromDialog, which can tell them apart by Tag. Every other application
			// kind gets only the Tag false item.
			if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
			{
				gridMenuItemSeven = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "HT Calculés par ", "HT calculated by ", "Kalkulierten HT durch ") + " " + (Engine.TypeVA == 0 ? _Divers.Iif_langue(Globals.Langue, "la ligne - ", "the line - ", "der Zeile") : _Divers.Iif_langue(Globals.Langue, "le total - ", "total","über die Total")));
				gridMenuItemSeven.Tag = false;
				gridMenuItemSeven.Click += new System.EventHandler(this.ImportPieceFromDialog);

				gridMenuItemEight = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "HT Calculés par ", "HT calculated by ", "Kalkulierten HT durch ") + " " + (Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase ? _Divers.Iif_langue(Globals.Langue, "la ligne - ", "the line - ", "der Zeile") : _Divers.Iif_langue(Globals.Langue, "le total - ", "total", "über die Total")));
				gridMenuItemEight.Tag = true;
				gridMenuItemEight.Click += new System.EventHandler(this.ImportPieceFromDialog);

				grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] {
									   gridMenuItemSeven,
									   gridMenuItemEight});
			}
			else
			{
				gridMenuItemSeven = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "HT Calculés par ", "HT calculated by ", "Kalkulierten HT durch "));
				gridMenuItemSeven.Tag = false;
				gridMenuItemSeven.Click += new System.EventHandler(this.ImportPieceFromDialog);

				grid.ContextMenuStripGrid.Items.Add(gridMenuItemSeven);
			}

			// Without ForceRecalc, the tax, check, history, lot, compare and country items are
			// added. With ForceRecalc, only the dock toggle is added, at the top.
			if (!ForceRecalc)
			{
				grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

				// The base tax item carries Tag "". Each numbered item carries its number as text,
				// so ApplyValueToRows can tell which tax column it targets.
				gridMenuItemNine = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Colonnes de taxes ", "Tax columns", "Steuerspalten "));
				gridMenuItemNine.Tag = "";
				gridMenuItemNine.Click += new System.EventHandler(this.ApplyValueToRows);

				grid.ContextMenuStripGrid.Items.Add(gridMenuItemNine);

				// Only tax numbers 2 to 4 whose lx_taxe_N column exists in Engine.LIGNES get an
				// item. For English and German the text is rebuilt as "Tax columns N" or
				// "Steuerspalten N". For French the prefix's trailing space plus the added space
				// gives "Colonnes de taxes  2".
				for (int i = 2; i <= 4; i++)
				{
					if (Engine.LIGNES.Columns.Contains("lx_taxe_" + i.ToString()))
					{

						ToolStripMenuItem taxItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Colonnes de taxes ", "Tax columns", "Steuerspalten ") + " " + i.ToString());

						if (Globals.Langue == ApiLangues.E)
						{
							taxItem.Text = string.Format("Tax columns {0}", i);
						}
						else if (Globals.Langue == ApiLangues.D)
						{
							taxItem.Text = string.Format("Steuerspalten {0}", i);
						}

						taxItem.Tag = i.ToString();
						taxItem.Click += new System.EventHandler(this.ApplyValueToRows);

						grid.ContextMenuStripGrid.Items.Add(taxItem);

						// Items 2, 3 and 4 are stored in gridMenuItemTen, copyMenu and
						// gridMenuItemTwelve. A field keeps its previous value when its tax column
						// is missing.
						if (i == 2)
						{
							gridMenuItemTen = taxItem;
						}
						else if (i == 3)
						{
							copyMenu = taxItem;
						}
						else if (i == 4)
						{
							gridMenuItemTwelve = taxItem;
						}
					}
				}

				ToolStripMenuItem checkItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Vérifier les lignes", "Check lines", "Zeilen prüfen"));
				checkItem.Click += new System.EventHandler(this.CheckLinesOption);

				grid.ContextMenuStripGrid.Items.Add(checkItem);


				grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

				gridMenuItemThirteen = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Historique de la pièce", "Document history", "Belegverlauf") + "...");
				gridMenuItemThirteen.Click += new System.EventHandler(this.ShowPieceHistory);

				grid.ContextMenuStripGrid.Items.Add(gridMenuItemThirteen);

				// The lot details item exists only with the "lots" option.
				if (Globals.OptionsValue.Contains("lots"))
				{
					commentMenu = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Détails du lot", "Lot details", "Losdetails"));
					commentMenu.Click += new System.EventHandler(this.ShowLotDetails);

					grid.ContextMenuStripGrid.Items.Add(commentMenu);
				}

				// The compare item is added only when Engine.Type is 4 or less.
				if (Engine.Type <= 4)
				{
					gridMenuItemSixteen = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Comparer", "Compare", "Vergleichen"));
					gridMenuItemSixteen.Click += new System.EventHandler(this.OpenComparison);

					grid.ContextMenuStripGrid.Items.Add(gridMenuItemSixteen);
				}

				// The bulk country item needs a country_of_origin field of string type in
				// FieldListLignes.
				if (Engine.billing.FieldListLignes.ContainsKey("country_of_origin"))
				{
					if (Engine.billing.FieldListLignes["country_of_origin"].IsString)
					{
						gridMenuItemFifteen = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Pays d'origine pour toutes les lignes", "Country of origin for all lines", "Ursprungsland für alle Zeilen"));
						gridMenuItemFifteen.Click += new System.EventHandler(this.ApplyBulkValue);
						grid.ContextMenuStripGrid.Items.Add(gridMenuItemFifteen);
					}
				}
			}
			else
			{
				dockMenu = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Ancrer / détacher", "Dock / undock", "Andocken / lösen"));
				dockMenu.Click += new System.EventHandler(this.ToggleDock);

				// Both are inserted at index 0, so dockMenu ends up first with the separator
				// directly after it.
				grid.ContextMenuStripGrid.Items.Insert(0, new ToolStripSeparator());
				grid.ContextMenuStripGrid.Items.Insert(0, dockMenu);
			}

			// CODESIM controls the details item. 0 or 1 adds no item; 2 or 3 adds it enabled; 4 or
			// more adds it disabled. Convert.ToInt32 throws on a non-numeric value.
			int i_codesim = Convert.ToInt32(Engine.SEQUENC["CODESIM"]);
			if (i_codesim > 1)
			{
				grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

				gridMenuItemFour = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Afficher / masquer les détails", "Show / hide details", "Details ein-/ausblenden"));
				gridMenuItemFour.Enabled = (i_codesim < 4);
				gridMenuItemFour.Click += new System.EventHandler(this.ToggleDetails);

				grid.ContextMenuStripGrid.Items.Add(gridMenuItemFour);
			}

			// The item text is fixed French; Tag holds the localized hint text. Clicking it calls
			// RefreshGridData.
			gridMenuItemEighteen = new ToolStripMenuItem("Ajouter une ligne");
			gridMenuItemEighteen.Tag = _Divers.Iif_langue(Globals.Langue, "Ajouter une nouvelle ligne - Ctrl + Inser", "Add a new row - Ctrl + Inser", "Ajouter une nouvelle ligne");
			gridMenuItemEighteen.Click += new System.EventHandler(this.RefreshGridData);

			grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			grid.ContextMenuStripGrid.Items.Add(gridMenuItemEighteen);

			// UpdateContextMenuState runs each time the menu opens, after all items above exist.
			grid.ContextMenuStripGrid.Opening += new System.ComponentModel.CancelEventHandler(this.UpdateContextMenuState);
		}
	}
}
