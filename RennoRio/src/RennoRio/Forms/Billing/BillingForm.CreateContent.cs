/*
 * Builds the billing window when it loads, using layout rows read from the database. It runs a
 * filtered query for the module's tabs. If that query returns no tab rows, it works out three
 * flags and reloads through LoadBillingData. It then creates one page and tab item for each row,
 * with layout suspended until every page is docked. Outside parametrisation mode it goes through
 * the movable controls gathered in Controls2 and wires each one to the engine's fields and
 * handlers. In Normal mode it then sets the icon, title, currency, VAT combo and button states
 * from engine state, runs any load customizer, raises the loaded event and puts every control into
 * user mode.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Dialogs2;

using MercatorApi;
using MercatorConverter;
using StringConverter = MercatorConverter.StringConverter;
using MercatorPayTerm;

using RennoRio._BaseClasses;
using RennoRio.BarcodeTerm;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Forms.Billing.BillingObjects;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

using DevComponents.DotNetBar.Validator;

#endregion

namespace RennoRio.Forms.Billing
{
    public partial class BillingForm
    {
        /// <summary>
        /// Load handler whose work depends on formMode. Normal mode gets the full document setup,
        /// Param mode gets the layout designer setup, and any other mode gets the controls but none
        /// of the per-control wiring. A null result from either data load returns early and leaves
        /// the form unbuilt.
        /// </summary>
        private void BillingFormLoad(object sender, EventArgs e)
            {
            // The filter starts from the device status text for the module; the second argument
            // tells GetDeviceStatus whether the form is in Param mode.
            string filter = _Divers.GetDeviceStatus(StringPool.GetString(4744) + moduleName, formMode == BillingFormMode.Param);
            // Per-user restrictions are only appended outside Param mode, so the layout designer
            // sees every tab regardless of the current user.
            if (formMode != BillingFormMode.Param)
                {
                if (Globals.CurrentUser["REFER1"].ToString() != "")
                    {
                    // Single quotes are doubled because the department value is concatenated
                    // straight into the SQL text; for example A'B becomes A''B.
                    filter += StringPool.GetString(938914) + Globals.CurrentUser["REFER1"].ToString().Replace("'", "''") + StringPool.GetString(938969);
                    }
                // A user level (column named by pooled string 24437) below 99 adds a level
                // restriction; at 99 or above no level clause is added.
                if (Convert.ToInt32(Globals.CurrentUser[StringPool.GetString(24437)]) < 99)
                    {
                    filter += StringPool.GetString(938990) + Globals.CurrentUser[StringPool.GetString(24437)].ToString() + StringPool.GetString(16911);
                    }
                // When this boolean user flag is false, an extra clause is appended to the filter.
                if (!Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(739805)]))
                    {
                    filter += StringPool.GetString(939019);
                    }
                // Same pattern for a second boolean user flag: false appends a further clause.
                if (!Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(739792)]))
                    {
                    filter += StringPool.GetString(939052);
                    }
                }

            // The filter is wrapped into the full command. Normal mode appends a second statement,
            // whose result is the Tables[1] read just below.
            string commande = StringPool.GetString(939085) + filter + StringPool.GetString(939609);
            if (formMode == BillingFormMode.Normal)
                {
                commande += StringPool.GetString(939644);
                }

            // @Module is bound to moduleName as a Char parameter; only the filter text is built by
            // concatenation.
            DataSet dataSetCanceled = Api.Zselect(Globals.RepDataValue, commande, new MercatorSqlParam("@Module", moduleName, SqlDbType.Char));
            if (dataSetCanceled == null)
                {
                return;
                }

            if (formMode == BillingFormMode.Normal)
                {
                // Copy gives assemblyTable its own DataTable, so it is unaffected when
                // dataSetCanceled is replaced by LoadBillingData further down.
                assemblyTable = dataSetCanceled.Tables[1].Copy();
                }
            else
                {
                assemblyTable = null;
                }

            bool isAvoir;
			bool isAvoirOBox;
            bool isAvoirSaisi;
			// No tab rows came back, so three flags are derived and passed to LoadBillingData,
			// whose dataset replaces the first one for the rest of the method.
			if (dataSetCanceled.Tables[0].Rows.Count == 0)
				{
                    if (formMode == BillingFormMode.Normal)
                    {
                        // In Normal mode the three flags come directly from the engine's SEQUENC
                        // row.
                        isAvoir = Convert.ToBoolean(engine.SEQUENC["ISAVOIR"]);
                        isAvoirOBox = Convert.ToBoolean(engine.SEQUENC["ISAVOIROBOX"]);
                        isAvoirSaisi = Convert.ToBoolean(engine.SEQUENC[StringPool.GetString(142796)]);
                    }
                    else
                    {
					    // PadRight(3) guarantees at least three characters, so Substring(1) below
					    // cannot run past the end on a short or empty lookup result.
					    string niveauIsCanceledIsReadOnly = MercatorController.xFunctions.
						    xLookUpString("MERCATOR$TYPIMPR", StringPool.GetString(23601), moduleName.Substring(1), StringPool.GetString(1344504)).PadRight(3);

                        // The first character, everything after the first character, and the last
                        // character are each compared with the same pooled string to give the
                        // three flags.
                        isAvoir = (niveauIsCanceledIsReadOnly.StartsWith(StringPool.GetString(81429)));
                        isAvoirOBox = (niveauIsCanceledIsReadOnly.Substring(1) == StringPool.GetString(81429));
					    isAvoirSaisi = (niveauIsCanceledIsReadOnly.EndsWith(StringPool.GetString(81429)));
                    }
                    // The same command is passed along with the flags. A null result aborts the
                    // load exactly like the first query.
                    dataSetCanceled = LoadBillingData(formTypeCode, moduleName, commande, isAvoir, isAvoirOBox, isAvoirSaisi);
					if (dataSetCanceled == null)
					{
						return;
					}
				}

            //===========================
            // Debut du layout complet
            SuspendLayout();
            // Double buffering is turned on before the pages are built, while layout is suspended.
            DoubleBuffered = true;

            if (formMode == BillingFormMode.Param)
                {
                //=================================
                // on initialise l'icone idoine
                // dans le module en parametrage
                //=================================
                accentButton.Visible = false;
                // resourceName is a format string: placeholder {0} receives the icon name and {1}
                // receives formTypeCode to form the manifest resource name.
                Assembly assembly = Assembly.GetExecutingAssembly();
                string resourceName = StringPool.GetString(1344758);
                string iconName;

                // The module prefix is checked first. The second icon needs the option, the
                // MERCATOR$TYPIMPR lookup flag and a formTypeCode of 4 or less; otherwise the
                // default icon is used.
                if (moduleName.StartsWith(StringPool.GetString(113909)))
                    {
                    iconName = StringPool.GetString(305581);
                    }
                else if (Globals.OptionsValue.Contains(StringPool.GetString(142787))
                         && MercatorController.xFunctions.xLookUpBool("MERCATOR$TYPIMPR", StringPool.GetString(94174), moduleName.Substring(1), StringPool.GetString(142796))
                         && formTypeCode <= 4)
                    {
                    iconName = StringPool.GetString(142796);
                    }
                else
                    {
                    iconName = StringPool.GetString(305588);
                    }
                this.Icon = new Icon(assembly.GetManifestResourceStream(string.Format(resourceName, iconName, formTypeCode)));
                }

            // Each row of Tables[0] becomes one tab, in row order, so the first row always ends up
            // as the initially selected tab.
            foreach (DataRow dataRow in dataSetCanceled.Tables[0].Rows)                          // tabulation
                {
                IMovableTabPage page;
                // A plain BillingPage is used when the version is below 870, in Param mode, or
                // when FLOWDIRECT is blank. Otherwise a flow page is built from the row's
                // direction and padding.
                if (Globals.MercatorVersion < 870 || formMode == BillingFormMode.Param
                    || dataRow["FLOWDIRECT"].ToString().TrimEnd() == "")
                    {
                    page = new BillingPage(this, formMode == BillingFormMode.Param);
                    }
                else
                    {
                    page = new MovablePageFlow(dataRow["FLOWDIRECT"].ToString(), StringConverter.ToPadding(dataRow["PADDING"].ToString()));
                    }

                // Each page's layout stays suspended until the docking loop near the end of this
                // method resumes it.
                page.SuspendLayout();

                page.Location = new Point(10, 100);
                // Pages are named "___" plus NUMER2 and tabs "TAB___" plus NUMER2; the ORGANNIF
                // match further down relies on this tab name prefix.
                page.Name = "___" + dataRow["NUMER2"].ToString().Trim();
                page.Size = new Size(Convert.ToInt32(dataRow["TLARGEUR"]), Convert.ToInt32(dataRow["THAUTEUR"]));

                // Every page is added to the form; only outside Param mode is it also registered
                // as a touch control.
                Controls.Add((Control)page);
                if (formMode != BillingFormMode.Param)
                    {
                    TouchControls.Add((Control)page);
                    }

                BillingTabItem tabItem = new BillingTabItem(componentContainer, page, formMode);

                tabItem.Name = "TAB___" + dataRow["NUMER2"].ToString().Trim();

                // Four language texts are stored on the tab item, and Iif_langue picks the one
                // matching Globals.Langue for the visible text.
                tabItem._textF = dataRow["TRESUMF"].ToString().Trim();
                tabItem._textN = dataRow["TRESUMN"].ToString().Trim();
                tabItem._textE = dataRow["TRESUME"].ToString().Trim();
                tabItem._textD = dataRow["TRESUMD"].ToString().Trim();

                tabItem.Text = Api.Iif_langue(Globals.Langue, tabItem._textD, tabItem._textE, tabItem._textN, tabItem._textF);

                // The tab keeps the row's level and REFER1 department value.
                tabItem._niveau = Convert.ToInt32(dataRow[StringPool.GetString(24437)]);
                tabItem._dept = dataRow["REFER1"].ToString();

                // Each flag is true only when the trimmed NPAR or NPAR2 value equals pooled string
                // 81429; any other value, including blank, gives false.
                tabItem._requireAccounting = (dataRow["NPAR"].ToString().Trim() == StringPool.GetString(81429));
                tabItem._requireGescom = (dataRow["NPAR2"].ToString().Trim() == StringPool.GetString(81429));

                MovableStatic.TabAndPageColor(dataRow, tabItem);

                // PADDING, FLOWDIRECT and AUTOSCROLL are only read from version 870 on. The page's
                // AutoScroll is applied only outside Param mode.
                if (Globals.MercatorVersion >= 870)
                    {
                    tabItem._padding = StringConverter.ToPadding(dataRow["PADDING"].ToString());
                    tabItem.setFlowDirection(dataRow["FLOWDIRECT"].ToString());
                    tabItem._autoScroll = Convert.ToBoolean(dataRow["AUTOSCROLL"]);
                    if (formMode != BillingFormMode.Param)
                        {
                        page.AutoScroll = tabItem._autoScroll;
                        }
                    }

                tabStrip.Tabs.Add(tabItem);
                // Only the first tab added is selected and shown. With three rows, for example,
                // the first page is visible and the other two are hidden.
                if (tabStrip.Tabs.Count == 1)
                    {
                    tabStrip.SelectedTab = tabItem;
                    page.Visible = true;
                    }
                else
                    {
                    page.Visible = false;
                    }
                }


            if (formMode == BillingFormMode.Normal)
                {
                // The accent button's preference name is a pooled prefix plus Smodule, set before
                // AutomateLayout runs.
                accentButton.PrefUserName = StringPool.GetString(1344855) + Smodule;
                accentButton.AutomateLayout();
                }

            //======================
            // les controls internes
            //======================

            if (formMode != BillingFormMode.Param)
                {
                // A fresh Controls2 dictionary is created just before MovableStatic.Begin; in
                // Normal mode the wiring loop below iterates its values.
                Controls2 = new Dictionary<string, Control>();

                MovableStatic.Begin(this);
                }

            if (formMode == BillingFormMode.Param)
                {
                // Tab reordering is only allowed in the layout designer.
                tabStrip.CanReorderTabs = true;

                bool isCanceled = false;
                // The title uses document type "A" only when the option is present, Smodule starts
                // with pooled string 12802 and the lookup flag is set. Otherwise it uses Smodule's
                // first character.
                if (Globals.OptionsValue.Contains(StringPool.GetString(142787)))
                    {
                    if (Smodule.Substring(0, 1) == StringPool.GetString(12802))
                        {
                        isCanceled = MercatorController.xFunctions.xLookUpBool("MERCATOR$TYPIMPR", StringPool.GetString(23601), Smodule.Substring(1), StringPool.GetString(142796)); 
                        }
                    }

                Text = MercatorController.xFunctions.xLibTypeDoc(isCanceled ? "A" : Smodule.Substring(0, 1), formTypeCode, Globals.Langue)
                       + StringPool.GetString(973938) + moduleName.Substring(1) + StringPool.GetString(16911);

                MovableStatic.BeginParam(this);
                }

            if (formMode != BillingFormMode.Param)
                {
                // Validation highlighting is only created outside Param mode.
                validationHighlighter = new Highlighter
                {
                    LicenseKey = "YOUR-LICENSE-KEY"
                };
                }

            if (formMode == BillingFormMode.Normal)
                {
                // Each control is matched against a chain of type tests and only the first
                // matching branch runs, so the order of the else-if tests matters.
                foreach (Control control in Controls2.Values)
                    {
                    if (control is MovableFileView)
                        {
                        MovableFileView fileView = (MovableFileView)control;

                        // The base folder is the REPTDOCUGESCOM parameter when it exists and is
                        // non-empty, otherwise Globals.RepData. It goes through Api.AddBS, and
                        // then GESCOM, a DataSourceRow column value, a pooled separator and NUMER2
                        // are appended.
                        fileViewDirectory = Api.AddBS(Api.Iif(Globals.Params.ContainsKey("REPTDOCUGESCOM") && Globals.Params["REPTDOCUGESCOM"] != "",
                                                        Globals.Params["REPTDOCUGESCOM"],
                                                        Globals.RepData))
                                        + "GESCOM\\" + DataSourceRow[StringPool.GetString(23601)].ToString().TrimEnd() + StringPool.GetString(24849) + DataSourceRow["NUMER2"].ToString().TrimEnd();

                        fileView.SetCurrentFolder(fileViewDirectory);

                        // Linked pieces are only loaded when PIEDS has a FICHIER0 column and its
                        // value is non-empty; the SQL file view below follows the same rule.
                        if (engine.PIEDS.Table.Columns.Contains("FICHIER0"))
                            {
                            if ((engine.PIEDS["FICHIER0"].ToString() != ""))
                                {
                                LoadLinkedPieces(fileView, fileViewDirectory);
                                }
                            }
                        }
                    else if (control is MovableSqlFileView)
                        {
                        MovableSqlFileView fileView = (MovableSqlFileView)control;

                        // The SQL file view uses a path with the SQLITE: prefix built from the
                        // root enum value 2, then the same column and NUMER2 segments as the disk
                        // folder.
                        sqlFileViewDirectory = "SQLITE:" + ((Api.SqlFilePathRoots)2).ToString() + StringPool.GetString(24849) + DataSourceRow[StringPool.GetString(23601)].ToString().TrimEnd() + StringPool.GetString(24849) + DataSourceRow["NUMER2"].ToString().TrimEnd();

                        fileView.SetCurrentFolder(sqlFileViewDirectory);

                        if (engine.PIEDS.Table.Columns.Contains("FICHIER0"))
                            {
                            if ((engine.PIEDS["FICHIER0"].ToString() != ""))
                                {
                                LoadLinkedPieces(fileView, sqlFileViewDirectory);
                                }
                            }
                        }
                    else if (control is LinesEditor && linesEditor != null)
                        {
                        // Once a LinesEditor is held, every further LinesEditor control is hidden,
                        // so only the first one found drives the lines.
                        control.Visible = false;
                        }
                    else if (control is LinesEditor && linesEditor == null)
                        {
                        linesEditor = (LinesEditor)control;

                        // Details are shown when ISINVANOVA is 4 or 2; every other value hides
                        // them.
                        linesEditor.ShowDetails = Convert.ToInt32(engine.SEQUENC["ISINVANOVA"]) == 4
                                              || Convert.ToInt32(engine.SEQUENC["ISINVANOVA"]) == 2;

                        // The editor is enabled when STATUS is non-zero or LIGNES is zero or less.
                        // For example, STATUS 0 with LIGNES 3 disables it.
                        linesEditor.Enabled = (Convert.ToInt32(engine.PIEDS["STATUS"]) != 0
                                       || Convert.ToInt32(engine.PIEDS["LIGNES"]) <= 0);

                        // The action button and transformer are only enabled when the lines editor
                        // sits on the first tab and is itself enabled; a blocked document disables
                        // the action button again later.
                        actionButton.Enabled = linesEditor.OwningTab == tabStrip.Tabs[0] && linesEditor.Enabled;
                        transformer.Enabled = actionButton.Enabled;

                        // The four menu handlers are only subscribed here, so they are attached
                        // only when a LinesEditor exists.
                        printMenuItem.Execute += OnExecuteFirst;
                        exportMenuItem.Execute += OnExecuteSecond;
                        deleteMenuItem.Execute += OnExecuteThird;
                        newMenuItem.Execute += OnExecuteFourth;
                        }

                    else if (control is TouchSelector)
                        {
                        touchPicker = (TouchSelector)control;
                        touchPicker.itemsPanel.BackColor = Globals.FormBackColorValue;
                        }
                    else if (control is Payments)
                        {
                        payments = (Payments)control;
                        // Payments are read-only when the back-office level is non-zero and BARNUM
                        // equals pooled string 1878, or whenever the document is not editable.
                        payments.ReadOnly = (engine.NiveauBO != 0 && engine.PIEDS["BARNUM"].ToString() == StringPool.GetString(1878))
                                          || !engine.IsEditable;

                        // The payments control is linked to its owning tab. The cash drawer hook
                        // is added only when that tab is the first one and the parameter equals
                        // the pooled flag.
                        IMovableTabItem parentTabItem = MovableStatic.ParentTabItem(payments);
                        if (parentTabItem != null)
                            {
                            ((BillingTabItem)parentTabItem).payments = payments;

                            if ((BillingTabItem)parentTabItem == tabStrip.Tabs[0])
                                {
                                if (Globals.ParamsMap[StringPool.GetString(851790)] == StringPool.GetString(81429))
                                    {
                                    FullInitialized += OnOpenCashDrawerClick;
                                    }
                                }
                            }
                        }
                    else if (control is MovableTextBox)
                        {
                        MovableTextBox textBox = (MovableTextBox)control;

                        // The VAT code field depends on the document direction: TVACODE for sales,
                        // TVACOD2 for purchases (&& binds before ||). The first matching box
                        // becomes customerSupplierBox.
                        if (engine.TypeVA == TypeVAEnum.Sale && textBox.Source == "TVACODE" ||
                            engine.TypeVA == TypeVAEnum.Purchase && textBox.Source == "TVACOD2")
                            {
                            if (customerSupplierBox == null)
                                {
                                customerSupplierBox = textBox;
                                }

                            textBox.Validated += OnBillingFieldLeave;
                            textBox.ButtonCustomClicked += OnBillingFieldLeave;

                            if (Globals.HostedInVfpFlag)
                                {
                                textBox.labelTargetSig.UpdateContent(engine.PIEDS[textBox.Source].ToString());
                                }
                            // Locked when the document is both not editable and read-only, or at any
                            // non-zero back-office level; the same rule is applied to the name
                            // tree, SOUCHE combo and document date below.
                            if (!engine.IsEditable && engine.ReadOnly || engine.NiveauBO != 0)
                                {
                                textBox.ReadOnly = true;
                                }
                            }
                        else
                            {
                            // On sales, REFEXTER gets the delivery-client handlers, plus a filter
                            // hook when the parameter exists and equals pooled string 1878.
                            // NOMCLT3 only gets the search-success handler.
                            if (engine.TypeVA == TypeVAEnum.Sale)
                                {
                                if (textBox.Source == "REFEXTER")
                                    {
                                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1344899)))
                                        {
                                        if (Globals.ParamsMap[StringPool.GetString(1344899)] == StringPool.GetString(1878))
                                            {
                                            textBox.EvaluateFilterForTargetSig += UpdateComplWhereClause;
                                            }
                                        }

                                    textBox.Validated += OnDeliveryClientLeave;
                                    textBox.ButtonCustomClicked += OnDeliveryClientLeave;

                                    if (Globals.HostedInVfpFlag)
                                        {
                                        textBox.labelTargetSig.UpdateContent(engine.PIEDS[textBox.Source].ToString());
                                        }
                                    }
                                else if (textBox.Source == "NOMCLT3")
                                    {
                                    textBox.SuccessSearch += OnSignatureSearchSucceeded;
                                    }
                                }
                            }
                        // Boxes other than the two VAT code fields and REFEXTER refresh their
                        // label from DataSourceRow when their source names a column of dataTable.
                        // Otherwise the label is updated with no value.
                        if (textBox.labelTargetSig != null)
                            {
                            if (textBox.Source != "TVACODE" && textBox.Source != "TVACOD2"
                                && textBox.Source != "REFEXTER")
                                {
                                if (textBox.Source != "" && dataTable.Columns.Contains(textBox.Source))
                                    {
                                    textBox.labelTargetSig.UpdateContent(DataSourceRow[textBox.Source].ToString());
                                    }
                                else
                                    {
                                    textBox.labelTargetSig.UpdateContent();
                                    }
                                }
                            }
                        }
                    else if (control is MovableDoubleBox)
                        {
                        MovableDoubleBox doubleBox = (MovableDoubleBox)control;

                        // The discount limit validator is only attached on sales REMISE boxes when
                        // the user's JCVALREM is below 100; for example 15 attaches it, while 100
                        // leaves the discount unlimited.
                        if (engine.TypeVA == TypeVAEnum.Sale
                            && doubleBox.Source == "REMISE")
                            {
                            if (Convert.ToDouble(Globals.CurrentUser["JCVALREM"]) < 100.0)
                                {
                                doubleBox._validator = Validators.ControlValidator.CreateLimitValidator(doubleBox);
                                }
                            }

                        }
                    else if (control is MovableComboTree)
                        {
                        MovableComboTree comboTree = (MovableComboTree)control;

                        // The NOMCLT tree follows the shared lock rule; when it is not locked, it
                        // reports changes on LostFocus.
                        if (comboTree.Source == "NOMCLT")
                            {
                            if (!engine.IsEditable && engine.ReadOnly || engine.NiveauBO != 0)
                                {
                                comboTree.ReadOnly = true;
                                }
                            else
                                {
                                comboTree.LostFocus += OnComboTreeChanged;
                                }
                            }
                        }

                    else if (control is MovableComboBox)
                        {
                        MovableComboBox movableComboBox = (MovableComboBox)control;
                        // SOUCHE follows the shared lock rule and, when it is not locked, triggers
                        // the currency handler after a validated change. ORGAN triggers the VAT
                        // handler instead.
                        if (movableComboBox.Source == "SOUCHE")
                            {

                            if (!engine.IsEditable && engine.ReadOnly || engine.NiveauBO != 0)
                                {
                                movableComboBox.ReadOnly = true;
                                }
                            else
                                {
                                movableComboBox.SelectedValueChangedAfterValidated += HandleSelectedCurrencyChanged;
                                }
                            }
                        else if (movableComboBox.Source == "ORGAN")
                            {
                            movableComboBox.SelectedValueChangedAfterValidated += HandleSelectedTvaChanged;
                            }

		                else if (movableComboBox.Source == "EXPRESSION")
                            {
			                movableComboBox.Enter += LockReadOnlyCombos;
			                if (Convert.ToBoolean(Globals.CurrentUser["PPJCDSTFORCE"]))
				                {
				                movableComboBox.ReadOnly = true;
				                movableComboBox.cachedValue = movableComboBox.SelectedValue;
				                }
			                movableComboBox.SelectedValueChangedAfterValidated += RefreshTariffAvailability;
			                }
		                else if (movableComboBox.Source == "INFO2")
                            {
			                if (Convert.ToBoolean(Globals.CurrentUser["RGLMTFORCE"]))
				                {
				                movableComboBox.ReadOnly = true;
				                movableComboBox.cachedValue = movableComboBox.SelectedValue;
				                }
			                }

		                else if (engine.TypeVA == TypeVAEnum.Sale)
                            {
			                // The tariff combo branch is reached only on sales, and only when the
			                // source matched none of the earlier combo sources.
			                if (movableComboBox.Source == "TVACODETARIF")
                                {
                                // The current tariff number is captured before the data source is
                                // replaced; a null selection counts as 0.
                                short currentValueComboBoxEdit = (movableComboBox.SelectedValue == null) ? (short)0 : Convert.ToInt16(movableComboBox.SelectedValue);
				                // The modified state is saved so that rebinding the combo does not
				                // leave an untouched document marked as changed.
				                bool savedIsModified = engine.IsModified;

				                movableComboBox.SelectedValueChangedAfterValidated += OnSelectedValueChangedAfterValidated;
				                var tmpDataSource = new BindingList<TorlevikComboItem>();
				                // Each TARIFS row becomes an item. It is disabled when PPJCDINFO
				                // is non-empty and does not contain BARNUM; for example, PPJCDINFO
				                // "A;B" with BARNUM "C" disables the item.
				                foreach (DataRow dataRow in engine.TARIFS.Rows)
					                {
					                TorlevikComboItem tmp = new TorlevikComboItem(dataRow["PPJCDLIBEL"].ToString(), Convert.ToInt16(dataRow["PPJCDNUME"]));
					                if (dataRow["PPJCDINFO"].ToString() != "")
						                {
						                tmp.Enabled = dataRow["PPJCDINFO"].ToString().Contains(engine.PIEDS["BARNUM"].ToString());
						                }

					                // If the currently selected tariff turns out to be disabled,
					                // the selection to restore falls back to 0.
					                if (!tmp.Enabled)
						                {
						                if (Convert.ToInt16(movableComboBox.SelectedValue) == tmp.ShortNumber)
							                {
								            currentValueComboBoxEdit = 0;
								            }
						                }
					                tmpDataSource.Add(tmp);
					                }

				                // DisplayMember and ValueMember are set before DataSource, so the
				                // bound list shows the Value text and selects by ShortNumber.
				                movableComboBox.DisplayMember = "Value";
				                movableComboBox.ValueMember = "ShortNumber";

				                movableComboBox.DataSource = tmpDataSource;

				                movableComboBox.SelectedValue = currentValueComboBoxEdit;

				                // For a document that was unmodified before, the pending edit is
				                // ended and all dataset changes are accepted, so the rebinding
				                // leaves no change behind.
				                if (!savedIsModified)
					                {
					                BindingContext[DataSource].EndCurrentEdit();
					                engine.DataSet.AcceptChanges();
					                }
				                }
			                }
                        }
		            else if (control is MovableDateTimeBox)
                        {
                        MovableDateTimeBox dateEdit = (MovableDateTimeBox)control;

                        // DATEDOC is locked first by the user's EDATEDOCC flag, then by the shared
                        // lock rule. Only when neither applies does validation call
                        // OnDateBoxChanged.
                        if (dateEdit.Source == "DATEDOC")
                            {
                            if (Convert.ToBoolean(Globals.CurrentUser["EDATEDOCC"]))
                                {
                                dateEdit.ReadOnly = true;
                                }
                            else if (!engine.IsEditable && engine.ReadOnly || engine.NiveauBO != 0)
                                {
                                dateEdit.ReadOnly = true;
                                }
                            else
                                {
                                dateEdit.Validated += OnDateBoxChanged;
                                }

                            }
                        }
                    else if (control is MovableCheckBox)
                        {
                        MovableCheckBox checkedBox = (MovableCheckBox)control;

                        // REMPLIVA changes recompute totals; CHKEDITFORCE changes go to the lines
                        // handler.
                        if (checkedBox.Source == "REMPLIVA")
                            {
                            checkedBox.CheckedChangedAfterValidated
                                       += new EventHandler(OnTotalsUpdate);
                            }
                        else if (checkedBox.Source == "CHKEDITFORCE")
                            {
                            checkedBox.CheckedChangedAfterValidated
                                       += new EventHandler(OnLinesCheckBoxClick);
                            }
                        }
                    }
                }

            // Only for engine.Type 5 with a payments control, each MODRGLT double box on the same
            // tab page as payments refreshes them when validated. Any MODRGLT box becomes
            // read-only on a non-editable document.
            if (payments != null)
                {
                if (engine.Type == 5)
                    {
                    List<Control> controlSortO = FindMovableControlsBySource("MODRGLT");

                    if (controlSortO.Count > 0)
                        {
                        foreach (Control control in controlSortO)
                            {
                            if (control is MovableDoubleBox)
                                {
                                MovableDoubleBox doubleBox = (MovableDoubleBox)control;

                                if (MovableStatic.ParentTabPage(doubleBox) == MovableStatic.ParentTabPage(payments))
                                    {
                                    doubleBox.Validated += OnPaymentsRefresh;
                                    }

                                if (!engine.IsEditable)
                                    {
                                    doubleBox.ReadOnly = true;
                                    }
                                }
                            }
                        }
                    }
                }

            // billingTab is cleared and then set to the tab named TAB___ plus ORGANNIF. It stays
            // null outside Normal mode, when ORGANNIF is blank or when no tab matches.
            billingTab = null;

            foreach (BillingTabItem tabItem in tabStrip.Tabs)
                {
                // Every page is brought forward and docked to fill. This resumes the layout
                // suspended when the page was created, now that its controls are in place.
                tabItem.Page.BringToFront();
                tabItem.Page.Dock = DockStyle.Fill;
                tabItem.Page.ResumeLayout(false); // reflowing the contents of a specific TabItem

                if (formMode == BillingFormMode.Normal)
                    {
                    if (engine.SEQUENC["ORGANNIF"].ToString() != "")
                        {
                        if (tabItem.Name == "TAB___" + engine.SEQUENC["ORGANNIF"].ToString())
                            {
                            billingTab = tabItem;
                            }
                        }
                    }
                }

            // The form's layout is resumed only after all pages are docked and resumed.
            ResumeLayout(false);

            // In normal mode (a document being consulted) the icon is picked again from the engine's VAT type and
            // document type, and the title is refreshed.
            if (Mode == BillingFormMode.Normal)
                {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string resourceName = StringPool.GetString(1344758);
                string iconName;

                // Sales always use the first icon. For other types the second icon needs the
                // SEQUENC flag and Type of 4 or less; otherwise the default icon is used.
                if (engine.TypeVA != TypeVAEnum.Sale)
                    {
                    if (Convert.ToBoolean(engine.SEQUENC[StringPool.GetString(142796)]) && Type <= 4)
                        {
                        iconName = StringPool.GetString(142796);
                        }
                    else
                        {
                        iconName = StringPool.GetString(305588);
                        }
                    }
                else
                    {
                    iconName = StringPool.GetString(305581);
                    }
                Icon = new Icon(assembly.GetManifestResourceStream(string.Format(resourceName, iconName, Type)));

                UpdateTitle();

                // The up/down control is shown only when pendingDirectory is non-empty, and paste
                // is hidden unless the option is present.
                updown.Visible = !string.IsNullOrEmpty(pendingDirectory);

                if (!Globals.OptionsValue.Contains(StringPool.GetString(215610)))
                    {
                    pasteMenuItem.Visible = false;
                    }
                }

            // With null arguments the currency handler sets the currency-dependent state once at
            // load time, before the grid column tweaks below.
            if (Mode == BillingFormMode.Normal && linesEditor != null)
                {
                //==========================
                // Init des infos dependants
                // de la transfo de devise
                //==========================
                HandleSelectedCurrencyChanged(null, null);

                // Order number values in the PIECNUMCMD column are rounded automatically whenever
                // that column's display format changes.
                if (linesEditor.Grid.Columns.Contains("PIECNUMCMD"))
                    {
                    if (linesEditor.Grid.Columns["PIECNUMCMD"] is DataGridViewDoubleTextBoxColumn)
                        {
                        ((DataGridViewDoubleTextBoxColumn)linesEditor.Grid.Columns["PIECNUMCMD"]).AutoRoundValuesWhenDisplayFormatChanges = true;
                        }
                    }

                // The VAT combo is only loaded when the grid has a CODTVA column and the engine
                // has VAT codes.
                if (linesEditor.Grid.Columns.Contains("CODTVA"))
                    {
                    if (engine.COD_TVA != null)
                        {
                        LoadVatCombo(true);
                        }
                    }
                }

            if (formMode == BillingFormMode.Normal)
                {
                // journalCode takes CHEMINSAISIE only when the key exists and is non-empty;
                // otherwise it keeps its previous value.
                if (Globals.ParamPosMap.
                    ContainsKey("CHEMINSAISIE"))
                    {
                    if (Globals.ParamPosMap["CHEMINSAISIE"] != "")
                        {
                        journalCode
                            = Globals.ParamPosMap["CHEMINSAISIE"];
                        }
                    }

                // A blocked document disables validate and action and makes the grid read-only.
                // This runs after the control wiring, so it overrides the action state set for the
                // lines editor.
                if (engine.IsBlocked)
                    {
                    valider.Enabled = false;
                    actionButton.Enabled = false;
                    if (linesEditor != null)
                        {
                        linesEditor.Grid.ReadOnly = true;
                        }
                    }


                // The validate button is only reconfigured when no action form is open, the
                // document is locked by another user and the parameter parses to a positive
                // number. int.Parse throws on non-numeric text.
                if (actionForm == null && engine.MultiUserLocked)
                    {
                    if (Globals.ParamsMap
                        .ContainsKey(StringPool.GetString(977405)))
                        {
                        if (Globals.ParamsMap
                            [StringPool.GetString(977405)] != "")
                            {
                            if (int.Parse(
                                Globals.ParamsMap
                                [StringPool.GetString(977405)]) > 0)
                                {
                                ConfigureValidateButton();
                                }
                            }
                        }
                    }

                // Confirm needs a formTypeCode above 1; for example, formTypeCode 1 leaves it
                // disabled even on an unblocked document.
                ConfirmButton.Enabled = formTypeCode > 1 && !engine.IsBlocked;

                // Auto payment needs an unsaved piece (Piece 0), an empty value in the pooled
                // column, a formTypeCode below 4 and an unblocked document.
                autoPayButton.Enabled = engine.Piece == 0
                                        && engine.PIEDS[StringPool.GetString(121882)].ToString() == ""
                                        && formTypeCode < 4
                                        && !engine.IsBlocked;

                // The alternate confirm needs an unblocked document and either an unsaved piece or
                // a formTypeCode above 1. The block below can still switch it off.
                ConfirmAltButton.Enabled = !engine.IsBlocked && (engine.Piece == 0 || formTypeCode > 1);

                // For a saved piece of Type 2 or 3, unless the per-type print parameter equals the
                // pooled flag, any non-empty pay term other than pooled string 1344990, or a
                // non-zero AUTPMT, disables the alternate confirm.
                if (engine.Piece != 0)
                    {
                    string printDocKey = StringPool.GetString(244794) + engine.TypeVA.ToString();
                    if (!Globals.ParamsMap.ContainsKey(printDocKey) ||
                        Globals.ParamsMap[printDocKey] != StringPool.GetString(1878))
                        {
                        if (engine.Type == 2 || engine.Type == 3)
                            {
                            foreach (string paytermColumn in PayTerm.AllPayTerms)
                                {
                                if (engine.PIEDS.Table.Columns.Contains(paytermColumn))
                                    {
                                    if (engine.PIEDS[paytermColumn].ToString() != "")
                                        {
                                        if (engine.PIEDS[paytermColumn].ToString() !=
                                            StringPool.GetString(1344990))
                                            {
                                            ConfirmAltButton.Enabled = false;
                                            }
                                        }
                                    }
                                }

                            if (engine.PIEDS.Table.Columns.Contains("AUTPMT"))
                                {
                                if (Convert.ToInt16(engine.PIEDS["AUTPMT"]) != 0)
                                    {
                                    ConfirmAltButton.Enabled = false;
                                    }
                                }
                            }
                        }
                    }

                // Duplication needs a payments control and a document that is not read-only.
                duplicateMenuItem.Enabled = payments != null && !engine.ReadOnly;

                // The barcode import button is only configured when real event args are passed, so
                // a call with a null e skips it.
                if (e != null)
                    {
                    BarcodeTerm.BarcodeTerm.ConfigureBarcodeTermButton(
                            copyMenuItem,
                            new DelegateVoidBarcodeTerm(OnBarcodeImport), false);
                    }

                // Copy is switched off for Type 5, read-only documents, or a missing or disabled
                // lines editor. This runs after the barcode setup, which may have enabled it.
                if (engine.Type == 5 || engine.ReadOnly || linesEditor == null || !linesEditor.Enabled)
                    {
                    if (copyMenuItem.Enabled)
                        {
                        copyMenuItem.Enabled = false;
                        }
                    }

                // Grid events are hooked only for an editable document that has both a lines
                // editor and a touch picker.
                if (!engine.ReadOnly && linesEditor != null && touchPicker != null)
                    {
                    linesEditor.HookGridEvents();
                    }

                // A customizer that implements IFormLoadCustomizer runs after all the wiring above
                // and before the loaded event is raised.
                if (engine.Customizer != null)
                    {
                    if (engine.Customizer is IFormLoadCustomizer)
                        {
                        IFormLoadCustomizer loader = (IFormLoadCustomizer)engine.Customizer;

                        loader.FormLoadCustomize(this);
                        }
                    }

                //===========================
                // je rejoue l'evenement de
                // chargement du document
                //===========================
                engine.RaiseBillingFormLoaded();

                //=================================
                // on rend les control à l'action
                //   de l'utilisateur
                //=================================
                foreach (Control control in Controls2.Values)
                    {
                    // Every Controls2 entry is cast to IMovableControl, so the dictionary must
                    // hold only such controls. Each one gets OnAfterRead before it is switched to
                    // user mode.
                    IMovableControl movableControl = (IMovableControl)control;
                    movableControl.OnAfterRead(new EventArgs());
                    movableControl.UserMode = true;
                    }

                // When ISDCABREAD is set, prefUserName is cleared.
                if (Convert.ToBoolean(engine.SEQUENC["ISDCABREAD"]))
                    {
                    prefUserName = null;
                    }
                }

            if (formMode != BillingFormMode.Param)
                {
                // Outside Param mode the tab strip, and each rectangle or group box in Controls2,
                // are registered as touch controls after the pages.
                TouchControls.Add(tabStrip);

                foreach (Control control in Controls2.Values)
                    {
                    if (control is MovableRectangle ||
                        control is MovableGroupBox)
                        {
                        TouchControls.Add(control);
                        }
                    }
                }


            }
    }
}
