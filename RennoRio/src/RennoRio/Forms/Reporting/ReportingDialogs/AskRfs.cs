/*
 * Shows a dialog where the user picks entries from three linked levels of drop-downs, then turns
 * the choice into a condition spliced into a SQL string supplied by the caller. The constructor
 * loads all three levels with one query into a shared DataSet and binds the top level. Handlers
 * then make each level's selection filter the rows offered at the next level. Combos sit in a left
 * and a right column; single mode hides the right column. On OK the deepest filled level decides
 * the condition, which replaces a placeholder token in the stored SQL that callers read through
 * Sql.
 */
#region
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio._BaseClasses;

#endregion

namespace RennoRio.Forms.Reporting.ReportingDialogs
{
    public class AskRfs : BaseForm2007
    {
        /// <summary>
        /// Caller's SQL; the OK handler rewrites it in place by replacing a placeholder token, so
        /// Sql returns the original text if the dialog was cancelled.
        /// </summary>
        internal string sqlText;
        /// <summary>
        /// Three result sets shared by every handler: Tables[0] top-level groups, Tables[1] items
        /// keyed by idparent to a group, Tables[2] sub-items keyed by idparent to an item.
        /// </summary>
        private DataSet m_expt;
        /// <summary>
        /// True selects single mode: only the left column is used and the placeholder token
        /// differs.
        /// </summary>
        private readonly bool m_oneOnly;
        private IContainer components;
        private PictureBox pictureBox_Question;
        private ButtonX buttonX1;
        internal PanelEx messagePanel;
        internal ComboBoxEx mainCombo;
        internal ComboBoxEx secondCombo;
        internal ComboBoxEx thirdCombo;
        internal ComboBoxEx fourthCombo;
        private ButtonX buttonX2;
        internal ComboBoxEx fifthCombo;
        internal ComboBoxEx sixthCombo;
        private RennoRio._BaseClasses.LabelX LabelX1;
        private RennoRio._BaseClasses.LabelX LabelX2;
        private RennoRio._BaseClasses.LabelX LabelX3;

        public AskRfs(string sql, bool onlyOne)
        {
            sqlText = sql;
            m_oneOnly = onlyOne;
            InitializeComponent();
            messagePanel.Text = _Divers.Iif_langue(Globals.Langue, "PELNETEC est sur le point d’extraire des données afin d’offrir un système de référence spatiale (SRS) optimal.",
                "PELNETEC is about to extract data to provide optimal spatial reference system (SRS).",
                "PELNETEC está a punto de extraer datos sobre los sistemas espaciales de referencia optimal (SRS).");
            pictureBox_Question.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(messagePanel);
            buttonX2.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            LabelX1.Text = _Divers.Iif_langue(Globals.Langue, "Région :", "Region :", "Région :");
            LabelX2.Text = _Divers.Iif_langue(Globals.Langue, "Pays :", "Country :", "País :");
            LabelX3.Text = _Divers.Iif_langue(Globals.Langue, "Continent :", "Continent :", "Continent :");

            // The right-hand combos start at x=296 and are 160 wide, so at width 373 they would be
            // cut off; hiding them leaves only main, third and sixth in use.
            if (onlyOne)
            {
                Width = 373;
                secondCombo.Visible = false;
                fourthCombo.Visible = false;
                fifthCombo.Visible = false;
            }

            // Returns three result sets in order, which become Tables[0..2] of m_expt; only groups
            // whose nomSource is 'IAF-T' reach the top level.
            string query = @"SELECT * FROM ( SELECT  DISTINCT IIF(R.name='RFG','IAF-T','IAF-A') as nomSource,R.idReferenceFromGroup as idReferenceFromGroup, R.name as name FROM        ReferenceFromGroup R, ReferenceFromGroup R2 WHERE       R2.idParent = R.idReferenceFromGroup) A
				Where		nomSource='IAF-T' ORDER BY      nomSource

				SELECT  DISTINCT IIF(R.name='RFG','IAF-T','IAF-A') as nomSource,R.idReferenceFromGroup as idparent,RC.idReferenceFromItem as idReferenceFromGroup,IIF(RC.name = null,null,RC.name) as name
				FROM        ReferenceFromItem RC, ReferenceFromGroup R, ReferenceFromGroup R2
				WHERE       R2.idParent = R.idReferenceFromGroup
				AND         RC.idReferenceFromGroup = R.idReferenceFromGroup
				ORDER BY    RC.name

				SELECT  DISTINCT IIF(R.name='RFG','IAF-T','IAF-A') as nomSource,R.idReferenceFromItem as idReferenceFromGroup ,R.idsubParent as idparent ,R.name as name FROM
				ReferenceFromItem R,
				ReferenceFromItem R2
				WHERE R2.idsubParent = R.idReferenceFromItem
				AND detail = 0
				ORDER BY
				nomSource";
            m_expt = Api.Zselect(Globals.RepData, query);
            // Without data, OK stays disabled and no handlers are attached, so the combos stay
            // empty and inert.
            if (m_expt == null) { buttonX1.Enabled = false; return; }
            Api.TrimEndDataSet(m_expt);
            // Puts a blank row first so the combo can show "nothing chosen"; setting SelectedValue
            // to "" below selects that row.
            AddSelectColumn(m_expt.Tables[0]);
            mainCombo.DisplayMember = "name";
            mainCombo.ValueMember = "idReferenceFromGroup";
            mainCombo.DataSource = m_expt.Tables[0];
            mainCombo.SelectedValue = "";
            secondCombo.DisplayMember = "name";
            secondCombo.ValueMember = "idReferenceFromGroup";
            // A copy, not the same table: two combos bound to one DataTable share a
            // CurrencyManager and would always show the same selection.
            secondCombo.DataSource = m_expt.Tables[0].Copy();
            secondCombo.SelectedValue = "";
            // Handlers are attached only after binding, so setting DataSource and SelectedValue
            // above does not run the cascade. The second and fourth handlers are only needed when
            // the right column is visible.
            mainCombo.SelectedValueChanged += mainCombo_SelectedValueChanged;
            if (!onlyOne) secondCombo.SelectedIndexChanged += secondCombo_SelectedIndexChanged;
            thirdCombo.SelectedValueChanged += thirdCombo_SelectedValueChanged;
            if (!onlyOne) fourthCombo.SelectedValueChanged += fourthCombo_SelectedValueChanged;
        }

