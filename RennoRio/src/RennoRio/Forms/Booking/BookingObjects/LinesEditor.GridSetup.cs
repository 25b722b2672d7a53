/*
 * Builds the journal-line grid of the booking editor. It binds the grid to bookingEngine.LIGNES_C,
 * then walks the configured column list, or the default list when none is set. For each entry it
 * records the Enter-key stop chain and, if the user's level and department allow it, adds a column
 * whose kind is chosen by the lowercased source name or by a formula. Formula columns find their
 * compute method by reflection in an assembly loaded from the form's Assemblies table; it is kept
 * in hostAssembly and currentId for later formula columns. After the loop come the mode-4 column
 * group check, the hidden bound columns, the event and key handlers, and the context menu entries.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar.Controls;
using RennoRio.MovableControls.Interfaces;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using RennoRio.MovableControls;
using RennoRio._BaseClasses;
using FieldDescriptor = RennoRio.Engine.Cpta.Tools.FieldDescriptor;
using MercatorApi;
using RennoRio.MovableControls.Tools;
using MercatorController;
using RennoRio.GridPro;
using RennoRio.Engine.Cpta.Tools;

namespace RennoRio.Forms.Booking.BookingObjects
{
	public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
	{

		/// <summary>
		/// The type argument is used only as the Name filter when the formula assembly is looked
		/// up. Everything else comes from bookingEngine, Globals, Mode and the fields of this
		/// class.
		/// </summary>
		private void ConfigureGrid(string type)
		{
			// isSigActive holds only when SEQUENC["Bank"] converts to 1 or less and ENSIGN is
			// true. For example, Bank 1 with ENSIGN true gives true, and Bank 2 gives false
			// whatever ENSIGN is. It controls the sitfi, interloc, branche and total_ht columns
			// below.
			bool isSigActive = Convert.ToInt32(bookingEngine.SEQUENC["Bank"]) <= 1 && Convert.ToBoolean(bookingEngine.SEQUENC["ENSIGN"]);
			// When ENANAL is true and the ParamsMap entry at IndexMfsEdition equals "M",
			// isSigActive is forced to false. In mode 4 that drops sitfi and total_ht, and it
			// always drops interloc and branche.
			bool isFsDecalage = (Convert.ToBoolean(bookingEngine.SEQUENC["ENANAL"]) && Globals.ParamsMap[MercatorOption.IndexMfsEdition] == "M");
			if (isFsDecalage)
			{
				isSigActive = false;
			}
            grid.AllowRupture = false;
            grid.AllowFilter = false;
            // AutoGenerateColumns is off, so only the columns added in this method appear,
            // although LIGNES_C holds more fields. With AllowUserToAddRows off there is no blank
            // new row; rows come through the AddLine and InsertLine delegates set near the end.
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            // The data source is set before any column exists. Columns added later bind by setting
            // DataPropertyName to a lowercased LIGNES_C column name.
            grid.DataSource = bookingEngine.LIGNES_C;
            grid.RemoveDbNullBeforeValidated = true;
            grid.ColumnsSortable = false;
            grid.IgnoreAutoDim = true;
            grid.DelKeyClearCell = true;
            if (editorFont != null)
			{
				grid.DefaultCellStyle.Font = editorFont;
			}
            grid.RowTemplate.Height = rowHeight;
			// When the list is null or empty, the defaults for the current Mode are stored in the
			// gridColumns field itself, so later use of that field sees the same list.
			if (gridColumns == null || gridColumns.Count == 0)
			{
				gridColumns = MovableControls.Column.DefaultColumns(true, Mode);
			}
			// Each entry is processed in list order, and columns are added to the grid in that
			// order.
			foreach (MovableControls.Column movableColumn in gridColumns)
			{
				// The next Enter stop is the first later entry in list order whose Index is
				// greater and that is also an Enter stop. It is not the one with the nearest
				// Index. For Indexes 1, 5, 3 in that order, all Enter stops, column 1 gets 5,
				// column 5 gets none, and column 3 gets none. An entry with no next stop is
				// registered with null.
				if (movableColumn.EnterStop)
				{
					MovableControls.Column nextFocusOnPressEnter = null;
					foreach (MovableControls.Column eachColumn in gridColumns)
					{
						if (eachColumn.Index > movableColumn.Index)
						{
							if (eachColumn.EnterStop)
							{
								nextFocusOnPressEnter = eachColumn;
								break;
							}
						}
					}
					// The descriptor is created on the first Enter-stop column and extended after
					// that. It stays null when no column is an Enter stop, and that decides below
					// whether the Enter-pressed handlers are wired. Entries register here before
					// the filters that follow, so they count even if no grid column is made for
					// them.
					if (enterStopDescriptor == null)
					{
						enterStopDescriptor = new MovableControls.Tools.EnterStopDescriptor(movableColumn, nextFocusOnPressEnter);
					}
					else
					{
						enterStopDescriptor.Add(movableColumn, nextFocusOnPressEnter);
					}
				}
				// All comparisons below use this lowercased name. Grid column names and
				// DataPropertyName values are lowercase too.
				string dbSource = movableColumn.Source.ToLower();
				// An entry goes further only if it has a formula or no grid column is yet named
				// after its source. So a second entry with an already-added source is skipped,
				// while formula entries are never skipped by this check.
				if (!string.IsNullOrEmpty(movableColumn.Formula) || grid.Columns.Contains(dbSource) == false)
				{
                    if (dbSource != "")
                    {
                        // A read-only field in LIGNES_C makes the configuration entry itself
                        // read-only. That changed flag then feeds the ReadOnly expression of
                        // whichever branch builds the column.
                        if (bookingEngine.LIGNES_C.Columns.Contains(dbSource))
                        {
                            if (bookingEngine.LIGNES_C.Columns[dbSource].ReadOnly)
                            {
                                movableColumn.ReadOnly = true;
                            }
                        }
                    }
					// Two gates decide visibility: UserLevel must reach Niveau, and Dept must be
					// visible to the user's department. Failing either adds no column at all.
					// Editability is judged separately with Niveau2 and Dept2. For example,
					// UserLevel 3 with Niveau 2 and Niveau2 5 shows the column read-only.
					int userLevel = Convert.ToInt32(Globals.CurrentUser["UserLevel"]);
					if (userLevel >= movableColumn.Niveau)
					{
						string deptUser = Globals.CurrentUser["Departementgerant"].ToString();
						if (General.IsDeptVisible(deptUser, movableColumn.Dept))
						{
							// A formula takes precedence over every source-name branch below, so a
							// formula entry is always built as a FormulaColumn.
							if (!string.IsNullOrEmpty(movableColumn.Formula))
							{
								string errMsg = string.Format(_Divers.Iif_langue(Globals.Langue, "Erreur en essayant d'insérer la colonne ''{0}''", "Error when adding colunm ''{0}''", "Fout bij toe te voegen kolom ''{0}''") + ":", movableColumn.Formula);
								// The assembly is loaded only while hostAssembly is null and is
								// then reused by every later formula column of this editor. If no
								// row matches, or its Fcs bytes are DBNull, only this column is
								// skipped and hostAssembly stays null, so the next formula column
								// tries the lookup again.
								if (this.hostAssembly == null)
								{
                                    DataRow[] assemblyRows = MovableControls.Tools.MovableStatic.Form.Assemblies.Select(string.Format("Module = '{0}' and Name = '{1}'", Api.UnquoteSql(MovableControls.Tools.MovableStatic.Form.Smodule.PadRight(6)), type));
									if (assemblyRows.Length == 0 || assemblyRows[0]["Fcs"] == DBNull.Value)
									{
										continue;
									}
									// currentId is set from the matched row before the load is
									// attempted, so it may already be set when the load fails.
									currentId = assemblyRows[0]["Namespace"].ToString();
                                    try
                                    {
                                        // A failed load shows a stop dialog with the exception
                                        // message, plus the inner message when there is one. It
                                        // then skips only this column.
                                        hostAssembly = System.Reflection.Assembly.Load((byte[])assemblyRows[0]["Fcs"]);
                                    }
                                    catch (Exception ex )
                                    {
                                        Dialogs.Stop(errMsg + ex.Message + (ex.InnerException != null ? ":" + ex.InnerException.Message : ""));
                                        continue;
                                    }		
								}
                                System.Reflection.MethodInfo objMethInfo = null;
                                try
                                {
                                    // The type name is "RennoRio.ComputedColumns." plus the
                                    // Namespace value from the assembly row. throwOnError is true,
                                    // so a missing type lands in the catch below rather than
                                    // returning null.
                                    Type objType = hostAssembly.GetType("RennoRio.ComputedColumns." + currentId, true, false);
                                    // The method name is "Compute" followed by Xsha1 of the
                                    // formula text, so each formula maps to its own method.
                                    // GetMethod returns null rather than throwing when no public
                                    // method matches, and that value goes to FormulaColumn as is.
                                    objMethInfo = objType.GetMethod("Compute" + Api.Xsha1(movableColumn.Formula));
                                }
                                catch (Exception ex)
                                {
                                    Dialogs.Stop(errMsg + ex.Message + (ex.InnerException != null ? ":" + ex.InnerException.Message : ""));
                                    continue;
                                }
								
								Dialogs2.FormulaColumn newColumn = new Dialogs2.FormulaColumn(movableColumn.Formula, objMethInfo);
                                // The name comes from Api.Ident() instead of the source. That is
                                // why the Contains check at the top of the loop never stops a
                                // formula entry, even when two formulas share a source.
                                newColumn.Name = Api.Ident();
                                newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
								newColumn.Width = (int)movableColumn.Width;
								newColumn.NumericFormat = movableColumn.InputMask;
								// The column is bound only when its source is a LIGNES_C field.
								// Otherwise it stays unbound. In both cases it is read-only.
								if (dbSource != "")
								{
									if (bookingEngine.LIGNES_C.Columns.Contains(dbSource))
									{
										newColumn.DataPropertyName = dbSource;
									}
								}
								newColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
								newColumn.ReadOnly = true;
                                grid.Columns.Add(newColumn);
							}
							else if (dbSource == "comptecg")
							{
								// The cell value is one of three TableToProcess values: WithAux,
								// WithoutAux or Default. Their labels follow Globals.Langue, and
								// DropDownList allows no other typed value.
								DataGridViewComboBoxExColumn newColumn = new DataGridViewComboBoxExColumn();
                                newColumn.Name = "comptecg";
								newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
                                newColumn.DataPropertyName = "comptecg";
								var comboItemList = new List<TorlevikComboItem>();
								comboItemList.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Auxiliaire", "Auxiliary", "Auxiliaire"), TorlevikEnumerations.TableToProcess.WithAux));
								comboItemList.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Général", "General", "Algemeen"), TorlevikEnumerations.TableToProcess.WithoutAux));
								comboItemList.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Par défaut", "Default", "Standaard"), TorlevikEnumerations.TableToProcess.Default));
                                newColumn.DisplayMember = "Label";
                                newColumn.ValueMember = "Value";
								newColumn.DataSource = comboItemList;
								newColumn.Width = (int)movableColumn.Width;
								newColumn.DropDownStyle = ComboBoxStyle.DropDownList;
								// This ReadOnly rule recurs in most branches: the column is locked
								// if the entry is read-only, if UserLevel is below Niveau2, or if
								// Dept2 is not visible to the user's department.
								newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
								grid.Columns.Add(newColumn);
							}
							else if (dbSource == "comptefi")
							{
								// Unlike the librecha branches, this one does not check that
								// LIGNES_C has a comptefi field before binding to it.
								DataGridViewUpperCaseTextBoxColumn newColumn = new DataGridViewUpperCaseTextBoxColumn();
								newColumn.Name = "comptefi";
								newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
								newColumn.Width = (int)movableColumn.Width;
								newColumn.DataPropertyName = "comptefi";
								newColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
								newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
								grid.Columns.Add(newColumn);
							}
							else if (dbSource.StartsWith("librecha") && bookingEngine.LIGNES_C.Columns.Contains(dbSource))
							{
								if (Globals.OptionsValue.Contains(MercatorOption.LibreCha))
								{
									DataGridViewUpperCaseTextBoxColumn newColumn = new DataGridViewUpperCaseTextBoxColumn();
									newColumn.Name = dbSource;
									newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									newColumn.Width = (int)movableColumn.Width;
									newColumn.DataPropertyName = dbSource;
									newColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
									newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
									grid.Columns.Add(newColumn);
								}
							}
							else if (dbSource == "fi_borderau" && bookingEngine.LIGNES_C.Columns.Contains("librecha"))
							{
								if (Globals.OptionsValue.Contains(MercatorOption.LibreCha))
								{
									DataGridViewUpperCaseTextBoxColumn newColumn = new DataGridViewUpperCaseTextBoxColumn();
									newColumn.Name = dbSource;
									newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									newColumn.Width = (int)movableColumn.Width;
									newColumn.DataPropertyName = "librecha";
									newColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
									newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
									grid.Columns.Add(newColumn);
								}
							}
							else if (dbSource == "fi_vectradi" && bookingEngine.LIGNES_C.Columns.Contains("librecha"))
							{
								if (Globals.OptionsValue.Contains(MercatorOption.LibreCha))
								{
									DataGridViewUpperCaseTextBoxColumn newColumn = new DataGridViewUpperCaseTextBoxColumn();
									newColumn.Name = dbSource;
									newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									newColumn.Width = (int)movableColumn.Width;
									newColumn.DataPropertyName = "librecha";
									newColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
									newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
									grid.Columns.Add(newColumn);
								}
							}
							else if (dbSource == "cache")
							{
								DataGridViewHidableButtonXColumn newColumn = new DataGridViewHidableButtonXColumn();
                                newColumn.Name = "cache";
								newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
								newColumn.Image = Dialogs2.Resources2._catch;
								newColumn.Width = (int)movableColumn.Width;
								int index = grid.Columns.Add(newColumn);
								newColumn.BeforeCellPaint -= RefreshButtonBeforePaint;
								newColumn.BeforeCellPaint += RefreshButtonBeforePaint;
							}
							else if (Globals.OptionsValue.Contains(MercatorOption.LibreCha) && dbSource.StartsWith(SigGenericMask) && bookingEngine.LIGNES_C.Columns.Contains(dbSource.Replace("cache", "sig")))
							{
								DataGridViewHidableButtonXColumn newColumn = new DataGridViewHidableButtonXColumn();
                                newColumn.Name = dbSource;
								newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
								newColumn.Image = Dialogs2.Resources2._catch;
								newColumn.Width = (int)movableColumn.Width;
								int index = grid.Columns.Add(newColumn);
								newColumn.BeforeCellPaint -= RefreshPairedButtonBeforePaint;
								newColumn.BeforeCellPaint += RefreshPairedButtonBeforePaint;
							}
							else if (Globals.OptionsValue.Contains(MercatorOption.LibreCha) && dbSource == "cachesig" && bookingEngine.LIGNES_C.Columns.Contains("sigcad"))
							{
								DataGridViewHidableButtonXColumn newColumn = new DataGridViewHidableButtonXColumn();
								newColumn.Name = "cachesig";
								newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
								newColumn.Image = Dialogs2.Resources2._catch;
								newColumn.Width = (int)movableColumn.Width;
								int index = grid.Columns.Add(newColumn);
								newColumn.BeforeCellPaint -= RefreshImageOnlyBeforePaint;
								newColumn.BeforeCellPaint += RefreshImageOnlyBeforePaint;
							}
							else if (Globals.OptionsValue.Contains(MercatorOption.LibreCha) && dbSource == "foretlib" && bookingEngine.LIGNES_C.Columns.Contains("librecha"))
							{
								DataGridViewHidableButtonXColumn newColumn = new DataGridViewHidableButtonXColumn();
								newColumn.Name = "foretlib";
								newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
								newColumn.Image = Dialogs2.Resources2._catch;
								newColumn.Width = (int)movableColumn.Width;
								int index = grid.Columns.Add(newColumn);
								newColumn.BeforeCellPaint -= RefreshLinkButtonBeforePaint;
								newColumn.BeforeCellPaint += RefreshLinkButtonBeforePaint;
							}
							else if (dbSource == "lettrage")
							{
								if (Mode != 4 || (! (Convert.ToInt32(bookingEngine.SEQUENC["Bank"]) > 1) || Convert.ToInt32(bookingEngine.SEQUENC["Bank"]) == 6))
								{
									DataGridViewHidableButtonXColumn newColumn = new DataGridViewHidableButtonXColumn();
                                    newColumn.Name = "lettrage";
									newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									newColumn.Image = Dialogs2.Resources2.lettrage;
									newColumn.Width = (int)movableColumn.Width;
									int index = grid.Columns.Add(newColumn);
									newColumn.BeforeCellPaint -= UpdateEnabledFromRowFlags;
									newColumn.BeforeCellPaint += UpdateEnabledFromRowFlags;
								}
							}
							else if (dbSource == "encoursc")
							{
								// Same rule as lettrage. The column added is a plain unbound,
								// read-only text column, so its cells are not filled from
								// LIGNES_C.
								if (Mode != 4 || (! (Convert.ToInt32(bookingEngine.SEQUENC["Bank"]) > 1) || Convert.ToInt32(bookingEngine.SEQUENC["Bank"]) == 6))
								{
                                    grid.Columns.Add("encoursc", Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF));
                                    grid.Columns["encoursc"].Width = (int)movableColumn.Width;
                                    grid.Columns["encoursc"].ReadOnly = true;
                                    grid.Columns["encoursc"].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
								}
							}
							else if (dbSource == "libelle")
							{
								// The column is bound but read-only and drawn in gray, so the
								// description is shown and cannot be typed here.
								int indexLib = grid.Columns.Add("libelle", Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF));
                                grid.Columns["libelle"].Width = (int)movableColumn.Width;
                                grid.Columns["libelle"].DataPropertyName = "libelle";
                                grid.Columns["libelle"].ReadOnly = true;
                                grid.Columns["libelle"].DefaultCellStyle.ForeColor = Color.Gray;
                                grid.Columns["libelle"].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
							}
							else if (Globals.OptionsValue.Contains(MercatorOption.LibreCha) && dbSource.StartsWith(SigGenericMask + "cache") && bookingEngine.LIGNES_C.Columns.Contains(dbSource))
							{
                                grid.Columns.Add(dbSource, Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF));
                                grid.Columns[dbSource].Width = (int)movableColumn.Width;
                                grid.Columns[dbSource].DataPropertyName = dbSource;
                                grid.Columns[dbSource].ReadOnly = true;
                                grid.Columns[dbSource].DefaultCellStyle.ForeColor = Color.Gray;
                                grid.Columns[dbSource].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
							}
							else if (Globals.OptionsValue.Contains(MercatorOption.LibreCha) && dbSource == "foretsig" && bookingEngine.LIGNES_C.Columns.Contains(dbSource))
							{
                                grid.Columns.Add(dbSource, Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF));
                                grid.Columns[dbSource].Width = (int)movableColumn.Width;
                                grid.Columns[dbSource].DataPropertyName = dbSource;
                                grid.Columns[dbSource].ReadOnly = true;
                                grid.Columns[dbSource].DefaultCellStyle.ForeColor = Color.Gray;
                                grid.Columns[dbSource].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
							}
							else if (Globals.OptionsValue.Contains(MercatorOption.LibreCha) && dbSource == Dialogs2.StringPool.GetString(213640) && bookingEngine.LIGNES_C.Columns.Contains(dbSource))
							{
                                grid.Columns.Add(dbSource, Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF));
                                grid.Columns[dbSource].Width = (int)movableColumn.Width;
                                grid.Columns[dbSource].DataPropertyName = dbSource;
                                grid.Columns[dbSource].ReadOnly = true;
                                grid.Columns[dbSource].DefaultCellStyle.ForeColor = Color.Gray;
                                grid.Columns[dbSource].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
							}
							else if (dbSource == "mnt")
							{
								// The amount column uses Globals.PictBase for display, and
								// Increment 0.
								DataGridViewDoubleTextBoxColumn newColumn = new DataGridViewDoubleTextBoxColumn();
                                newColumn.Name = "mnt";
								newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
								newColumn.Width = (int)movableColumn.Width;
								newColumn.DisplayFormat = Globals.PictBase;
								newColumn.DataPropertyName = "mnt";
								newColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
								newColumn.Increment = 0;
								newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
								// MinValue is 0 in every mode except 3, so only mode 3 accepts
								// negative amounts in this column. Keys the column refuses go to
								// HandleAmountKeyRefused.
								if (Mode != 3)
								{
									newColumn.MinValue = 0;
								}
								newColumn.KeyPressedRefused += new KeyPressedRefusedHandler(HandleAmountKeyRefused);
								int index = grid.Columns.Add(newColumn);
							}
							else if (dbSource == "sens")
							{
                                // As in the comptecg list, the first argument of each item is the
                                // shown text and the second the stored value. Debit and credit
                                // display Globals.DebitSign and Globals.CreditSign and store
                                // "Débit" or "Crédit".
                                DataGridViewComboBoxExColumn newColumn = new DataGridViewComboBoxExColumn();
                                newColumn.Name = "sens";
								newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
								newColumn.DataPropertyName = "sens";
								var comboItemList = new List<TorlevikComboItem>();
								comboItemList.Add(new TorlevikComboItem(Globals.DebitSign, "Débit"));
								comboItemList.Add(new TorlevikComboItem(Globals.CreditSign, "Crédit"));
								newColumn.DisplayMember = "Label";
								newColumn.ValueMember = "Value";
								newColumn.DataSource = comboItemList;
								newColumn.Width = (int)movableColumn.Width;
								newColumn.DropDownStyle = ComboBoxStyle.DropDownList;
								newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
								int index = grid.Columns.Add(newColumn);
							}
							else if (dbSource == "sitfi")
							{
								// The sitfi column is kept in the comboColumn field so other
								// members can reach it later. No item source is set here. DropDown
								// style lets the user type text as well as pick an item.
								if (Mode != 4 || isSigActive)
								{
                                    comboColumn = new DataGridViewComboBoxExColumn();
                                    comboColumn.Name = "sitfi";
									comboColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									comboColumn.DataPropertyName = "sitfi";
									comboColumn.DisplayMember = "itemdesc";
									comboColumn.ValueMember = "valeur";
									comboColumn.Width = (int)movableColumn.Width;
									comboColumn.DropDownStyle = ComboBoxStyle.DropDown;
                                    comboColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
									grid.Columns.Add(comboColumn);
								}
							}
							else if (dbSource == "interloc")
							{
								// Interloc exists only in mode 4 with isSigActive. Its three
								// localized labels are split on commas and numbered in order as
								// short values from 1. In English that gives 1 My self, 2 Him, 3
								// Them.
								if (Mode == 4 && isSigActive)
								{
                                    DataGridViewComboBoxExColumn newColumn = new DataGridViewComboBoxExColumn();
                                    newColumn.Name = "interloc";
									newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									newColumn.DataPropertyName = "interloc";
									var comboItemList = new List<TorlevikComboItem>();
									short i = 1;
									string[] itemsString = MercatorApi.Api.Iif_langue(Globals.Langue, "A moi,A lui,A eux", "My self,Him,Them", "Aan mij,Aan hem,Aan ze").Split(',');
									foreach (string currItemString in itemsString)
									{
										comboItemList.Add(new TorlevikComboItem(currItemString, i));
										i++;
									}
                                    newColumn.DisplayMember = "itemdesc";
                                    newColumn.ValueMember = "valeur";
									newColumn.DataSource = comboItemList;
									newColumn.Width = (int)movableColumn.Width;
									newColumn.DropDownStyle = ComboBoxStyle.DropDownList;
                                    newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
									int index = grid.Columns.Add(newColumn);
								}
							}
							else if (dbSource == "branche")
							{
								// Branche offers two items whose text and value are the same
								// strings: int.MinValue as text, "-2147483648", and "0".
								if (Mode == 4 && isSigActive)
								{
                                    DataGridViewComboBoxExColumn newColumn = new DataGridViewComboBoxExColumn();
                                    newColumn.Name = "branche";
									newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									newColumn.DataPropertyName = "branche";
									var comboItemList = new List<TorlevikComboItem>();
									comboItemList.Add(new TorlevikComboItem(int.MinValue.ToString(), int.MinValue.ToString()));
									comboItemList.Add(new TorlevikComboItem("0", "0"));
									newColumn.DisplayMember = "itemdesc";
									newColumn.ValueMember = "valeur";
									newColumn.DataSource = comboItemList;
									newColumn.Width = (int)movableColumn.Width;
									newColumn.DropDownStyle = ComboBoxStyle.DropDownList;
                                    newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
									int index = grid.Columns.Add(newColumn);
								}
							}
							else if (dbSource == "total_ht")
							{
								// Shown under the same condition as sitfi. It is built like mnt,
								// with a minimum of 0 except in mode 3, but with no refused-key
								// handler.
								if (Mode != 4 || isSigActive)
								{
									DataGridViewDoubleTextBoxColumn newColumn = new DataGridViewDoubleTextBoxColumn();
                                    newColumn.Name = "total_ht";
									newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									newColumn.Width = (int)movableColumn.Width;
									newColumn.DisplayFormat = Globals.PictBase;
									newColumn.DataPropertyName = "total_ht";
									newColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
									newColumn.Increment = 0;
									newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
									if (Mode != 3)
									{
										newColumn.MinValue = 0;
									}
                                    grid.Columns.Add(newColumn);
								}
							}
							else if (dbSource == "devise")
							{
								// This branch checks Globals.MercatorOptions, while the others
								// check Globals.OptionsValue.
								if (Globals.MercatorOptions.Contains(MercatorOption.LibreCha))
								{
									// Kept in the buttonColumn field. Its paint handler is
									// EnableIfAnyFlagChecked, removed and added again so it is
									// subscribed once.
									buttonColumn = new DataGridViewHidableButtonXColumn();
                                    buttonColumn.Name = "devise";
									buttonColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									buttonColumn.Image = Dialogs2.Resources2.AnalysisIcon;
									buttonColumn.Width = (int)movableColumn.Width;
									grid.Columns.Add(buttonColumn);
									buttonColumn.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(EnableIfAnyFlagChecked);
									buttonColumn.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(EnableIfAnyFlagChecked);
									// enterStopKey is parsed from the eurobase parameter only when
									// that key exists and is not empty. Otherwise the field keeps
									// whatever value it already held.
									if (Globals.ParamsMap.ContainsKey("eurobase"))
									{
										if (Globals.ParamsMap["eurobase"] != "")
										{
											enterStopKey = _Divers.ParseKeys(Globals.ParamsMap["eurobase"]);
										}
                                    }
                                }
                            }
                            else if (dbSource == "montantdev")
							{
								// Montantdev is built only for Modes above 2. When InputMask is
								// empty the display format falls back to "###,##0.00".
								if (Mode > 2)
								{
									DataGridViewDoubleTextBoxColumn newColumn = new DataGridViewDoubleTextBoxColumn();
                                    newColumn.Name = "montantdev";
									newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
									newColumn.Width = (int)movableColumn.Width;
									newColumn.DisplayFormat = movableColumn.InputMask == "" ? "###,##0.00" : movableColumn.InputMask;
									newColumn.DataPropertyName = "montantdev";
									newColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
									newColumn.Increment = 0;
									newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
									// Unlike mnt, MinValue is 0 in every mode. Refused keys go to
									// CopyRowAboveOnSpace.
									newColumn.MinValue = 0;
									newColumn.KeyPressedRefused += new KeyPressedRefusedHandler(CopyRowAboveOnSpace);
									grid.Columns.Add(newColumn);
								}
							}
							else if (dbSource != "quantite" || Mode > 2)
							{
								if (dbSource != "")
								{
									if (bookingEngine.LIGNES_C.Columns.Contains(dbSource))
									{
										// Field metadata is looked up by the uppercased source
										// name. Which CreateColumn form is used follows this
										// order: a SqlQuery first, then string fields with their
										// length, then the mask alone.
										FieldDescriptor fieldInfo = Globals.EngineCptaInstance.FieldListLignes[dbSource.ToUpper()];
										DataGridViewColumn newColumn;
										if (!string.IsNullOrEmpty(movableColumn.SqlQuery))
										{
											newColumn = RennoRio.Forms.Sig.SigGrids.UserDefined.CreateColumn(grid, bookingEngine.LIGNES_C.Columns[dbSource], movableColumn.InputMask, fieldInfo.Length, movableColumn.SqlQuery, fieldInfo.Xtype);
										}
										else if (fieldInfo.IsString)
										{
											newColumn = RennoRio.Forms.Sig.SigGrids.UserDefined.CreateColumn(grid, bookingEngine.LIGNES_C.Columns[dbSource], movableColumn.InputMask, fieldInfo.Length);
										}
										else
										{
											newColumn = RennoRio.Forms.Sig.SigGrids.UserDefined.CreateColumn(grid, bookingEngine.LIGNES_C.Columns[dbSource], movableColumn.InputMask);
										}
										// This branch does not call grid.Columns.Add itself. It
										// only sets access, header, width and alignment on the
										// returned column, and only when that column is not null.
										if (newColumn != null)
										{
											newColumn.ReadOnly = (movableColumn.ReadOnly || userLevel < movableColumn.Niveau2 || ! General.IsDeptVisible(deptUser, movableColumn.Dept2));
											newColumn.HeaderText = Api.Iif_langue(Globals.Langue, movableColumn.TextD, movableColumn.TextE, movableColumn.TextN, movableColumn.TextF);
											newColumn.Width = (int)movableColumn.Width;
											newColumn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)movableColumn.Alignment;
										}
									}
								}
							}
						}
					}
				}
			}
			// In mode 4, sitfi needs branche, interloc and total_ht. Each missing column raises
			// its own stop message. If any is missing, sitfi and the others that exist are all
			// removed. For example, with sitfi and interloc present but branche missing, one
			// message appears and sitfi, interloc and any total_ht are removed.
			if (Mode == 4)
			{
				if (grid.Columns.Contains("sitfi"))
				{
					bool columnNiveau3Bug = false;
					if (! grid.Columns.Contains("branche"))
					{
						columnNiveau3Bug = true;
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le bordereau est mal configuré, la colonne ", "Incorrect bordereau configuration, the column: ", "Het document is foutief, de kolom ") + Dialogs2.StringPool.GetString(1437703));
					}
					if (! grid.Columns.Contains("interloc"))
					{
						columnNiveau3Bug = true;
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le bordereau est mal configuré, la colonne ", "Incorrect bordereau configuration, the column: ", "Het document is foutief, de kolom ") + Dialogs2.StringPool.GetString(1437730));
					}
					if (! grid.Columns.Contains("total_ht"))
					{
						columnNiveau3Bug = true;
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le bordereau est mal configuré, la colonne ", "Incorrect bordereau configuration, the column: ", "Het document is foutief, de kolom ") + Dialogs2.StringPool.GetString(1437757));
					}
					if (columnNiveau3Bug)
					{
                        grid.Columns.Remove("sitfi");
						if (grid.Columns.Contains("interloc"))
						{
                            grid.Columns.Remove("interloc");
						}
						if (grid.Columns.Contains("branche"))
						{
                            grid.Columns.Remove("branche");
						}
						if (grid.Columns.Contains("total_ht"))
						{
                            grid.Columns.Remove("total_ht");
						}
					}
				}
			}
			// These columns are bound but invisible. Their row values can be read through grid
			// cells by column name. Sigkanji is added only in mode 3, and the other six always.
			int indexSpecial = grid.Columns.Add("special", "special");
            grid.Columns["special"].DataPropertyName = "special";
            grid.Columns["special"].Visible = false;
			if (Mode == 3)
			{
				int indexKanj = grid.Columns.Add("sigkanji", "sigkanji");
				grid.Columns["sigkanji"].DataPropertyName = "sigkanji";
				grid.Columns["sigkanji"].Visible = false;
			}
			int indexSigble = grid.Columns.Add("sigble", "sigble");
            grid.Columns["sigble"].DataPropertyName = "sigble";
            grid.Columns["sigble"].Visible = false;
			int indexInvent = grid.Columns.Add("invent", "invent");
            grid.Columns["invent"].DataPropertyName = "invent";
            grid.Columns["invent"].Visible = false;
			int indexFoudec = grid.Columns.Add("foudec", "foudec");
            grid.Columns["foudec"].DataPropertyName = "foudec";
            grid.Columns["foudec"].Visible = false;
			int indexSigcon = grid.Columns.Add("sigcon", "sigcon");
            grid.Columns["sigcon"].DataPropertyName = "sigcon";
            grid.Columns["sigcon"].Visible = false;
			int indexLcletran = grid.Columns.Add("lcletran", "lcletran");
            grid.Columns["lcletran"].DataPropertyName = "lcletran";
            grid.Columns["lcletran"].Visible = false;
			// With the LibreCha option, each of libres1 to libres9 gets a hidden bound column only
			// if LIGNES_C has it. A table with libres1 and libres3 gives exactly two columns.
			if (Globals.OptionsValue.Contains(MercatorOption.LibreCha))
			{
				for (int index = 1; index <= 9; index++)
				{
					if (bookingEngine.LIGNES_C.Columns.Contains("libres" + index.ToString()))
					{
						int indexLibres = grid.Columns.Add("libres" + index.ToString(), "libres" + index.ToString());
						grid.Columns["libres" + index.ToString()].DataPropertyName = "libres" + index.ToString();
						grid.Columns["libres" + index.ToString()].Visible = false;
					}
				}
			}
			// Grid-level events are subscribed once the columns exist. Unlike the column paint
			// handlers above, these are not removed before being added.
			grid.DataError += HandleGridDataError;
			grid.CellPainting += HighlightFlaggedCell;
			grid.CellFormatting += FormatCellDisplay;
			grid.CellEnter += HandleCellClick;
			grid.CellValidated += RaiseCellEnterPressed;
			// The Enter-pressed validation delegate is set only when some column is an Enter stop.
			// The EnterPressed event further needs the descriptor's dicoColumns to be non-null.
			if (enterStopDescriptor != null)
			{
				grid.CellValidatedForEnterPressed = new DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(HandleEnterPressed);
			}
			grid.CellValueChanged += RememberClickedColumn;
			grid.CellSuperClick += HandleCellSuperClick;
            grid.EditingControlShowing += HandleEditingControlShowing;
            grid.Enter += OnGridEnterOnce;
			if (enterStopDescriptor != null && enterStopDescriptor.dicoColumns != null)
			{
				grid.EnterPressed += HandleEnterPressed;
			}
            grid.KeyDown += HandleShortcutKeys;
            grid.SuperKeyDown += HandleGridKeyDown;
			// RightClickSelectCell is set, and the grid's own key and mouse gesture delegates are
			// pointed at the row operations AddLine, InsertLine, RemoveLine and DeleteAllLines.
			grid.RightClickSelectCell = true;
			grid.lastRowDownHandler = new EventHandler(AddLine);
			grid.ctrlMouseKeyHandler = new EventHandler(InsertLine);
			grid.ctrlBackspaceHandler = new EventHandler(RemoveLine);
			grid.ctrlYHandler = new EventHandler(DeleteAllLines);
			// OnStandardColumnsCreated runs after every visible and hidden column is in place. The
			// menu entries below are appended after the items the grid's menu already holds,
			// starting with a separator.
			grid.OnStandardColumnsCreated();
			grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

			// Menu items kept in fields, such as linesMenuItem1 and linesMenuItem2, stay reachable
			// from ContextMenuOpening and other members. This item's text is French only, while
			// its neighbours are localized.
			this.linesMenuItem1 = new ToolStripMenuItem("Changer le libelle d'un ecriture(s)");
			this.linesMenuItem1.Click += ToggleCurrentRow;
			var changeSelectedCurrency = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Changer devise(s)...", "Change currency/currencies...", "Verander betaalmiddel(en)..."));
			changeSelectedCurrency.Click += CheckAllRows;

			var changeSelectedCost = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Changer imputation(s)...", "Change costs attribute/attributes...", "Imputatie(s) wijzigen..."));
			changeSelectedCost.Click += UncheckAllRows;
			var editKeyfigure = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Modifier les statistiques...", "Modify keyfigures...", "Wijzig sleutelcijfers..."));
			editKeyfigure.Click += InvertAllRows;
			// The labels come from pooled strings, one per language, chosen by Globals.Langue like
			// the literal labels.
			linesMenuItem2 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(862011), Dialogs2.StringPool.GetString(862040), Dialogs2.StringPool.GetString(862075)));
			linesMenuItem2.Click += CheckRowsBetween;
			grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] {linesMenuItem1, changeSelectedCurrency, changeSelectedCost, editKeyfigure, linesMenuItem2});
			int indexSepCol = grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			var changeSelectedDescription = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Changer libelle d'écriture(s)...", "Change the description of selected journal entries...", "Beschrijving van de boekingsregels wijzigen..."));
			changeSelectedDescription.Click += CopyLines;
			lineMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Changer libelle des écritures auxilaires...", "Change description of selected entries...", "Beschrijving van de boekingsregels wijzigen..."));
			lineMenuItem.Click += EditLine;
			lineSubMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1437776), Dialogs2.StringPool.GetString(1437817), Dialogs2.StringPool.GetString(1437864)));
			lineSubMenuItem.Click += InsertLoadedLine;
			grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] {changeSelectedDescription, lineMenuItem, lineSubMenuItem});
			grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			addLineMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1437909), Dialogs2.StringPool.GetString(1437938), Dialogs2.StringPool.GetString(1437975)));
			addLineMenuItem.Click += ImportPiece;
			insertLineMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1438010), Dialogs2.StringPool.GetString(1438055), Dialogs2.StringPool.GetString(1438102)));
			insertLineMenuItem.Click += ImportFromList;
			grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] {addLineMenuItem, insertLineMenuItem});
			// The import item is created only when VersionNumber is 860 or more. Otherwise this
			// method leaves importMenuItem unassigned.
			if (Globals.VersionNumber >= 860)
			{
				importMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Changer compte financier...", "Change finance account...", "Financiële rekening wijzigen..."));
                importMenuItem.Click += OnImportClick;
				int indexdac = grid.ContextMenuStripGrid.Items.Add(importMenuItem);
			}
			int indexSepAdd = grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			deleteLineMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Imputation analytique..."," Cost allocation...", "Toewijzing kosten arrangeren..."));
			deleteLineMenuItem.Click += OpenBookingSearch;
			int indexAna = grid.ContextMenuStripGrid.Items.Add(deleteLineMenuItem);
			// The matching item is offered only when the lettrage column was added, which depends
			// on Mode and Bank as described above.
			if (grid.Columns.Contains("lettrage"))
			{
				checkMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Lettrage...", "Matching...", "Letteren..."));
				checkMenuItem.Click += ApplyCheckedRow;
				int indexLet = grid.ContextMenuStripGrid.Items.Add(checkMenuItem);
			}
			// The shown text is French only, and the localized description is stored in Tag.
			columnMenuItem = new ToolStripMenuItem("Colonnes choisies");
			columnMenuItem.Tag = _Divers.Iif_langue(Globals.Langue, "Activer / Désactiver les colonnes sélectionnées", "Enable / Disable the columns selected", "Activeren/Deactiveren de geselecteerde kolom");
			columnMenuItem.Click += RefreshLines;
			grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			int indexAct = grid.ContextMenuStripGrid.Items.Add(columnMenuItem);
			// The Opening handler is wired last, after every item it may look at exists.
			grid.ContextMenuStripGrid.Opening += ContextMenuOpening;
		}
	}
}
