/*
 * Prepares the booking-matching form's controls once: a three-choice period combo, an account box
 * whose description label is filled by a lookup, a read-only grid with hand-built columns bound to
 * matchTable, extra grid context-menu entries, two period trees, a date range and two amount
 * inputs. Most controls get their starting value before their change handlers are attached, so
 * setup does not trigger those handlers. The label is the exception: its TextChanged handler is
 * attached before its text is set. The upper-cased names of the bound grid columns are also
 * collected into excludedColumns.
 */
using System.Windows.Forms;

namespace RennoRio.Forms.Booking
{
    public partial class BookingMatchingForm : RennoRio._BaseClasses.BaseForm
    {
        /// <summary>
        /// Has an event-handler signature, but neither sender nor e is read.
        /// </summary>
        void InitializeControls(object sender, System.EventArgs e)
        {
            gridPanel.BackColor = Globals.FormBackColorValue;
            topPanel.BackColor = Globals.FormBackColorValue;
            // Each item pairs a label with a byte value of 1, 2 or 3. The label is picked by
            // Iif_langue from three language variants according to Globals.Langue.
            var list = new System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem>();
            list.Add(new RennoRio._BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Periode in progress", "Current Financial Year", "Periode in progress"), (byte)1));
            list.Add(new RennoRio._BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Periodes +(1)", "Last Financial Year", "Periodes +(1)"), (byte)2));
            list.Add(new RennoRio._BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Periodes +(2)", "Current Year", "Periodes +(2)"), (byte)3));
            // DisplayMember and ValueMember are set before DataSource, so the binding resolves
            // "Item" and "Value" when the list is assigned.
            moduleComboBox.DisplayMember = "Item";
            moduleComboBox.ValueMember = "Value";
            moduleComboBox.DataSource = list;
            // DropDownList stops the user typing free text, so only the three listed entries can
            // be chosen.
            moduleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // A typeCpte of zero or below falls back to the first item (value 1). Any positive
            // value is passed to SelectedValue unchanged.
            if (typeCpte <= 0)
            {
                moduleComboBox.SelectedValue = (byte)1;
            }
            else
            {
                moduleComboBox.SelectedValue = typeCpte;
            }

            // Subscribed after the initial selection, so ClearOnReset does not run for the value
            // chosen during setup.
            moduleComboBox.SelectedValueChanged += ClearOnReset;
            moduleComboBox.KeyPress += OnTypeKeyPress;
            moduleComboBox.KeyDown += OnReturnFocusCode;
            accountNameBox.ButtonCustom.Visible = true;
            // Ctrl+Enter is cast to the DotNetBar shortcut type, so it triggers the zoom button
            // and its ShowOrSearch handler.
            accountNameBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter);
            accountNameBox.ButtonCustom.Image = Dialogs2.Resources2.zoom;
            accountNameBox.ButtonCustomClick += ShowOrSearch;
            accountNameBox.KeyDown += OnCodeKeyUp;
            accountNameBox.Leave += SearchByCode;
            // Attached before infoLabel.Text is assigned below, so UpdateLookupButton can run
            // during setup if the text actually changes.
            infoLabel.TextChanged += UpdateLookupButton;
            // Assigning Text in code raises neither KeyDown nor Leave, so neither handler just
            // attached runs here.
            accountNameBox.Text = compte;
            if (compte == "")
            {
                infoLabel.Text = "";
            }
            else
            {
                // Table and field names are built from ModuleCode's first character. For example,
                // a code starting with "A" gives table "ACTA" and field "ACPTA". Substring(0, 1)
                // requires ModuleCode to be non-empty.
                string strBase = ModuleCode;
                infoLabel.Text = MercatorController.xFunctions.xLookUpString(strBase.ToString(), strBase.Substring(0, 1) + "CTA", compte, strBase.Substring(0, 1) + "CPTA");
            }

            // Replaces the "PictMntCpta" token in the base picture with the accounting picture.
            // The total input then reuses the resulting format.
            balanceInput2.DisplayFormat = Globals.CptaBasePict.Replace("PictMntCpta", Globals.PictCpta);
            totalInput.DisplayFormat = balanceInput2.DisplayFormat;
            gridView.AllowRupture = false;
            gridView.AllowFilter = false;
            // Automatic column generation is switched off before DataSource is set. Only the
            // columns added below appear, each bound through its DataPropertyName.
            gridView.AutoGenerateColumns = false;
            gridView.AllowUserToAddRows = false;
            gridView.IgnoreAutoDim = true;
            gridView.DataSource = matchTable;
            gridView.ReadOnly = true;
            // Columns.Add returns the new column's index, but the code afterwards reaches each
            // column by its name.
            int _0_Colonnedate_valeur_ctpt = gridView.Columns.Add("REF_LIGNE", _Divers.Iif_langue(Globals.Langue, "Numéro écriture", "Entry Number", "Entry Number"));
            gridView.Columns["REF_LIGNE"].Width = 95;
            gridView.Columns["REF_LIGNE"].DataPropertyName = "REF_LIGNE";
            int _0_Colonnen_form_ctpt = gridView.Columns.Add("BBK_NO", _Divers.Iif_langue(Globals.Langue, "Feuille", "Sheet", "Sheet"));
            gridView.Columns["BBK_NO"].Width = 50;
            gridView.Columns["BBK_NO"].DataPropertyName = "BBK_NO";
            int _0_Colonnedate_ctpa = gridView.Columns.Add("DATE_A", _Divers.Iif_langue(Globals.Langue, "Date valeur", "Date valeur", "Value Date"));
            gridView.Columns["DATE_A"].Width = 75;
            gridView.Columns["DATE_A"].DataPropertyName = "DATE_A";
            gridView.Columns["DATE_A"].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            int _0_Colonneof_ctpa = gridView.Columns.Add("OF_CPTAGE", _Divers.Iif_langue(Globals.Langue, "OF Compta.", "AC No.", "OF Compta."));
            gridView.Columns["OF_CPTAGE"].Width = 68;
            gridView.Columns["OF_CPTAGE"].DataPropertyName = "OF_CPTAGE";
            // The date pattern follows Globals.DateMdyFlag: month-first "MM/dd/yyyy" when set,
            // otherwise "dd/MM/yyyy".
            gridView.Columns["OF_CPTAGE"].DefaultCellStyle.Format = MercatorApi.Api.Iif(Globals.DateMdyFlag, "MM/dd/yyyy", "dd/MM/yyyy");
            int _0_Colonneof_gestion = gridView.Columns.Add("OF_GESTION", _Divers.Iif_langue(Globals.Langue, "OF Gestion", "WO", "OF Gestion"));
            gridView.Columns["OF_GESTION"].Width = 68;
            gridView.Columns["OF_GESTION"].DataPropertyName = "OF_GESTION";
            gridView.Columns["OF_GESTION"].DefaultCellStyle.Format = MercatorApi.Api.Iif(Globals.DateMdyFlag, "MM/dd/yyyy", "dd/MM/yyyy");
            // This header comes from the numeric overload of MercatorApi.Api.Iif_langue rather
            // than from three literal strings.
            int _0_ColonneDevise = gridView.Columns.Add("DEVISE", MercatorApi.Api.Iif_langue(Globals.Langue, 44));
            gridView.Columns["DEVISE"].Width = 100;
            gridView.Columns["DEVISE"].DataPropertyName = "DEVISE";
            gridView.Columns["DEVISE"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            gridView.Columns["DEVISE"].DefaultCellStyle.Format = Globals.PictCpta;
            gridView.Columns["DEVISE"].DefaultCellStyle.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            int _0_ColonneMontant = gridView.Columns.Add("MNT_LCY", MercatorApi.Api.Iif_langue(Globals.Langue, 45));
            gridView.Columns["MNT_LCY"].Width = 100;
            gridView.Columns["MNT_LCY"].DataPropertyName = "MNT_LCY";
            gridView.Columns["MNT_LCY"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            gridView.Columns["MNT_LCY"].DefaultCellStyle.Format = Globals.PictCpta;
            gridView.Columns["MNT_LCY"].DefaultCellStyle.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            int _0_Coldevise = gridView.Columns.Add("TC_DEVISE", "");
            gridView.Columns["TC_DEVISE"].Width = 32;
            gridView.Columns["TC_DEVISE"].DataPropertyName = "TC_DEVISE";
            // The header appends the "Compta" entry of Globals.ParamsMap after the word " sur ".
            int _0_Colonnereference = gridView.Columns.Add("DESC_COMBINE", _Divers.Iif_langue(Globals.Langue, "Compte et descrip.", "Account and desc.", "Account and desc.") + " sur " + Globals.ParamsMap["Compta"]);
            gridView.Columns["DESC_COMBINE"].Width = 120;
            gridView.Columns["DESC_COMBINE"].DataPropertyName = "DESC_COMBINE";
            gridView.Columns["DESC_COMBINE"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            gridView.Columns["DESC_COMBINE"].DefaultCellStyle.Format = Globals.CptaBasePict.Replace("PictMntCpta", Globals.PictCpta);
            // VIDE_MED has no DataPropertyName, so it takes no value from matchTable and is left
            // out of excludedColumns. Its font is Wingdings 2 with GDI character set 2.
            int _0_Colonnevide = gridView.Columns.Add("VIDE_MED", "");
            gridView.Columns["VIDE_MED"].Width = 20;
            gridView.Columns["VIDE_MED"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridView.Columns["VIDE_MED"].DefaultCellStyle.Font = new System.Drawing.Font("Wingdings 2", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(2));


            // These columns are added without keeping the returned index and are configured by
            // name like the rest.
            gridView.Columns.Add("CODE_BUREAU", _Divers.Iif_langue(Globals.Langue, "Code Bureau", "Branch Code", "Code Bureau"));
            gridView.Columns["CODE_BUREAU"].Width = 85;
            gridView.Columns["CODE_BUREAU"].DataPropertyName = "CODE_BUREAU";
            gridView.Columns["CODE_BUREAU"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            gridView.Columns["CODE_BUREAU"].DefaultCellStyle.Format = "### ##";
            gridView.Columns.Add("REFERENCE_LIGNE", _Divers.Iif_langue(Globals.Langue, "Référence", "Référence", "Référence"));
            gridView.Columns["REFERENCE_LIGNE"].Width = 175;
            gridView.Columns["REFERENCE_LIGNE"].DataPropertyName = "REFERENCE_LIGNE";
            gridView.Columns.Add("LIBELLE", _Divers.Iif_langue(Globals.Langue, "Libellé d´écriture", "Entry Description", "Libellé Transiet"));
            gridView.Columns["LIBELLE"].Width = 175;
            gridView.Columns["LIBELLE"].DataPropertyName = "LIBELLE";
            // The four hidden columns stay bound, so each row still carries their values even
            // though the user never sees them.
            int _0_Coldevise3 = gridView.Columns.Add("UUID_LIGNE", "");
            gridView.Columns["UUID_LIGNE"].Visible = false;
            gridView.Columns["UUID_LIGNE"].DataPropertyName = "UUID_LIGNE";
            int _0_Coldevise4 = gridView.Columns.Add("DATE_SYNCHRO", "");
            gridView.Columns["DATE_SYNCHRO"].Visible = false;
            gridView.Columns["DATE_SYNCHRO"].DataPropertyName = "DATE_SYNCHRO";
            int _0_Coldevise5 = gridView.Columns.Add("HEURE_SYNCHRO", "");
            gridView.Columns["HEURE_SYNCHRO"].Visible = false;
            gridView.Columns["HEURE_SYNCHRO"].DataPropertyName = "HEURE_SYNCHRO";
            int _0_Coldevise6 = gridView.Columns.Add("IND_LIGNE", "");
            gridView.Columns["IND_LIGNE"].Visible = false;
            gridView.Columns["IND_LIGNE"].DataPropertyName = "IND_LIGNE";
            // Subscribed only once every column exists, so the paint and format handlers can look
            // up any column by name.
            gridView.CellPainting += OnCellPainting;
            gridView.CellFormatting += OnCellFormatting;
            gridView.CellDoubleClick += OnCellClick;
            gridView.KeyDown += OnGridKeyDown;
            gridView.RightClickSelectCell = true;

            // Each new item is inserted at position 0, so the menu ends up reading "10" down to
            // "1" in slots 0–9. Their Tags run from 0 to 9 in that order.
            for (int index = 1; index <= 10; index++)
            {
                var groupItem = new System.Windows.Forms.ToolStripMenuItem(index.ToString());
                groupItem.Click += ContextMenuItemClick;
                // For example, the item labelled "3" gets Tag 7, and the item labelled "10" gets
                // Tag 0.
                groupItem.Tag = 10 - index;
                gridView.ContextMenuStripGrid.Items.Insert(0, groupItem);
            }
            var selectAllItem = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout sélectionner", "Select all", "Select all"));
            selectAllItem.Click += SelectAllClick;
            // Positions 10 to 14 assume the ten numbered items already fill slots 0–9, placing
            // these entries straight after them and ahead of the grid's own items.
            gridView.ContextMenuStripGrid.Items.Insert(10, selectAllItem);
            var deselectAllItem = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout désélectionner", "Deselect all", "Deselect all"));
            deselectAllItem.Click += DeselectAllClick;
            gridView.ContextMenuStripGrid.Items.Insert(11, deselectAllItem);
            gridView.ContextMenuStripGrid.Items.Insert(12, new System.Windows.Forms.ToolStripSeparator());
            var refreshItem = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Rafraîchir", "Refresh", "Refresh"));
            refreshItem.Click += RefreshClick;
            gridView.ContextMenuStripGrid.Items.Insert(13, refreshItem);
            gridView.ContextMenuStripGrid.Items.Insert(14, new System.Windows.Forms.ToolStripSeparator());
            gridView.ContextMenuStripGrid.Opening += GridContextMenuOpening;

            // Runs after every column, handler and menu entry is in place.
            gridView.OnStandardColumnsCreated();

            // Holds the upper-cased DataPropertyName of every bound column, hidden ones included.
            // Columns with an empty property name are skipped.
            excludedColumns = new System.Collections.Generic.List<string>();
            foreach (System.Windows.Forms.DataGridViewColumn col in gridView.Columns)
            {
                if (!string.IsNullOrEmpty(col.DataPropertyName))
                {
                    excludedColumns.Add(col.DataPropertyName.ToUpper());
                }
            }


            // Two separate copies are made so each tree binds to its own table. InitComboPeriodes
            // receives both copies before they are bound.
            System.Data.DataTable _0_TB_INIT_05_PERIODE2 = Globals.CptaPeriodesTable.Copy();
            System.Data.DataTable _0_TB_INIT_05_PERIODE3 = Globals.CptaPeriodesTable.Copy();
            _Divers.InitComboPeriodes(_0_TB_INIT_05_PERIODE2, _0_TB_INIT_05_PERIODE3);
            // The same column serves as the value and as the grouping key, while
            // PERIODE_BUDGETAIRE is what the tree displays.
            subjectTree.DataSource = _0_TB_INIT_05_PERIODE2;
            subjectTree.ValueMember = "PERIODE_YEAR_BUDGETAIRE";
            subjectTree.DisplayMembers = "PERIODE_BUDGETAIRE";
            subjectTree.GroupingMembers = "PERIODE_YEAR_BUDGETAIRE";

            categoryTree.DataSource = _0_TB_INIT_05_PERIODE3;
            categoryTree.ValueMember = "PERIODE_YEAR_BUDGETAIRE";
            categoryTree.DisplayMembers = "PERIODE_BUDGETAIRE";
            categoryTree.GroupingMembers = "PERIODE_YEAR_BUDGETAIRE";


            // Both selections are cleared before OnDetailChanged is attached, so that handler does
            // not run during setup.
            subjectTree.SelectedValue = "";
            categoryTree.SelectedValue = "";
            subjectTree.SelectedValueChanged += OnDetailChanged;

            categoryTree.SelectedValueChanged += OnDetailChanged;



            // The date range defaults to 1900-01-01 through 2999-12-31, and both inputs use the
            // same Globals.DateMdyFlag pattern as the grid.
            dateInput.CustomFormat = MercatorApi.Api.Iif(Globals.DateMdyFlag, "MM/dd/yyyy", "dd/MM/yyyy");
            dateInput.Value = new System.DateTime(1900, 1, 1);
            dateLimitInput.CustomFormat = MercatorApi.Api.Iif(Globals.DateMdyFlag, "MM/dd/yyyy", "dd/MM/yyyy");
            dateLimitInput.Value = new System.DateTime(2999, 12, 31);
            // Both date inputs share the same Enter and Leave handlers.
            dateInput.Enter += OnDateValueChanged;
            dateLimitInput.Enter += OnDateValueChanged;
            dateInput.Leave += OnDateLeave;
            dateLimitInput.Leave += OnDateLeave;

            // Both amounts start at zero with the accounting picture, and both share the same
            // Enter and Leave handlers.
            creditInput.Value = 0d;
            creditInput.DisplayFormat = Globals.PictCpta;
            amountInput.Value = 0d;
            amountInput.DisplayFormat = Globals.PictCpta;
            creditInput.Enter += OnDebitChanged;
            amountInput.Enter += OnDebitChanged;
            creditInput.Leave += OnDebitLeave;
            amountInput.Leave += OnDebitLeave;
        }
    }
}