        /// <summary>
        /// Read by the caller after the dialog closes with OK.
        /// </summary>
        public string Sql { get { return sqlText; } }

        /// <summary>
        /// Fills third and fourth with the Tables[1] rows whose idparent equals the chosen group; a
        /// blank or childless choice unbinds both instead.
        /// </summary>
        private void mainCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (mainCombo.SelectedValue == null || mainCombo.SelectedValue.ToString() == "")
            {
                thirdCombo.SelectedValue = "";
                fourthCombo.SelectedValue = "";
                thirdCombo.DataSource = null;
                fourthCombo.DataSource = null;
                return;
            }
            // The value goes unquoted into a DataTable.Select expression, so a group id of 12
            // gives "idparent=12".
            DataRow[] ff = m_expt.Tables[1].Select(string.Format("idparent={0}", mainCombo.SelectedValue));
            if (ff.Length == 0)
            {
                thirdCombo.SelectedValue = "";
                fourthCombo.SelectedValue = "";
                thirdCombo.DataSource = null;
                fourthCombo.DataSource = null;
                return;
            }
            // Clone copies only the schema, so c receives just the filtered rows plus a leading
            // blank row.
            DataTable c = m_expt.Tables[1].Clone();
            Api.DataTableAddRowsArray(c, ff);
            AddSelectColumn(c);
            thirdCombo.DisplayMember = "name";
            thirdCombo.ValueMember = "idReferenceFromGroup";
            fourthCombo.DisplayMember = "name";
            fourthCombo.ValueMember = "idReferenceFromGroup";
            thirdCombo.DataSource = c;
            fourthCombo.DataSource = c.Copy();
        }


