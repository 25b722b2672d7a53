/*
 * Prepares the form's initial state when its setup event fires. It picks a reference date, then
 * fills the direction list and the default reference month or quarter, and for one form kind it
 * prefills the contact email. Two StringPool strings compared with formKind decide which controls
 * receive these values and which extra columns exist. It then builds entriesTable and binds
 * entriesGrid to it, adding one grid column per table column with matching names, and attaches the
 * row-default and cell-validation handlers last, once every column exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Dialogs2;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using MercatorApi;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingIntracommForm : BaseForm, IPreviousFiduString
    {
        private void InitializeForm(object sender, EventArgs e)
        {
            #region initialiation des variables à afficher dans le formulaire et du modèle du filtre

            // A fixed moment in Globals overrides the clock, so the form can be opened as of a
            // chosen day; DateTime.MinValue means no such moment is set.
            if (Globals.MomentFixedValue != DateTime.MinValue)
            {
                // Date drops any time part so the box holds a whole day.
                dateBox.Value = Globals.MomentFixedValue.Date;
            }
            else
            {
                dateBox.Value = DateTime.Today;
            }
            // Both date boxes start on the same day, so the period defaults below refer to the
            // same reference date whichever box they read.
            dateBox2.Value = dateBox.Value;

            //Sens de la circulation
            List<TorlevikComboItem> list = new List<TorlevikComboItem>();
            // The order of items matters because the first one becomes the selected default
            // further down. Form kind 361300 always gets A then E. Form kind 249857 gets E first
            // only when Globals.ParamsMap["type"] is "E", otherwise A first. Any other kind gets
            // only A.
            if (formKind == StringPool.GetString(361300))
            {
                list.Add(new TorlevikComboItem("A", "A"));
                list.Add(new TorlevikComboItem("E", "E"));
            }

            else if (formKind != StringPool.GetString(249857))
            {
                list.Add(new TorlevikComboItem("A", "A"));
            }
            else if (Globals.ParamsMap["type"] == "E")
            {
                list.Add(new TorlevikComboItem("E", "E"));
                list.Add(new TorlevikComboItem("A", "A"));
            }
            else
            {
                list.Add(new TorlevikComboItem("A", "A"));
                list.Add(new TorlevikComboItem("E", "E"));
            }




            // The list is bound to countryCombo for form kind 249857 and to destinationComboBox
            // for kind 361300; for other kinds it is built but not bound.
            if (formKind == StringPool.GetString(249857))
            {
                ((ListControl)countryCombo).DisplayMember = StringPool.GetString(9685);
                ((ListControl)countryCombo).ValueMember = StringPool.GetString(9708);
                ((ComboBox)countryCombo).DataSource = list;
                ((ListControl)countryCombo).SelectedValue = list[0].Id;
            }
            else if (formKind == StringPool.GetString(361300))
            {
                ((ListControl)destinationComboBox).DisplayMember = StringPool.GetString(9685);
                ((ListControl)destinationComboBox).ValueMember = StringPool.GetString(9708);

                ((ComboBox)destinationComboBox).DataSource = list;
                ((ListControl)destinationComboBox).SelectedValue = list[0].Id;
            }

            //Périodicité
            if (formKind == StringPool.GetString(249857) && Globals.PeriodicityCptaValue == PeriodicityEnum.Monthly)
            {
                //dans ce cas, période de référence = le dernier mois précédent
                amountBox4.Value = (dateBox.Value.Month == 1 ? 12 : (short)(dateBox.Value.Month - 1));
                // For a monthly periodicity the default period is the month before the reference
                // date, rolling back into the previous year in January: 2024-01-15 gives month 12
                // of 2023, and 2024-07-03 gives month 6 of 2024.
                amountBox3.Value = (dateBox.Value.Month == 1 ? dateBox.Value.Year - 1 : dateBox.Value.Year);
            }
            else if (formKind == StringPool.GetString(361300) && Globals.PeriodicityCptaValue == PeriodicityEnum.Monthly)
            {
                //dans ce cas, période de référence = le dernier mois précédent
                fourthValueBox.Value = (dateBox2.Value.Month == 1 ? 12 : (short)(dateBox2.Value.Month - 1));
                periodMonthYearPicker.Value = (dateBox2.Value.Month == 1 ? dateBox2.Value.Year - 1 : dateBox.Value.Year);
            }
            else if (formKind == StringPool.GetString(249857) && Globals.PeriodicityCptaValue == PeriodicityEnum.T)
            {
                //dans ce cas, la période de référence = le dernier trimestre
                amountBox2.Value = Convert.ToInt32(Math.Truncate(((this.dateBox.Value.Month - 1) / 3.0))); // 0<= num_trimestre <=3
                if (amountBox2.Value == 0)
                {
                    amountBox2.Value = 4;
                }
                // Truncation yields the quarter before the current one. Month 5 gives 4/3.0 =
                // 1.33, so quarter 1 of the same year. Month 12 gives 3. Months 1 to 3 give 0,
                // which is turned into quarter 4, and the year steps back by one.
                amountBox1.Value = (dateBox.Value.Year + (amountBox2.Value == 4 ? -1 : 0));
            }
            else if (formKind == StringPool.GetString(361300) && Globals.PeriodicityCptaValue == PeriodicityEnum.T)
            {
                //dans ce cas, la période de référence = le dernier trimestre
                periodBox.Value = Convert.ToInt32(Math.Truncate(((this.dateBox2.Value.Month - 1) / 3.0))); // 0<= num_trimestre <=3
                if (periodBox.Value == 0)
                {
                    periodBox.Value = 4;
                }
                // The same previous-quarter rule as above, applied to the controls of the other
                // form kind, with dateBox2 as the reference date.
                firstAmount.Value = (dateBox2.Value.Year + (periodBox.Value == 4 ? -1 : 0));
            }

            // These handlers are called directly with null sender and arguments, after the period
            // values are set, so they run against the defaults just computed.
            UpdateQuarterState(null, null);
            UpdateMonthState(null, null);

            if (formKind == StringPool.GetString(361300))
            {
                annualYearPicker.Enabled = false;
            }

            if (formKind == StringPool.GetString(249857))
            {
                // The email is taken from the first row of the first source table by extracting
                // the text between two StringPool delimiters. Only when that table is empty does
                // it fall back to a file under Globals.RepDataValue, and if neither source exists
                // the field keeps its current text.
                if (sourceData.Tables[0].Rows.Count > 0)
                {
                    var pValue = sourceData.Tables[0].Rows[0][StringPool.GetString(1450)].ToString();
                    contactEmail.Text = Api.StrExtract(pValue, StringPool.GetString(1272662), StringPool.GetString(1272703));
                }
                else if (System.IO.File.Exists(Globals.RepDataValue + StringPool.GetString(1272746)))
                {
                    contactEmail.Text = Api.MemFileReadString(Globals.RepDataValue + StringPool.GetString(1272746), StringPool.GetString(1272781));
                }

            }


            //initialiation du modèle
            entriesTable = new DataTable(StringPool.GetString(1272818));
            // Each DataTable column name must equal the DataPropertyName of the grid column added
            // later, because the grid does not generate columns itself; both sides use the same
            // StringPool ids or literals.
            entriesTable.Columns.Add(StringPool.GetString(364804), typeof(string));
            entriesTable.Columns.Add(StringPool.GetString(72183), typeof(double));
            entriesTable.Columns.Add("Regime", typeof(short));
            entriesTable.Columns.Add(StringPool.GetString(1272848), typeof(int));

            // Only one extra column is added per form kind: "CodeTva" for kind 249857, or "DEB"
            // for kind 361300. "Etalonne" is added on top of "DEB" only for purchases. Any other
            // kind keeps just the four base columns.
            if (formKind == StringPool.GetString(249857))
            {
                entriesTable.Columns.Add("CodeTva", typeof(string));
            }
            else if (formKind == StringPool.GetString(361300))
            {
                entriesTable.Columns.Add("DEB", typeof(string));

                if (intracommType == IntracommType.Purchase)
                {
                    entriesTable.Columns.Add("Etalonne", typeof(bool));
                }
            }

            #endregion
            //on autorise l'ajout et la suppression de lignes dans le tableau
            entriesGrid.AutoGenerateColumns =false;
            // AutoGenerateColumns is switched off before DataSource is assigned, so binding
            // creates no columns; only the ones added explicitly below appear.
            entriesGrid.AllowUserToAddRows = true;
            entriesGrid.AllowFilter = false;
            entriesGrid.DataSource = entriesTable;
            entriesGrid.ColumnsSortable = false;
           

            //Définition des colonnes
			//Libellé
            var pLibelleColumn = new GridPro.DataGridViewUpperCaseTextBoxColumn();
            pLibelleColumn.Name = StringPool.GetString(364804);
            pLibelleColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1272884), StringPool.GetString(1272897), StringPool.GetString(1212405));
            pLibelleColumn.Width = 180;
            pLibelleColumn.DataPropertyName = StringPool.GetString(364804);
            pLibelleColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            var cle1 = entriesGrid.Columns.Add(pLibelleColumn);

            //Montant
            var montantColumn = new DataGridViewDoubleTextBoxColumn();
            montantColumn.Name = StringPool.GetString(72183);
            montantColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(884842), StringPool.GetString(884855), StringPool.GetString(237001));
            montantColumn.Width = 85;
            montantColumn.DataPropertyName = StringPool.GetString(72183);
            montantColumn.Increment = 0;
            montantColumn.DisplayFormat = Globals.PictCpta;
            montantColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            entriesGrid.Columns.Add(montantColumn);

            //Régime
            var BaseComposantColumn = new System.Collections.Generic.List<TorlevikComboItem>();

            short iteration = 1;

            // Two localized label strings are joined with the separator from
            // StringPool.GetString(1283) and then split on commas. Each resulting label becomes
            // one choice.
            var resLibelle2 = (_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1272910), StringPool.GetString(1272983), StringPool.GetString(1273066)) + StringPool.GetString(1283) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1273161), StringPool.GetString(1273333), StringPool.GetString(1273509))).Split(new char[] { ',' });

            foreach (var tvar3 in resLibelle2)
            {
                // The choices are numbered from 1 in list order, so three labels give values 1, 2
                // and 3. The counter is a short to match the short-typed "Regime" column.
                BaseComposantColumn.Add(new TorlevikComboItem(tvar3, iteration));
                iteration = (short)(iteration + 1);
            }

            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn cBColumn =
                new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            cBColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            // The name "Regime" and the DataPropertyName must stay identical to the literal used
            // for the table column, or the combo would not bind to it.
            cBColumn.Name = "Regime";
            cBColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1150092), StringPool.GetString(1150105), StringPool.GetString(1150120));
            cBColumn.DataPropertyName = "Regime";
            cBColumn.DataSource = BaseComposantColumn;
            cBColumn.DisplayMember = StringPool.GetString(9685);
            cBColumn.ValueMember = "ShortNumber";
            cBColumn.Width = 150;
            entriesGrid.Columns.Add(cBColumn);

            //Année
            DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn AnneeColumn =
                new DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn();
            AnneeColumn.Name = StringPool.GetString(1272848);
            AnneeColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1209725), StringPool.GetString(1273679), StringPool.GetString(1273688));
            AnneeColumn.Width = 85;
            AnneeColumn.DataPropertyName = StringPool.GetString(1272848);
            AnneeColumn.Increment = 1;
            // The year cell only accepts values from 2000 to 2999.
            AnneeColumn.MinValue = 2000;
            AnneeColumn.MaxValue = 2999;
            AnneeColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            entriesGrid.Columns.Add(AnneeColumn);

            //Code TVA
            if (formKind == StringPool.GetString(249857))
            {
                List<TorlevikComboItem> listeCleTva = new List<TorlevikComboItem>();
                // The displayed text of each choice depends on Globals.Langue, while the stored
                // value is the fixed StringPool string, so saved "CodeTva" values do not change
                // with the interface language.
                listeCleTva.Add(new TorlevikComboItem(Api.Iif_langue(Globals.Langue, StringPool.GetString(1037060), "E", StringPool.GetString(1037060), StringPool.GetString(1037060)), StringPool.GetString(1037060)));
                listeCleTva.Add(new TorlevikComboItem(Api.Iif_langue(Globals.Langue, "E", StringPool.GetString(811444), "E", StringPool.GetString(811444)), StringPool.GetString(811444)));

                //colonne code TVA
                var cleTvaColumn = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
                cleTvaColumn.DropDownStyle = ComboBoxStyle.DropDownList;
                cleTvaColumn.Name = "CodeTva";
                cleTvaColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(670383), StringPool.GetString(670383), StringPool.GetString(670383));
                cleTvaColumn.DataPropertyName = "CodeTva";
                cleTvaColumn.DataSource = listeCleTva;
                cleTvaColumn.DisplayMember = StringPool.GetString(9685);
                cleTvaColumn.ValueMember = StringPool.GetString(9708);
                cleTvaColumn.Width = 40;

                entriesGrid.Columns.Add(cleTvaColumn);
            }
            else if (formKind == StringPool.GetString(361300))
            {

                //colonne DEB
                var pListeDeb = new System.Collections.Generic.List<TorlevikComboItem>();
                // The "DEB" choices use the same string for display and value, so the cell stores
                // exactly what the user sees.
                pListeDeb.Add(new TorlevikComboItem(StringPool.GetString(1280), StringPool.GetString(1280)));
                pListeDeb.Add(new TorlevikComboItem(StringPool.GetString(100433), StringPool.GetString(100433)));

                var pDEB = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
                pDEB.DropDownStyle = ComboBoxStyle.DropDownList;
                pDEB.Name = "DEB";
                pDEB.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1273699), StringPool.GetString(1273708), StringPool.GetString(1273719));
                pDEB.DataPropertyName = "DEB";
                pDEB.DataSource = pListeDeb;
                pDEB.DisplayMember = StringPool.GetString(9685);
                pDEB.ValueMember = StringPool.GetString(9708);
                pDEB.Width = 40;
                var pDEBcolInd = entriesGrid.Columns.Add(pDEB);

                if (intracommType == IntracommType.Purchase)
                {
                    //colonne étalonné
                    var pEtalonne = new CheckBoxColumn();
                    pEtalonne.Name = "Etalonne";
                    pEtalonne.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1273730), StringPool.GetString(1273745), StringPool.GetString(1273730));
                    // The checked and unchecked values are set to true and false so that they
                    // match the bool type of the "Etalonne" table column.
                    pEtalonne.CheckValueChecked = true;
                    pEtalonne.CheckValueUnchecked = false;
                    pEtalonne.DataPropertyName = "Etalonne";
                    pEtalonne.Width = 40;
                    pEtalonne.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                    entriesGrid.Columns.Add(pEtalonne);
                }
            }

            // The handlers are attached only after every column has been added, so the defaults
            // set for a new row and the cell validation find all their columns.
            entriesGrid.DefaultValuesNeeded += new DataGridViewRowEventHandler(SetRowDefaults);
            entriesGrid.CellValidated += new DataGridViewCellEventHandler(ValidateVatCell);

            //on appelle cette méthode pour initialiser les colonnes standards
            entriesGrid.OnStandardColumnsCreated();
        }

    }
}
