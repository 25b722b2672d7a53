using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using RennoRio._BaseClasses;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankDomForm
    {
        private void BuildGridColumns(object sender, System.EventArgs e)
        {
            //  On spécifie les limites du GridMaster
            detailGrids.GridMaster.AllowRupture = false;
            detailGrids.GridMaster.AllowFilter = false;
            detailGrids.GridMaster.AutoGenerateColumns = false;

            //  On spécifie les limites du GridDetails
            detailGrids.GridDetails.AllowRupture = false;
            detailGrids.GridDetails.AllowFilter = false;
            detailGrids.GridDetails.AutoGenerateColumns = false;

            //  On spécifie quel sera le mode de relationnement des Datatables à afficher dans detailGrids
            detailGrids.DataRelation = dataSet.Relations[0];

            //  Colonne multi pointage
            var mp = new CheckBoxColumn
                       {
                           Name = StringPool.GetString(25986),
                           HeaderText = "",
                           CheckValueChecked = true,
                           CheckValueUnchecked = false,
                           DataPropertyName = StringPool.GetString(25986),
                           Width = 40,
                           DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter }
                       };
            detailGrids.GridMaster.Columns.Add(mp);
            detailGrids.GridMaster.Columns.Add(StringPool.GetString(114998), StringPool.GetString(9708));
            detailGrids.GridMaster.Columns[StringPool.GetString(114998)].Width = 85;
            detailGrids.GridMaster.Columns[StringPool.GetString(114998)].DataPropertyName = StringPool.GetString(114998);
            detailGrids.GridMaster.Columns[StringPool.GetString(114998)].ReadOnly = true;

            var bts1 = new GridPro.DataGridViewHidableButtonXColumn { Name = StringPool.GetString(573633), Image = Resources2._catch };
            detailGrids.GridMaster.Columns.Add(bts1);
            detailGrids.GridMaster.Columns[StringPool.GetString(573633)].Width = 34;
            detailGrids.GridMaster.Columns[StringPool.GetString(573633)].HeaderText = "";
            detailGrids.GridMaster.ColumnWhereEnterSimulatesClick = bts1;

            detailGrids.GridMaster.Columns.Add(StringPool.GetString(17453), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(572000), StringPool.GetString(571991), StringPool.GetString(571984)));
            detailGrids.GridMaster.Columns[StringPool.GetString(17453)].Width = 217;
            detailGrids.GridMaster.Columns[StringPool.GetString(17453)].DataPropertyName = StringPool.GetString(17453);
            detailGrids.GridMaster.Columns[StringPool.GetString(17453)].ReadOnly = true;

            detailGrids.GridMaster.Columns.Add(StringPool.GetString(360879), "");
            detailGrids.GridMaster.Columns[StringPool.GetString(360879)].Width = 40;
            detailGrids.GridMaster.Columns[StringPool.GetString(360879)].DataPropertyName = StringPool.GetString(360879);
            detailGrids.GridMaster.Columns[StringPool.GetString(360879)].ReadOnly = true;
            detailGrids.GridMaster.Columns[StringPool.GetString(360879)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            detailGrids.GridMaster.Columns.Add(StringPool.GetString(60299), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(884842), StringPool.GetString(884855), StringPool.GetString(237001)));
            detailGrids.GridMaster.Columns[StringPool.GetString(60299)].Width = 85;
            detailGrids.GridMaster.Columns[StringPool.GetString(60299)].DataPropertyName = StringPool.GetString(60299);
            detailGrids.GridMaster.Columns[StringPool.GetString(60299)].ReadOnly = true;
            detailGrids.GridMaster.Columns[StringPool.GetString(60299)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            detailGrids.GridMaster.Columns[StringPool.GetString(60299)].DefaultCellStyle.Format = dialogCaption;

            detailGrids.GridMaster.Columns.Add(StringPool.GetString(1055435), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(318576), StringPool.GetString(318591), StringPool.GetString(318608)));
            detailGrids.GridMaster.Columns[StringPool.GetString(1055435)].Width = 217;
            detailGrids.GridMaster.Columns[StringPool.GetString(1055435)].DataPropertyName = StringPool.GetString(1055435);
            detailGrids.GridMaster.Columns[StringPool.GetString(1055435)].ReadOnly = true;

            detailGrids.GridMaster.Columns.Add(StringPool.GetString(1055450), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(880713), StringPool.GetString(880728), StringPool.GetString(880739)));
            detailGrids.GridMaster.Columns[StringPool.GetString(1055450)].Width = 85;
            detailGrids.GridMaster.Columns[StringPool.GetString(1055450)].DataPropertyName = StringPool.GetString(1055450);
            detailGrids.GridMaster.Columns[StringPool.GetString(1055450)].ReadOnly = true;
            detailGrids.GridMaster.Columns[StringPool.GetString(1055450)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            detailGrids.GridMaster.Columns[StringPool.GetString(1055450)].DefaultCellStyle.Format = Globals.CptaBasePict.Replace(StringPool.GetString(972138), Globals.PictCpta);

            //------>  Filtres
            var FilterList = new System.Collections.Generic.List<TorlevikComboItem>();
            string itemName = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1055471), StringPool.GetString(1055510), StringPool.GetString(1055569));
            short i = 1;
            foreach (string c in itemName.Split(','))
            {
                FilterList.Add(new TorlevikComboItem(c, i));
                i++;
            }
            var MercatorFilterCol = new DataGridViewComboBoxExColumn
                         {
                             DropDownStyle = ComboBoxStyle.DropDownList,
                             Name = StringPool.GetString(1055614),
                             HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1055625), StringPool.GetString(1055650), StringPool.GetString(1055677)),
                             DataPropertyName = StringPool.GetString(1055614),
                             DataSource = FilterList,
                             DisplayMember = StringPool.GetString(9685),
                             ValueMember = StringPool.GetString(10197),
                             Width = 110
                         };

            detailGrids.GridMaster.Columns.Add(MercatorFilterCol);
            detailGrids.GridMaster.Columns.Add(StringPool.GetString(1055704), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1055721), StringPool.GetString(1055736), StringPool.GetString(1055751)));
            detailGrids.GridMaster.Columns[StringPool.GetString(1055704)].Width = 160;
            detailGrids.GridMaster.Columns[StringPool.GetString(1055704)].DataPropertyName = StringPool.GetString(1055704);
            detailGrids.GridMaster.Columns[StringPool.GetString(1055704)].ReadOnly = true;
            detailGrids.GridMaster.Columns.Add(StringPool.GetString(1055764), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1055781), StringPool.GetString(1055806), StringPool.GetString(1055833)));
            detailGrids.GridMaster.Columns[StringPool.GetString(1055764)].Width = 68;
            detailGrids.GridMaster.Columns[StringPool.GetString(1055764)].DataPropertyName = StringPool.GetString(1055764);
            detailGrids.GridMaster.Columns[StringPool.GetString(1055764)].ReadOnly = true;

            //  Colonne multi pointage
            var mp1 = new CheckBoxColumn
                       {
                           Name = StringPool.GetString(1055856),
                           HeaderText = StringPool.GetString(1055873),
                           CheckValueChecked = true,
                           CheckValueUnchecked = false,
                           DataPropertyName = StringPool.GetString(1055856),
                           Width = 40,
                           DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter }
                       };
            detailGrids.GridMaster.Columns.Add(mp1);
            detailGrids.GridMaster.Columns.Add(StringPool.GetString(30352), StringPool.GetString(30352));
            detailGrids.GridMaster.Columns[StringPool.GetString(30352)].DataPropertyName = StringPool.GetString(30352);
            detailGrids.GridMaster.Columns[StringPool.GetString(30352)].Visible = false;
            detailGrids.GridMaster.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            detailGrids.GridMaster.CellSuperClick += OnMasterCellClickShowSignature;
            detailGrids.GridMaster.CellValueChanged += OnMasterCheckChangedSelectAll;
            detailGrids.GridMaster.DataError += OnMasterGridDataError;
            detailGrids.GridMaster.KeyDown += HandleEscapeKey;

            detailGrids.GridDetails.Columns.Add(StringPool.GetString(1055882), "");
            detailGrids.GridDetails.Columns[StringPool.GetString(1055882)].Width = 26;
            detailGrids.GridDetails.Columns[StringPool.GetString(1055882)].DataPropertyName = "";
            detailGrids.GridDetails.Columns[StringPool.GetString(1055882)].ReadOnly = true;

            //  Colonne multi pointage
            var mp2 = new CheckBoxColumn
                       {
                           Name = StringPool.GetString(25986),
                           HeaderText = "",
                           CheckValueChecked = true,
                           CheckValueUnchecked = false,
                           DataPropertyName = StringPool.GetString(25986),
                           Width = 40,
                           DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter }
                       };
            detailGrids.GridDetails.Columns.Add(mp2);


            detailGrids.GridDetails.Columns.Add(StringPool.GetString(23601), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(848007), StringPool.GetString(1055893), StringPool.GetString(24450)));
            detailGrids.GridDetails.Columns[StringPool.GetString(23601)].Width = 65;
            detailGrids.GridDetails.Columns[StringPool.GetString(23601)].DataPropertyName = StringPool.GetString(23601);
            detailGrids.GridDetails.Columns[StringPool.GetString(23601)].ReadOnly = true;

            detailGrids.GridDetails.Columns.Add(StringPool.GetString(26560), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972175), StringPool.GetString(972180), StringPool.GetString(972185)));
            detailGrids.GridDetails.Columns[StringPool.GetString(26560)].Width = 75;
            detailGrids.GridDetails.Columns[StringPool.GetString(26560)].DataPropertyName = StringPool.GetString(26560);
            detailGrids.GridDetails.Columns[StringPool.GetString(26560)].ReadOnly = true;
            detailGrids.GridDetails.Columns[StringPool.GetString(26560)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;


            var bts2 = new GridPro.DataGridViewHidableButtonXColumn { Name = StringPool.GetString(573633), Image = Resources2._catch };
            detailGrids.GridDetails.Columns.Add(bts2);
            detailGrids.GridDetails.Columns[StringPool.GetString(573633)].Width = 34;
            detailGrids.GridDetails.Columns[StringPool.GetString(573633)].HeaderText = "";
            detailGrids.GridDetails.ColumnWhereEnterSimulatesClick = bts2;

            detailGrids.GridDetails.Columns.Add(StringPool.GetString(33195), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(235054), StringPool.GetString(707964), StringPool.GetString(235054)));
            detailGrids.GridDetails.Columns[StringPool.GetString(33195)].Width = 68;
            detailGrids.GridDetails.Columns[StringPool.GetString(33195)].DataPropertyName = StringPool.GetString(33195);
            detailGrids.GridDetails.Columns[StringPool.GetString(33195)].ReadOnly = true;

            detailGrids.GridDetails.Columns.Add(StringPool.GetString(60604), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(571858), StringPool.GetString(571835), StringPool.GetString(571818)));
            detailGrids.GridDetails.Columns[StringPool.GetString(60604)].Width = 68;
            detailGrids.GridDetails.Columns[StringPool.GetString(60604)].DataPropertyName = StringPool.GetString(60604);
            detailGrids.GridDetails.Columns[StringPool.GetString(60604)].ReadOnly = true;

            detailGrids.GridDetails.Columns.Add(StringPool.GetString(360879), "");
            detailGrids.GridDetails.Columns[StringPool.GetString(360879)].Width = 40;
            detailGrids.GridDetails.Columns[StringPool.GetString(360879)].DataPropertyName = StringPool.GetString(360879);
            detailGrids.GridDetails.Columns[StringPool.GetString(360879)].ReadOnly = true;
            detailGrids.GridDetails.Columns[StringPool.GetString(360879)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            var dtbC = new GridPro.DataGridViewDoubleTextBoxColumn
                 {
                     Name = StringPool.GetString(60299),
                     HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(884842), StringPool.GetString(884855), StringPool.GetString(237001)),
                     Width = 85,
                     DisplayFormat = dialogCaption,
                     DataPropertyName = StringPool.GetString(60299),
                     DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleRight },
                     Increment = 0
                 };
            dtbC.DisplayFormat = dialogCaption;
            detailGrids.GridDetails.Columns.Add(dtbC);

            detailGrids.GridDetails.Columns.Add(StringPool.GetString(30386), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(707975), StringPool.GetString(707990), StringPool.GetString(708011)));
            detailGrids.GridDetails.Columns[StringPool.GetString(30386)].Width = 180;
            detailGrids.GridDetails.Columns[StringPool.GetString(30386)].DataPropertyName = StringPool.GetString(30386);

            //  Références vers les clés des tables associées
            var ass = detailGrids.GridDetails.Columns.Add(StringPool.GetString(26547), StringPool.GetString(26547));
            detailGrids.GridDetails.Columns[StringPool.GetString(26547)].DataPropertyName = StringPool.GetString(26547);
            detailGrids.GridDetails.Columns[StringPool.GetString(26547)].Visible = false;

            var dts = detailGrids.GridDetails.Columns.Add(StringPool.GetString(9782), StringPool.GetString(9782));
            detailGrids.GridDetails.Columns[StringPool.GetString(9782)].DataPropertyName = StringPool.GetString(9782);
            detailGrids.GridDetails.Columns[StringPool.GetString(9782)].Visible = false;

            var dtb = detailGrids.GridDetails.Columns.Add(StringPool.GetString(24437), StringPool.GetString(24437));
            detailGrids.GridDetails.Columns[StringPool.GetString(24437)].DataPropertyName = StringPool.GetString(24437);
            detailGrids.GridDetails.Columns[StringPool.GetString(24437)].Visible = false;

            detailGrids.GridDetails.CellEndEdit += OnDetailsCellClickRecalculate;
            detailGrids.GridDetails.CellSuperClick += OnDetailsCellClickShowBooking;
            detailGrids.GridDetails.CellValueChanged += OnDetailsCheckChangedUpdateMaster;
            detailGrids.GridDetails.CellFormatting += OnDetailsCellFormatting;
            detailGrids.GridDetails.DataError += OnDetailsGridDataError;
            detailGrids.GridDetails.RightClickSelectCell = true;

            //------>  Insertion des lignes du menu contextuel
            //
            var miVentil = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318695), StringPool.GetString(318714), StringPool.GetString(318747)));
            miVentil.Name = StringPool.GetString(1055910);
            miVentil.Click += OnSelectAllMenuClick;
            //
            var miMonstre = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318793), StringPool.GetString(318816), StringPool.GetString(318849)));
            miMonstre.Name = StringPool.GetString(318876);
            miMonstre.Click += OnSelectAllMenuClick;
            detailGrids.GridMaster.ContextMenuStripGrid.Items.Insert(0, new System.Windows.Forms.ToolStripSeparator());
            detailGrids.GridMaster.ContextMenuStripGrid.Items.Insert(0, miMonstre);
            detailGrids.GridMaster.ContextMenuStripGrid.Items.Insert(0, miVentil);
            //
            var miVentilDetail = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318695), StringPool.GetString(318714), StringPool.GetString(318747)));
            miVentilDetail.Name = StringPool.GetString(318770);
            miVentilDetail.Click += OnSelectAllDetailsMenuClick;
            //
            var miMonstreDetail = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318793), StringPool.GetString(318816), StringPool.GetString(318849)));
            miMonstreDetail.Name = StringPool.GetString(318876);
            miMonstreDetail.Click += OnSelectAllDetailsMenuClick;
            //
            var miUnmarkDetail = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1055935), StringPool.GetString(1055976), StringPool.GetString(1056021)));
            miUnmarkDetail.Name = StringPool.GetString(1056066);
            miUnmarkDetail.Click += OnUnmarkDetailRow;
            //
            var miMarkDetailValid = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1056087), StringPool.GetString(1056112), StringPool.GetString(1056147)));
            miMarkDetailValid.Name = StringPool.GetString(1056166);
            miMarkDetailValid.Click += OnMarkDetailRowValid;
            detailGrids.GridDetails.ContextMenuStripGrid.Opening += OnDetailsContextMenuOpening;
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, new System.Windows.Forms.ToolStripSeparator());
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, miMarkDetailValid);
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, miUnmarkDetail);
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, new System.Windows.Forms.ToolStripSeparator());
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, miMonstreDetail);
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, miVentilDetail);

            OnFormResizeLayoutButtons(null, null);

            amountInput.DisplayFormat = dialogCaption;

            RecalculateMasterTotals();

            //  On accepte les modifs sur les tables
            dataSet.AcceptChanges();
        }
    }
}