        /// <summary>
        /// A right-column group choice clears every lower level, so the OK handler falls through to
        /// its group-pair branch.
        /// </summary>
        private void secondCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (secondCombo.SelectedValue != null && secondCombo.SelectedValue.ToString() != "")
            {
                sixthCombo.SelectedValue = "";
                sixthCombo.DataSource = null;
                fifthCombo.SelectedValue = "";
                fifthCombo.DataSource = null;
                thirdCombo.SelectedValue = "";
                thirdCombo.DataSource = null;
                fourthCombo.SelectedValue = "";
                fourthCombo.DataSource = null;
                return;
            }
            // When second goes back to blank, the lower levels are rebuilt from main's current
            // choice; the null arguments are unused by that handler.
            if (thirdCombo.DataSource == null) mainCombo_SelectedValueChanged(null, null);
        }

        /// <summary>
        /// Same cascade one level down: the Tables[2] rows whose idparent equals the chosen item
        /// fill sixth and fifth.
        /// </summary>
        private void thirdCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (thirdCombo.SelectedValue == null || thirdCombo.SelectedValue.ToString() == "")
            {
                sixthCombo.SelectedValue = "";
                sixthCombo.DataSource = null;
                fifthCombo.SelectedValue = "";
                fifthCombo.DataSource = null;
                return;
            }
            DataRow[] ff = m_expt.Tables[2].Select(string.Format("idparent={0}", thirdCombo.SelectedValue));
            if (ff.Length == 0)
            {
                sixthCombo.SelectedValue = "";
                sixthCombo.DataSource = null;
                fifthCombo.SelectedValue = "";
                fifthCombo.DataSource = null;
                return;
            }
            DataTable c = m_expt.Tables[2].Clone();
            Api.DataTableAddRowsArray(c, ff);
            AddSelectColumn(c);
            sixthCombo.DisplayMember = "name";
            sixthCombo.ValueMember = "idReferenceFromGroup";
            fifthCombo.DisplayMember = "name";
            fifthCombo.ValueMember = "idReferenceFromGroup";
            sixthCombo.DataSource = c;
            fifthCombo.DataSource = c.Copy();
        }


        /// <summary>
        /// Mirrors secondCombo's handler at the item level: a right-column item clears the sub-item
        /// level, and clearing it rebuilds that level from third if it was unbound.
        /// </summary>
        private void fourthCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (fourthCombo.SelectedValue != null && fourthCombo.SelectedValue.ToString() != "")
            {
                sixthCombo.SelectedValue = "";
                sixthCombo.DataSource = null;
                fifthCombo.SelectedValue = "";
                fifthCombo.DataSource = null;
            }
            else if (sixthCombo.DataSource == null) thirdCombo_SelectedValueChanged(null, null);
        }


        /// <summary>
        /// Despite its name this adds a blank row, not a column; InsertAt puts it first when rows
        /// exist, otherwise Add appends it.
        /// </summary>
        private void AddSelectColumn(DataTable dt)
        {
            DataRow dr = dt.NewRow();
            dr["idReferenceFromGroup"] = "";
            dr["name"] = "";
            if (dt.Rows.Count == 0)
                dt.Rows.Add(dr);
            else
                dt.Rows.InsertAt(dr, 0);
        }


        /// <summary>
        /// Branches are tried from the deepest level upward, and the first one whose combos are all
        /// filled wins. For example, in pair mode with only main "A" and second "B" set, sql
        /// becomes "RFG='A' AND RFG2='B' ". If nothing is chosen, " 1=2 " is used, a condition no
        /// row satisfies.
        /// </summary>
        private void buttonX1_Click(object sender, EventArgs e)
        {
            string sql;
            // A combo counts as filled when Api.IsNull of its value is not "", so the blank row
            // never satisfies a branch.
            if (!m_oneOnly && Api.IsNull(sixthCombo.SelectedValue) != "" && Api.IsNull(fifthCombo.SelectedValue) != "")
            {
                sql = string.Format("RFG='{0}' AND RFI='{1}' AND locality='{2}' AND locality2='{3}'",
                    Api.UnquoteSql(mainCombo.SelectedValue.ToString()),
                    Api.UnquoteSql(thirdCombo.SelectedValue.ToString()),
                    Api.UnquoteSql(sixthCombo.Text),
                    Api.UnquoteSql(fifthCombo.Text));
            }
            else if (!m_oneOnly && Api.IsNull(thirdCombo.SelectedValue) != "" && Api.IsNull(fourthCombo.SelectedValue) != "")
            {
                sql = string.Format("RFG='{0}' AND RFI='{1}' AND RFI2='{2}'",
                    Api.UnquoteSql(mainCombo.SelectedValue.ToString()),
                    Api.UnquoteSql(thirdCombo.Text),
                    Api.UnquoteSql(fourthCombo.Text));
            }
            else if (!m_oneOnly && Api.IsNull(mainCombo.SelectedValue) != "" && Api.IsNull(secondCombo.SelectedValue) != "")
            {
                sql = string.Format("RFG='{0}' AND RFG2='{1}' ",
                    Api.UnquoteSql(mainCombo.Text),
                    Api.UnquoteSql(secondCombo.Text));
            }
            else if (m_oneOnly && Api.IsNull(sixthCombo.SelectedValue) != "")
            {
                sql = string.Format("RFG='{0}' AND RFI='{1}' AND locality='{2}'",
                    Api.UnquoteSql(mainCombo.SelectedValue.ToString()),
                    Api.UnquoteSql(thirdCombo.SelectedValue.ToString()),
                    Api.UnquoteSql(sixthCombo.SelectedValue.ToString()));
            }
            else if (m_oneOnly && Api.IsNull(thirdCombo.SelectedValue) != "")
            {
                sql = string.Format("RFG='{0}' AND RFI='{1}'",
                    Api.UnquoteSql(mainCombo.SelectedValue.ToString()),
                    Api.UnquoteSql(thirdCombo.SelectedValue.ToString()));
            }
            else if (Api.IsNull(mainCombo.SelectedValue) != "")
            {
                // Only this branch leaves the value unquoted.
                sql = string.Format("RFG={0}", Api.UnquoteSql(mainCombo.SelectedValue.ToString()));
            }
            else sql = " 1=2 ";
            DialogResult = DialogResult.OK;
            // Each mode looks for its own pair of tokens in the caller's SQL; tokens for the other
            // mode are left untouched.
            if (m_oneOnly)
            {
                sqlText = sqlText.Replace("RFG=1=2", sql);
                sqlText = sqlText.Replace("AND 1=2", sql);
            }
            else
            {
                sqlText = sqlText.Replace("RFG=2=2", sql);
                sqlText = sqlText.Replace("AND 2=2", sql);
            }
        }

        /// <summary>
        /// Releases designer-created components before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls: the left column holds main, third and sixth at y=76, 102 and 128,
        /// and the right column holds second, fourth and fifth on the same rows. The designer label
        /// texts are replaced by localised ones in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            messagePanel = new PanelEx();
            pictureBox_Question = new PictureBox();
            buttonX2 = new ButtonX();
            buttonX1 = new ButtonX();
            mainCombo = new ComboBoxEx();
            secondCombo = new ComboBoxEx();
            thirdCombo = new ComboBoxEx();
            fourthCombo = new ComboBoxEx();
            fifthCombo = new ComboBoxEx();
            sixthCombo = new ComboBoxEx();
            LabelX1 = new RennoRio._BaseClasses.LabelX();
            LabelX2 = new RennoRio._BaseClasses.LabelX();
            LabelX3 = new RennoRio._BaseClasses.LabelX();
            ((ISupportInitialize)pictureBox_Question).BeginInit();
            SuspendLayout();
            // messagePanel
            messagePanel.AntiAlias = false;
            messagePanel.CanvasColor = SystemColors.Control;
            messagePanel.Location = new Point(53, 17);
            messagePanel.Name = "messagePanel";
            messagePanel.Size = new Size(306, 53);
            messagePanel.Style.Border = eBorderType.SingleLine;
            messagePanel.Style.BorderWidth = 0;
            messagePanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            messagePanel.Style.GradientAngle = 90;
            messagePanel.Style.LineAlignment = StringAlignment.Near;
            messagePanel.Style.WordWrap = true;
            messagePanel.TabIndex = 0;
            // pictureBox_Question
            pictureBox_Question.BackColor = Color.Transparent;
            pictureBox_Question.Location = new Point(10, 10);
            pictureBox_Question.Name = "pictureBox_Question";
            pictureBox_Question.Size = new Size(32, 32);
            pictureBox_Question.TabIndex = 7;
            pictureBox_Question.TabStop = false;
            // buttonX2
            buttonX2.AccessibleRole = AccessibleRole.PushButton;
            buttonX2.Anchor = AnchorStyles.Bottom;
            buttonX2.ColorTable = eButtonColor.OrangeWithBackground;
            buttonX2.DialogResult = DialogResult.Cancel;
            buttonX2.Location = new Point(289, 182);
            buttonX2.Name = "buttonX2";
            buttonX2.Size = new Size(77, 24);
            buttonX2.TabIndex = 11;
            buttonX2.Text = "Cancel";
            // buttonX1
            buttonX1.AccessibleRole = AccessibleRole.PushButton;
            buttonX1.Anchor = AnchorStyles.Bottom;
            buttonX1.ColorTable = eButtonColor.OrangeWithBackground;
            buttonX1.Location = new Point(206, 182);
            buttonX1.Name = "buttonX1";
            buttonX1.Size = new Size(77, 24);
            buttonX1.TabIndex = 10;
            buttonX1.Text = "OK";
            buttonX1.Click += buttonX1_Click;
            // mainCombo
            mainCombo.DisplayMember = "Text";
            mainCombo.DrawMode = DrawMode.OwnerDrawFixed;
            mainCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            mainCombo.FormattingEnabled = true;
            mainCombo.ItemHeight = 14;
            mainCombo.Location = new Point(118, 76);
            mainCombo.Name = "mainCombo";
            mainCombo.Size = new Size(160, 20);
            mainCombo.TabIndex = 2;
            // secondCombo
            secondCombo.DisplayMember = "Text";
            secondCombo.DrawMode = DrawMode.OwnerDrawFixed;
            secondCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            secondCombo.FormattingEnabled = true;
            secondCombo.ItemHeight = 14;
            secondCombo.Location = new Point(296, 76);
            secondCombo.Name = "secondCombo";
            secondCombo.Size = new Size(160, 20);
            secondCombo.TabIndex = 3;
            // thirdCombo
            thirdCombo.DisplayMember = "Text";
            thirdCombo.DrawMode = DrawMode.OwnerDrawFixed;
            thirdCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            thirdCombo.FormattingEnabled = true;
            thirdCombo.ItemHeight = 14;
            thirdCombo.Location = new Point(118, 102);
            thirdCombo.Name = "thirdCombo";
            thirdCombo.Size = new Size(160, 20);
            thirdCombo.TabIndex = 5;
            // fourthCombo
            fourthCombo.DisplayMember = "Text";
            fourthCombo.DrawMode = DrawMode.OwnerDrawFixed;
            fourthCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            fourthCombo.FormattingEnabled = true;
            fourthCombo.ItemHeight = 14;
            fourthCombo.Location = new Point(296, 102);
            fourthCombo.Name = "fourthCombo";
            fourthCombo.Size = new Size(160, 20);
            fourthCombo.TabIndex = 6;
            // fifthCombo
            fifthCombo.DisplayMember = "Text";
            fifthCombo.DrawMode = DrawMode.OwnerDrawFixed;
            fifthCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            fifthCombo.FormattingEnabled = true;
            fifthCombo.ItemHeight = 14;
            fifthCombo.Location = new Point(296, 128);
            fifthCombo.Name = "fifthCombo";
            fifthCombo.Size = new Size(160, 20);
            fifthCombo.TabIndex = 9;
            // sixthCombo
            sixthCombo.DisplayMember = "Text";
            sixthCombo.DrawMode = DrawMode.OwnerDrawFixed;
            sixthCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            sixthCombo.FormattingEnabled = true;
            sixthCombo.ItemHeight = 14;
            sixthCombo.Location = new Point(118, 128);
            sixthCombo.Name = "sixthCombo";
            sixthCombo.Size = new Size(160, 20);
            sixthCombo.TabIndex = 8;
            // LabelX1
            LabelX1.BackgroundStyle.Class = "";
            LabelX1.BackgroundStyle.CornerType = eCornerType.Square;
            LabelX1.Location = new Point(-3, 73);
            LabelX1.Name = "LabelX1";
            LabelX1.Size = new Size(106, 23);
            LabelX1.TabIndex = 1;
            LabelX1.Text = "Région :";
            LabelX1.TextAlignment = StringAlignment.Far;
            // LabelX2
            LabelX2.BackgroundStyle.Class = "";
            LabelX2.BackgroundStyle.CornerType = eCornerType.Square;
            LabelX2.Location = new Point(-3, 99);
            LabelX2.Name = "LabelX2";
            LabelX2.Size = new Size(106, 23);
            LabelX2.TabIndex = 4;
            LabelX2.Text = "País :";
            LabelX2.TextAlignment = StringAlignment.Far;
            // LabelX3
            LabelX3.BackgroundStyle.Class = "";
            LabelX3.BackgroundStyle.CornerType = eCornerType.Square;
            LabelX3.Location = new Point(-3, 125);
            LabelX3.Name = "LabelX3";
            LabelX3.Size = new Size(106, 23);
            LabelX3.TabIndex = 7;
            LabelX3.Text = "Continent :";
            LabelX3.TextAlignment = StringAlignment.Far;
            // AskRfs
            AcceptButton = buttonX1;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonX2;
            ClientSize = new Size(546, 226);
            Controls.Add(LabelX3);
            Controls.Add(LabelX2);
            Controls.Add(LabelX1);
            Controls.Add(fifthCombo);
            Controls.Add(sixthCombo);
            Controls.Add(fourthCombo);
            Controls.Add(thirdCombo);
            Controls.Add(secondCombo);
            Controls.Add(mainCombo);
            Controls.Add(messagePanel);
            Controls.Add(pictureBox_Question);
            Controls.Add(buttonX2);
            Controls.Add(buttonX1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AskRfs";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            ((ISupportInitialize)pictureBox_Question).EndInit();
            ResumeLayout(false);
        }
    }
}
