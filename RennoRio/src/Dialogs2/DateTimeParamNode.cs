/*
 * A parameter row for entering a date, disabled when read-only. The constructor reads the starting
 * date from the suffix and falls back to 1 January 1900. It then stores that starting date in
 * valueKind. The display format depends on Globals.DateMdyFlag, but CurrentValue always returns
 * the date in DATEENGLISH with the invariant culture. The returned text therefore does not depend
 * on how the date is shown.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using RennoRio;
using RennoRio.Forms.Param.ParamClasses;

namespace Dialogs2
{
    /// <summary>
    /// Classe des contrôles Date
    /// </summary>
    [ToolboxItem(false)]
    partial class DateTimeParamNode : ParamOptionsBaseNode
    {
        #region -- Code généré par le Concepteur de composants --

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevComponents.Editors.DateTimeAdv.DateTimeInput dateTimeInput;

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
          this.dateTimeInput = new DevComponents.Editors.DateTimeAdv.DateTimeInput();
          ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput)).BeginInit();
          this.SuspendLayout();
          // dateTimeInput
          this.dateTimeInput.AutoAdvance = true;
          this.dateTimeInput.BackgroundStyle.Class = "TextBoxBorder";
          this.dateTimeInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
          this.dateTimeInput.ButtonDropDown.Visible = true;
          this.dateTimeInput.IsPopupCalendarOpen = false;
          this.dateTimeInput.Location = new System.Drawing.Point(250, 2);
          this.dateTimeInput.MinDate = new DateTime(1900, 1, 1, 0, 0, 0, 0);
          this.dateTimeInput.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
          this.dateTimeInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
          this.dateTimeInput.MonthCalendar.BackgroundStyle.Class = "";
          this.dateTimeInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput.MonthCalendar.ClearButtonVisible = true;
          this.dateTimeInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
          this.dateTimeInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
          this.dateTimeInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
          this.dateTimeInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
          this.dateTimeInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
          this.dateTimeInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
          this.dateTimeInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
          this.dateTimeInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput.MonthCalendar.DisplayMonth = new DateTime(2011, 9, 1, 0, 0, 0, 0);
          this.dateTimeInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
          this.dateTimeInput.MonthCalendar.MarkedDates = new DateTime[0];
          this.dateTimeInput.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
          this.dateTimeInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
          this.dateTimeInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
          this.dateTimeInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
          this.dateTimeInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
          this.dateTimeInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.dateTimeInput.MonthCalendar.TodayButtonVisible = true;
          this.dateTimeInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
          this.dateTimeInput.Name = "dateTimeInput";
          this.dateTimeInput.Size = new System.Drawing.Size(127, 20);
          this.dateTimeInput.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
          this.dateTimeInput.TabIndex = 1;
          // ParamOptionsDate
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.Controls.Add(this.dateTimeInput);
          this.Name = "ParamOptionsDate";
          this.Controls.SetChildIndex(this.dateTimeInput, 0);
          ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput)).EndInit();
          this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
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
        #endregion

        /// <summary>
        /// Retourne la date saisie
        /// </summary>
        internal override string CurrentValue
        {
            get
            {
                DateTime dt = this.dateTimeInput.Value;
                // The value is formatted with DATEENGLISH, not with the control's CustomFormat, so
                // the output does not change with the display setting.
                return (dt).ToString(DATEENGLISH, DateTimeFormatInfo.InvariantInfo);
            }
        }

        /// <summary>
        /// Constructeur vide
        /// </summary>
        public DateTimeParamNode() : this(null,"","","","",false)
        {
        }

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public DateTimeParamNode(DevComponents.AdvTree.Node _node, string _ligne, string _des, string _aide,string _suffixe, bool _readonly)
            : base(_node,_ligne,_des,_aide,_suffixe)
        {

          // (InitializeComponent() est appelé à partir d'ici.
          this.InitializeComponent();

          // Desactive le controle si nécessaire
          this.dateTimeInput.Enabled = _readonly != true;

          this.dateTimeInput.CustomFormat = MercatorApi.Api.Iif(Globals.DateMdyFlag, Globals.DateProdFormat, DATEENGLISH);
          // This default equals MinDate, and it stays when the suffix is not 10 characters long or
          // holds no valid date.
          this.dateTimeInput.Value        = new DateTime(1900,1,1);

          // The suffix is read as day, month and year by position, and the characters at indexes 2
          // and 5 are skipped. For example, "25/12/2023" gives j=25, m=12, a=2023. Day comes first
          // whatever DateMdyFlag says.
          if (_suffixe.Length == 10)
          {
            // A part that fails to parse leaves 0, which makes the DateTime constructor below
            // throw.
            int j = 0; int.TryParse(_suffixe.Substring(0, 2), out j);
            int m = 0; int.TryParse(_suffixe.Substring(3, 2), out m);
            int a = 0; int.TryParse(_suffixe.Substring(6, 4), out a);

            // Impossible dates such as a day of 31 in February throw here. The exception is
            // swallowed, so the 1900-01-01 default stays.
            try
            {
              this.dateTimeInput.Value = new DateTime(a, m, j);
            }
            catch
            {
            }
          }

          // The starting value is recorded in the same format CurrentValue produces.
          valueKind = this.dateTimeInput.Value.ToString(DATEENGLISH, DateTimeFormatInfo.InvariantInfo);

        }

        /// <summary>
        /// Donne le focus sur le premier controle de la ligne
        /// </summary>
        internal override void ApplyChanges()
        {
            this.dateTimeInput.Focus();
        }

    }
}
