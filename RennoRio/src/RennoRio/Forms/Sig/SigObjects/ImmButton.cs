/*
 * A ButtonX-based movable control that builds a schedule of period rows into the DataTable behind
 * the host form's ImmData grid. OnAfterRead enables the button only when the current record's flag
 * column is false and a database query returns zero, then raises AfterRead. A click runs
 * GenerateImmData. That method reads the record from the SigForm, validates it in a fixed order
 * and maps periodicity to steps per year. It then generates amounts with the method-2 or method-3
 * formula, optionally splits yearly rows into period rows when manualAmort is set, and recomputes
 * running residuals with ResetResidual. The global period table Globals.PeriodesCptaImm is shared
 * throughout, and its order column is used as a row index.
 */
namespace RennoRio.Forms.Sig.SigObjects
{
    using MercatorApi;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using DevComponents.DotNetBar;
    using Dialogs2;
    using RennoRio.Forms.Sig.SigGrids;
    using RennoRio.Forms.Sig;

    /// <summary>
    /// Hidden from the toolbox and given an empty designer category, so the control is only created
    /// in code.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("")]
    public class ImmButton : ButtonX, RennoRio.MovableControls.Interfaces.IMovableControl, IDisposable
    {
        /// <summary>
        /// Host form, assigned through the Form property and cast to SigForm when generating; every
        /// data access goes through it.
        /// </summary>
        private RennoRio.MovableControls.Interfaces.IFormForMovableControls _Form;
        private bool _UserMode;
        /// <summary>
        /// Backing field for AfterDone; internal so other classes in the assembly can set it
        /// directly.
        /// </summary>
        internal bool AfterDoneFlag;

        // Fields
        private List<RennoRio.MovableControls.MovableExpression> _ExpressionsToRefresh;
        
        // Events
        [Category("Mercator"), Description("After reading current record value"), Browsable(true)]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// Raised from OnAfterWrite; nothing else in this class writes records.
        /// </summary>
        [Category("Mercator"), Description("After writing current record value"), Browsable(true)]
        public event AfterWriteHandler AfterWrite;

        /// <summary>
        /// Raised from OnBeforeWrite with the caller's arguments, unchanged.
        /// </summary>
        [Category("Mercator"), Description("Before writing current record value"), Browsable(true)]
        public event BeforeWriteHandler BeforeWrite;

        // Methods
        public ImmButton()
        {
            // The constructor only sets appearance: role, orange color table, a 28 by 20 size,
            // style-manager styling and an image from resources.
            base.AccessibleRole = AccessibleRole.PushButton;
            base.ColorTable = eButtonColor.OrangeWithBackground;
            base.Size = new Size(0x1c, 20);
            base.Style = eDotNetBarStyle.StyleManagerControlled;
            base.Image = Resources2.magic16;
        }

        /// <summary>
        /// Write-once while unset: the setter accepts a value only while _Form is null, so the
        /// first non-null form stays bound and later assignments are ignored.
        /// </summary>
        public RennoRio.MovableControls.Interfaces.IFormForMovableControls Form
        {
            get
            {
                return this._Form;
            }
            set
            {
                if (this._Form == null)
                {
                    this._Form = value;
                }
            }
        }

        /// <summary>
        /// Plain stored flag; this class never reads it.
        /// </summary>
        public bool UserMode
        {
            get
            {
                return this._UserMode;
            }
            set
            {
                this._UserMode = value;
            }
        }

        /// <summary>
        /// Wraps AfterDoneFlag with no added logic; the flag is not consulted anywhere in this
        /// class.
        /// </summary>
        public bool AfterDone
        {
            get
            {
                return this.AfterDoneFlag;
            }
            set
            {
                this.AfterDoneFlag = value;
            }
        }

        /// <summary>
        /// Stored as given, with no copy or null check; this class does not read or iterate the
        /// list.
        /// </summary>
        public List<RennoRio.MovableControls.MovableExpression> ExpressionsToRefresh
        {
            get
            {
                return this._ExpressionsToRefresh;
            }
            set
            {
                this._ExpressionsToRefresh = value;
            }
        }

        /// <summary>
        /// Decides the enabled state before raising AfterRead, so handlers see the button already
        /// enabled or disabled for the newly read record.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            // Needs at least one row in the form's DataSource; a true flag in that row disables
            // the button without querying the database.
            if (Convert.ToBoolean(this.Form.DataSource.Rows[0][StringPool.GetString(773323)]))
            {
                this.Enabled = false;
            }
            else
            {
                // Runs a parameterised query through Api.Zselect, passing the record's key column
                // (the same key later written into each generated row) as a Char parameter.
                DataSet set = Api.Zselect(Globals.RepData, StringPool.GetString(1754784), new MercatorSqlParam(StringPool.GetString(30963), this.Form.DataSource.Rows[0][StringPool.GetString(773372)], SqlDbType.Char));
                if (set == null)
                {
                    // A null result is treated as "not allowed" rather than an error, so the
                    // button stays disabled.
                    this.Enabled = false;
                }
                else
                {
                    // Enabled only when the first row of the first result table holds exactly 0 in
                    // the read column; any other number disables it.
                    this.Enabled = Convert.ToInt32(set.Tables[0].Rows[0][StringPool.GetString(1696759)]) == 0;
                }
            }
            if (this.AfterRead != null)
            {
                this.AfterRead(this, e);
            }
        }

        /// <summary>
        /// Only raises AfterWrite, passing this control as sender.
        /// </summary>
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (this.AfterWrite != null)
            {
                this.AfterWrite(this, e);
            }
        }

        /// <summary>
        /// Only raises BeforeWrite, passing this control as sender.
        /// </summary>
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (this.BeforeWrite != null)
            {
                this.BeforeWrite(this, e);
            }
        }

        /// <summary>
        /// The base click runs first, then the schedule is generated with grid focusing enabled;
        /// the returned flag is not acted on here.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Passing false means a successful run ends by focusing the ImmData grid.
            bool done = this.GenerateImmData(false);
        }

        /// <summary>
        /// Returns false as soon as a check fails or the user cancels, usually after a Stop
        /// message; true only after the schedule is fully written to the grid's table. Amounts are
        /// computed on the absolute gross value and the sign is restored at the end.
        /// </summary>
        public bool GenerateImmData(bool ignoreFocusGrid)
        {
            // Form must be a SigForm here; the cast throws for any other host.
            SigForm form = (SigForm) this.Form;
            // All nine inputs are read up front from the current data row, so later checks and
            // formulas see one consistent snapshot even if controls change meanwhile.
            int amortMethod = Convert.ToInt32(form.DataSourceRow[StringPool.GetString(1696994)]);
            int periodicity = Convert.ToInt32(form.DataSourceRow[StringPool.GetString(1697712)]);
            double grossValue = Convert.ToDouble(form.DataSourceRow[StringPool.GetString(1696973)]);
            bool prorata = Convert.ToBoolean(form.DataSourceRow[StringPool.GetString(1746609)]);
            DateTime purchaseDate = Convert.ToDateTime(form.DataSourceRow[StringPool.GetString(1746575)]);
            double amortPercent = Convert.ToDouble(form.DataSourceRow[StringPool.GetString(1746596)]);
            bool manualAmort = Convert.ToBoolean(form.DataSourceRow[StringPool.GetString(1746630)]);
            int firstYear = Convert.ToInt32(form.DataSourceRow[StringPool.GetString(1697676)]);
            int firstPeriod = Convert.ToInt32(form.DataSourceRow[StringPool.GetString(1697693)]);
            // When PeriodicityImmValue is Monthly, only periodicity 5 is accepted.
            if ((Globals.PeriodicityImmValue == PeriodicityEnum.Monthly) && (periodicity != 5))
            {
                // Each failing check follows the same pattern: a Stop message picked from three
                // language variants by Globals.Langue, focus on the first control bound to the
                // offending column, then return false. The first failing check in this order wins.
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1754970), StringPool.GetString(1755027), StringPool.GetString(1755076)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1697712));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            // A zero gross value is rejected; a negative one passes and is handled later through
            // the negative flag.
            if (grossValue == 0.0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1755127), StringPool.GetString(1755178), StringPool.GetString(1755227)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1696973));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            // Prorata needs a purchase date later than the base date that also initialises
            // periodEnd below.
            if (prorata && (purchaseDate <= new DateTime(1900, 1, 1)))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1755302), StringPool.GetString(1755351), StringPool.GetString(1755398)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1746575));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            // The percentage must lie in the range above 0 and up to 100 inclusive; the next check
            // narrows that to at most 50 when manualAmort is set.
            if (amortPercent == 0.0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1755469), StringPool.GetString(1755500), StringPool.GetString(1755541)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1746596));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            if (amortPercent > 100.0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1755580), StringPool.GetString(1755633), StringPool.GetString(1755690)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1746596));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            if ((amortPercent > 50.0) && manualAmort)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1755735), StringPool.GetString(1755786), StringPool.GetString(1755841)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1746596));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            // Unlike the other checks, the year is validated through its control: it must exist
            // and be a MovableComboBox, otherwise a plain untranslated message is shown and no
            // control is focused.
            List<Control> yearControls = form.FindMovableControlsBySource(StringPool.GetString(1697676));
            if ((yearControls.Count == 0) || !(yearControls[0] is RennoRio.MovableControls.MovableComboBox))
            {
                Dialogs.Stop(StringPool.GetString(1697733));
                return false;
            }
            // Tests the combo's displayed text rather than firstYear, so a blank combo blocks
            // generation even when the row holds a number.
            if (((RennoRio.MovableControls.MovableComboBox) yearControls[0]).Text.Trim() == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1697812), StringPool.GetString(1697865), StringPool.GetString(1697906)));
                form.FocusControl(yearControls[0]);
                return false;
            }
            if (firstPeriod == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1697955), StringPool.GetString(1698012), StringPool.GetString(1755884)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1697693));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            if (periodicity == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1755931), StringPool.GetString(1755972), StringPool.GetString(1756013)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1697712));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            // Manual mode needs periodicity 1. Combined with the Monthly rule above, which
            // requires periodicity 5, manual mode never gets past these checks while
            // PeriodicityImmValue is Monthly.
            if ((periodicity != 1) && manualAmort)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1756064), StringPool.GetString(1756121), StringPool.GetString(1756190)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1697712));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            if (amortMethod == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1756245), StringPool.GetString(1756280), StringPool.GetString(1756315)));
                List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1696994));
                if (controls.Count > 0)
                {
                    form.FocusControl(controls[0]);
                }
                return false;
            }
            // stepsPerYear is how many rows are generated before moving to the next year, and
            // periodStep is how many period rows are skipped between rows within a year. For
            // example, periodicity 3 gives 4 rows per year, 3 periods apart.
            int stepsPerYear = 1;
            int periodStep = 12;
            // Periodicity 5 and manual mode generate one row per year; the remaining periodicities
            // 1 to 4 split the year into 12, 6, 4 or 2 steps.
            if ((periodicity == 5 || manualAmort) && (Globals.PeriodicityImmValue == PeriodicityEnum.Monthly))
            {
                stepsPerYear = 1;
                periodStep = 4;
            }
            else if ((periodicity == 5 || manualAmort) && (Globals.PeriodicityImmValue != PeriodicityEnum.Monthly))
            {
                stepsPerYear = 1;
                periodStep = 12;
            }
            else if (periodicity == 1)
            {
                stepsPerYear = 12;
                periodStep = 1;
            }
            else if (periodicity == 2)
            {
                stepsPerYear = 6;
                periodStep = 2;
            }
            else if (periodicity == 3)
            {
                stepsPerYear = 4;
                periodStep = 3;
            }
            else if (periodicity == 4)
            {
                stepsPerYear = 2;
                periodStep = 6;
            }
            else
            {
                // Any periodicity outside 1 to 5 reaches this branch; it is rejected without
                // focusing a control.
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1756362), StringPool.GetString(1756401), StringPool.GetString(1756446)));
                return false;
            }
            // An empty selectedPeriod means the user made no choice in the dialog; later code
            // tests for the empty string to decide whether to use the choice.
            string selectedPeriod = "";
            DateTime periodEnd = new DateTime(1900, 1, 1);
            DateTime periodStart = periodEnd;
            if (prorata)
            {
                // Period codes are the year and the period, each left-padded to 3 characters. For
                // example, year 5 and period 3 give "  5  3". Every lookup below builds or splits
                // codes this way.
                DataRow[] periodRows = Globals.PeriodesCptaImm.Select(string.Format(StringPool.GetString(72234), firstYear.ToString().PadLeft(3) + firstPeriod.ToString().PadLeft(3)));
                if (periodRows.Length == 0)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1756489), StringPool.GetString(1756542), StringPool.GetString(1756601)));
                    return false;
                }
                // The selection dialog only appears when DisplayPeriods reports a mismatch for the
                // first year; a cancelled or closed dialog aborts generation.
                if (this.DisplayPeriods(firstYear))
                {
                    SelectionDialog2 select = new SelectionDialog2();
                    select.itemComboBox.DataSource = Globals.PeriodesCptaImm;
                    select.itemComboBox.DisplayMember = StringPool.GetString(23616);
                    select.itemComboBox.ValueMember = StringPool.GetString(4610);
                    select.infoPanel.Text = Dialogs.CleanMessageText(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1756662), StringPool.GetString(1756854), StringPool.GetString(1757016)));
                    select.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
                    RennoRio._Dialogs.DialogAskComboRet ret = null;
                    if (select.ShowDialog(Globals.ScreenWindow) == DialogResult.OK)
                    {
                        // The chosen value member becomes selectedPeriod; the display text is kept
                        // only in the returned object.
                        ret = new RennoRio._Dialogs.DialogAskComboRet(select.itemComboBox.SelectedValue.ToString(), select.itemComboBox.Text);
                    }
                    // Disposed before the result is checked, so the dialog is released on both the
                    // OK and the cancel path.
                    select.Dispose();
                    if (ret == null)
                    {
                        return false;
                    }
                    selectedPeriod = ret.Id;
                }
                // periodEnd always comes from the row for firstYear and firstPeriod, even when the
                // user picked another period in the dialog.
                periodEnd = Convert.ToDateTime(periodRows[0][StringPool.GetString(70247)]);
                if ((periodicity == 5) || manualAmort)
                {
                    // For one-row-per-year schedules the window is the year ending at periodEnd:
                    // one year back, plus one day, so both ends are inclusive without overlap.
                    DateTime yearBefore = periodEnd.AddYears(-1);
                    periodStart = yearBefore.AddDays(1.0);
                }
                else
                {
                    // Uses the order column as a row index. For example, with periodStep 3 and
                    // order 10, the start date is read from row 8, so the window covers rows 8 to
                    // 10.
                    int periodOrder = Convert.ToInt32(periodRows[0][StringPool.GetString(1698305)]);
                    periodStart = Convert.ToDateTime(Globals.PeriodesCptaImm.Rows[(periodOrder - periodStep) + 1][StringPool.GetString(70221)]);
                }
                // The purchase date must fall inside the window, inclusive at both ends; the
                // message appends both bounds formatted according to Globals.DateMDY.
                if ((purchaseDate < periodStart) || (purchaseDate > periodEnd))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1757198), StringPool.GetString(1757271), StringPool.GetString(1757354)) + StringPool.GetString(5503) + periodStart.ToString(Globals.DateMDY ? StringPool.GetString(446004) : StringPool.GetString(445983)) + StringPool.GetString(9625) + periodEnd.ToString(Globals.DateMDY ? StringPool.GetString(446004) : StringPool.GetString(445983)));
                    List<Control> controls = form.FindMovableControlsBySource(StringPool.GetString(1697712));
                    if (controls.Count > 0)
                    {
                        form.FocusControl(controls[0]);
                    }
                    return false;
                }
            }
            // Manual mode needs the starting period to be the last period of its year: if the next
            // row in the period table has the same year prefix, generation stops.
            if (manualAmort)
            {
                DataRow[] startRows;
                if (selectedPeriod == "")
                {
                    startRows = Globals.PeriodesCptaImm.Select(string.Format(StringPool.GetString(72234), firstYear.ToString().PadLeft(3) + firstPeriod.ToString().PadLeft(3)));
                }
                else
                {
                    startRows = Globals.PeriodesCptaImm.Select(string.Format(StringPool.GetString(72234), selectedPeriod));
                }
                // The year prefix is the first 3 characters of the code, trimmed and parsed; it is
                // compared with the prefix of the row at the next order position.
                int startYear = int.Parse(Api.Left(startRows[0][StringPool.GetString(4610)].ToString(), 3).Trim());
                int startOrder = Convert.ToInt32(startRows[0][StringPool.GetString(1698305)]);
                int nextYear = int.Parse(Api.Left(Globals.PeriodesCptaImm.Rows[startOrder + 1][StringPool.GetString(4610)].ToString(), 3).Trim());
                if (startYear == nextYear)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1757463), StringPool.GetString(1757613), StringPool.GetString(1757767)));
                    return false;
                }
            }
            // The ImmData grid must be on the form; the first one found receives the schedule.
            List<Control> immControls = form.FindMovableControlsByType(typeof(ImmData));
            if (immControls.Count == 0)
            {
                Dialogs.Stop(StringPool.GetString(1757931));
                return false;
            }
            ImmData data = (ImmData) immControls[0];
            // Reloads the grid when it was last filled for a different record key (or never
            // filled), so existing rows belong to the current record before they are counted or
            // replaced.
            if ((data._lastIdFilled == null) || (data._lastIdFilled != form.DataSourceRow[StringPool.GetString(773372)].ToString()))
            {
                data.FillWithData();
            }
            DataTable table = (DataTable) data._grid.DataSource;
            // The same filter used here to evaluate an aggregate also selects the rows removed
            // after the user confirms and the rows removed if the later count prompt is cancelled.
            int existingCount = Convert.ToInt32(table.Compute(StringPool.GetString(1757980), StringPool.GetString(1758009)));
            if (existingCount > 0)
            {
                // Declining the replacement aborts without touching the table; confirming removes
                // the matching rows one by one before new rows are added.
                if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1758034), StringPool.GetString(1758121), StringPool.GetString(1758214))))
                {
                    DataRow[] rowsToDelete = table.Select(StringPool.GetString(1758009));
                    foreach (DataRow rowToDelete in rowsToDelete)
                    {
                        table.Rows.Remove(rowToDelete);
                    }
                }
                else
                {
                    return false;
                }
            }
            // Cleared before any generated row is added to the grid's table.
            form.ChangedByUser = false;
            // The sign is remembered and the gross value made positive, so both formulas and the
            // residual threshold work on positive numbers; amounts are negated again at the end.
            bool negative = grossValue < 0.0;
            grossValue = Math.Abs(grossValue);
            // Method 2 charges the same grossValue * amortPercent / 100 every step, scaled by the
            // prorata factor on the first step only.
            if (amortMethod == 2)
            {
                double residualValue = grossValue;
                int stepInYear = 0;
                int yearIndex = 0;
                double factor = 1.0;
                int periodIndex = 0;
                // The loop stops once the residual falls to a fiftieth of one full step or below.
                // For example, gross 10000 at 20% gives steps of 2000 and a threshold of 40, so
                // exactly five rows bring the residual to 0.
                while (residualValue > (((grossValue * amortPercent) / 100.0) / 50.0))
                {
                    DataRow[] rows;
                    // The first pass locates the starting period and sets both counters to 1;
                    // later passes either jump to the next year or advance within the year by
                    // periodStep rows.
                    if ((stepInYear == 0) && (yearIndex == 0))
                    {
                        rows = Globals.PeriodesCptaImm.Select(string.Format(StringPool.GetString(72234), firstYear.ToString().PadLeft(3) + firstPeriod.ToString().PadLeft(3)));
                        if (rows.Length == 0)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1756489), StringPool.GetString(1756542), StringPool.GetString(1756601)));
                            return false;
                        }
                        periodIndex = Convert.ToInt32(rows[0][StringPool.GetString(1698305)]);
                        yearIndex = 1;
                        stepInYear = 1;
                        if (!prorata || (Api.DiffDates(periodEnd, periodStart) == 0.0))
                        {
                            factor = 1.0;
                        }
                        else
                        {
                            // The first-step factor is the share of the window still left after
                            // the purchase date, as a ratio of two Api.DiffDates results, so only
                            // their ratio matters. A purchase a quarter of the way into the window
                            // gives 0.75.
                            factor = Api.DiffDates(periodEnd, purchaseDate) / Api.DiffDates(periodEnd, periodStart);
                        }
                    }
                    else if (stepInYear >= stepsPerYear)
                    {
                        // Year rollover: the row for the new year uses firstPeriod, lowered to
                        // that year's aggregated last code suffix when smaller (Api.MinString), so
                        // years with fewer periods still resolve to an existing code.
                        stepInYear = 1;
                        int year = firstYear + yearIndex;
                        object lastPeriodCode = Globals.PeriodesCptaImm.Compute(StringPool.GetString(1758341), string.Format(StringPool.GetString(1758356), year.ToString().PadLeft(3)));
                        if (lastPeriodCode == null)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(74423), StringPool.GetString(1274858), StringPool.GetString(1169701)));
                            return false;
                        }
                        rows = Globals.PeriodesCptaImm.Select(string.Format(StringPool.GetString(72234), year.ToString().PadLeft(3) + Api.MinString(firstPeriod.ToString().PadLeft(3), Api.Right(lastPeriodCode.ToString(), 3))));
                        if (rows.Length == 0)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(74423), StringPool.GetString(1274858), StringPool.GetString(1169701)));
                            return false;
                        }
                        periodIndex = Convert.ToInt32(rows[0][StringPool.GetString(1698305)]);
                        yearIndex++;
                        factor = 1.0;
                    }
                    else
                    {
                        periodIndex += periodStep;
                        stepInYear++;
                        factor = 1.0;
                    }
                    // Each generated row gets a fresh Api.Ident id, the record key, the period
                    // code and a column copied from the data row. Both residual columns start at 0
                    // until ResetResidual fills them. The column ResetResidual reads as a sign is
                    // set to 0, so each amount is subtracted.
                    DataRow row = table.NewRow();
                    row[StringPool.GetString(1696848)] = Api.Ident();
                    row[StringPool.GetString(1698322)] = form.DataSourceRow[StringPool.GetString(773372)];
                    row[StringPool.GetString(70151)] = Globals.PeriodesCptaImm.Rows[periodIndex][StringPool.GetString(4610)].ToString();
                    row[StringPool.GetString(1450)] = 0;
                    row[StringPool.GetString(33167)] = form.DataSourceRow[StringPool.GetString(1698335)];
                    row[StringPool.GetString(60851)] = 0;
                    // Rounded to Globals.DEC_DEV_C decimals; the residual is reduced by the
                    // rounded value stored in the row, so rounding is carried forward.
                    row[StringPool.GetString(60299)] = Math.Round(((factor * grossValue) * amortPercent) / 100.0, Globals.DEC_DEV_C);
                    row[StringPool.GetString(457709)] = 0;
                    row[StringPool.GetString(23601)] = "";
                    row[StringPool.GetString(1696778)] = ImmDataBottomPanel.GetKindLabel(0);
                    table.Rows.Add(row);
                    residualValue -= Convert.ToDouble(row[StringPool.GetString(60299)]);
                }
            }
            // Method 3 charges twice the percentage on the remaining residual, floored at the
            // method-2 step and capped when the parameter matches. For example, gross 10000 at 20%
            // gives 4000, 2400, 1440, then 2000 (floor), then 2000 again, which overshoots to a
            // residual of -1840 before the final adjustment below.
            if (amortMethod == 3)
            {
                double cap = double.MaxValue;
                // When this global parameter matches, no single row may exceed 40% of the gross
                // value; otherwise the cap is double.MaxValue and has no effect.
                if (Globals.Params[StringPool.GetString(249840)] == StringPool.GetString(249857))
                {
                    cap = Math.Round(grossValue * 0.4, Globals.DEC_DEV_C);
                }
                double residualValue = grossValue;
                int stepInYear = 0;
                int yearIndex = 0;
                double factor = 1.0;
                int periodIndex = 0;
                while (residualValue > (((grossValue * amortPercent) / 100.0) / 50.0))
                {
                    // The floor check compares rounded values, so the floor is exactly the rounded
                    // method-2 step.
                    double amount = Math.Round(((residualValue * 2.0) * amortPercent) / 100.0, Globals.DEC_DEV_C);
                    if (amount < Math.Round((grossValue * amortPercent) / 100.0, Globals.DEC_DEV_C))
                    {
                        amount = Math.Round((grossValue * amortPercent) / 100.0, Globals.DEC_DEV_C);
                    }
                    DataRow[] rows;
                    if ((stepInYear == 0) && (yearIndex == 0))
                    {
                        rows = Globals.PeriodesCptaImm.Select(string.Format(StringPool.GetString(72234), firstYear.ToString().PadLeft(3) + firstPeriod.ToString().PadLeft(3)));
                        if (rows.Length == 0)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1756489), StringPool.GetString(1756542), StringPool.GetString(1756601)));
                            return false;
                        }
                        periodIndex = Convert.ToInt32(rows[0][StringPool.GetString(1698305)]);
                        yearIndex = 1;
                        stepInYear = 1;
                        if (!prorata || (Api.DiffDates(periodEnd, periodStart) == 0.0))
                        {
                            factor = 1.0;
                        }
                        else
                        {
                            factor = Api.DiffDates(periodEnd, purchaseDate) / Api.DiffDates(periodEnd, periodStart);
                        }
                    }
                    else if (stepInYear >= stepsPerYear)
                    {
                        stepInYear = 1;
                        int year = firstYear + yearIndex;
                        object lastPeriodCode = Globals.PeriodesCptaImm.Compute(StringPool.GetString(1758341), string.Format(StringPool.GetString(1758356), year.ToString().PadLeft(3)));
                        if (lastPeriodCode == null)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(74423), StringPool.GetString(1274858), StringPool.GetString(1169701)));
                            return false;
                        }
                        rows = Globals.PeriodesCptaImm.Select(string.Format(StringPool.GetString(72234), year.ToString().PadLeft(3) + Api.MinString(firstPeriod.ToString().PadLeft(3), Api.Right(lastPeriodCode.ToString(), 3))));
                        if (rows.Length == 0)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(74423), StringPool.GetString(1274858), StringPool.GetString(1169701)));
                            return false;
                        }
                        periodIndex = Convert.ToInt32(rows[0][StringPool.GetString(1698305)]);
                        yearIndex++;
                        factor = 1.0;
                    }
                    else
                    {
                        periodIndex += periodStep;
                        stepInYear++;
                        factor = 1.0;
                    }
                    DataRow row = table.NewRow();
                    row[StringPool.GetString(1696848)] = Api.Ident();
                    row[StringPool.GetString(1698322)] = form.DataSourceRow[StringPool.GetString(773372)];
                    row[StringPool.GetString(70151)] = Globals.PeriodesCptaImm.Rows[periodIndex][StringPool.GetString(4610)].ToString();
                    row[StringPool.GetString(1450)] = 0;
                    row[StringPool.GetString(33167)] = form.DataSourceRow[StringPool.GetString(1698335)];
                    row[StringPool.GetString(60851)] = 0;
                    // The prorata factor applies before the cap, so a reduced first step can never
                    // exceed the cap either.
                    row[StringPool.GetString(60299)] = Math.Min(cap, Math.Round(factor * amount, Globals.DEC_DEV_C));
                    row[StringPool.GetString(457709)] = 0;
                    row[StringPool.GetString(23601)] = "";
                    row[StringPool.GetString(1696778)] = ImmDataBottomPanel.GetKindLabel(0);
                    table.Rows.Add(row);
                    residualValue -= Convert.ToDouble(row[StringPool.GetString(60299)]);
                }
            }
            // The dialog choice replaces only the first row's period code, after generation; the
            // loop itself always started from firstYear and firstPeriod.
            if (selectedPeriod != "")
            {
                if (table.Rows.Count > 0)
                {
                    table.Rows[0][StringPool.GetString(70151)] = selectedPeriod;
                }
            }
            // Residuals are computed once in row order. If the last row does not end at exactly 0,
            // its amount absorbs the difference and residuals are recomputed. For example, an
            // overshoot to -1840 turns a last amount of 2000 into 160.
            this.ResetResidual(table, grossValue);
            if (table.Rows.Count > 0)
            {
                double lastResidual = Convert.ToDouble(table.Rows[table.Rows.Count - 1][StringPool.GetString(457709)]);
                if (lastResidual != 0.0)
                {
                    table.Rows[table.Rows.Count - 1][StringPool.GetString(60299)] = Convert.ToDouble(table.Rows[table.Rows.Count - 1][StringPool.GetString(60299)]) + lastResidual;
                    this.ResetResidual(table, grossValue);
                }
            }
            // Manual mode splits the one-row-per-year schedule into per-period rows: the first
            // year backwards from its code, the last year forwards from period 1, and every middle
            // year from its first period. Rounding remainders go to one row per year.
            if (manualAmort)
            {
                if (table.Rows.Count > 0)
                {
                    int rowCount = table.Rows.Count;
                    string lastCode = table.Rows[table.Rows.Count - 1][StringPool.GetString(70151)].ToString();
                    string firstCode = table.Rows[0][StringPool.GetString(70151)].ToString();
                    // amount keeps the first row's yearly total, which is needed after the row
                    // itself is rewritten to a single share.
                    double amount = Convert.ToDouble(table.Rows[0][StringPool.GetString(60299)]);
                    string fromCode;
                    string toCode;
                    if (prorata)
                    {
                        // With prorata, the split of the first year starts at the period row
                        // matched from the purchase date's year, month and day; finding none
                        // aborts silently.
                        DataRow[] dateRows = Globals.PeriodesCptaImm.Select(string.Format(StringPool.GetString(1758385), purchaseDate.Year, purchaseDate.Month, purchaseDate.Day));
                        if (dateRows.Length == 0)
                        {
                            return false;
                        }
                        fromCode = dateRows[0][StringPool.GetString(4610)].ToString();
                    }
                    else
                    {
                        fromCode = Api.Left(firstCode, 3) + StringPool.GetString(1758480);
                    }
                    // A database query with the from and to codes returns the number of periods to
                    // spread the first year over; a null result aborts without a message.
                    DataSet counts = Api.Zselect(Globals.RepData, StringPool.GetString(1758487), new MercatorSqlParam[] { new MercatorSqlParam(StringPool.GetString(1758771), fromCode, SqlDbType.Char), new MercatorSqlParam(StringPool.GetString(1758790), firstCode, SqlDbType.Char) });
                    if (counts == null)
                    {
                        return false;
                    }
                    int periodCount = Convert.ToInt32(counts.Tables[0].Rows[0][StringPool.GetString(1758825)]);
                    // The first row keeps one rounded share plus the whole rounding remainder. For
                    // example, 100 over 3 periods with 2 decimals gives shares of 33.33 and a
                    // first row of 33.33 + 100 - 99.99 = 33.34.
                    table.Rows[0][StringPool.GetString(60299)] = (Math.Round(Convert.ToDouble(table.Rows[0][StringPool.GetString(60299)]) / periodCount, Globals.DEC_DEV_C) + amount) - (Math.Round(amount / periodCount, Globals.DEC_DEV_C) * periodCount);
                    for (int j = 2; j <= periodCount; j++)
                    {
                        DataRow row = table.NewRow();
                        row[StringPool.GetString(1696848)] = Api.Ident();
                        row[StringPool.GetString(1698322)] = form.DataSourceRow[StringPool.GetString(773372)];
                        // Extra first-year rows count backwards from the first code's period. For
                        // example, period 12 with periodCount 4 adds periods 11, 10 and 9.
                        int periodNumber = (int.Parse(Api.Right(firstCode, 3).Trim()) - j) + 1;
                        row[StringPool.GetString(70151)] = Api.Left(firstCode, 3) + periodNumber.ToString().PadLeft(3);
                        row[StringPool.GetString(1450)] = 0;
                        row[StringPool.GetString(33167)] = form.DataSourceRow[StringPool.GetString(1698335)];
                        row[StringPool.GetString(60851)] = 0;
                        row[StringPool.GetString(60299)] = Math.Round(amount / periodCount, Globals.DEC_DEV_C);
                        row[StringPool.GetString(457709)] = 0;
                        row[StringPool.GetString(23601)] = "";
                        row[StringPool.GetString(1696778)] = ImmDataBottomPanel.GetKindLabel(0);
                        table.Rows.Add(row);
                    }
                    // The last yearly row is located by its code; when the schedule has only one
                    // row, this is the first row as already rewritten above.
                    DataRow[] lastRows = table.Select(string.Format(StringPool.GetString(1758844), lastCode));
                    amount = Convert.ToDouble(lastRows[0][StringPool.GetString(60299)]);
                    if (prorata)
                    {
                        // With prorata, the last year runs from its first period up to one before
                        // the purchase period. For example, a purchase in period 4 gives periods 1
                        // to 3 as the proposed count.
                        toCode = Api.Left(lastCode, 3) + Convert.ToString(int.Parse(Api.Right(fromCode, 3)) - 1).PadLeft(3);
                        fromCode = Api.Left(lastCode, 3) + StringPool.GetString(1758480);
                        periodCount = Convert.ToInt32(table.Compute(StringPool.GetString(1757980), string.Format(StringPool.GetString(1758871), fromCode, toCode)));
                        // The computed count is only a default that the user may change;
                        // int.MinValue is the cancel result, which removes the rows matched by the
                        // replacement filter and returns false.
                        periodCount = Dialogs.AskInt(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1758946), StringPool.GetString(1759011), StringPool.GetString(1759084)), periodCount);
                        if (periodCount == int.MinValue)
                        {
                            foreach (DataRow generatedRow in table.Select(StringPool.GetString(1758009)))
                            {
                                table.Rows.Remove(generatedRow);
                            }
                            return false;
                        }
                    }
                    else
                    {
                        // Without prorata, the last year ends at the row just before the first
                        // period row of the following year, found by order minus one, and the
                        // count is aggregated over the period table between the two codes.
                        DataRow[] nextYearRows = Globals.PeriodesCptaImm.Select(string.Format(StringPool.GetString(1758356), Convert.ToString(int.Parse(Api.Left(lastCode, 3)) + 1).PadLeft(3)));
                        int previousOrder = Convert.ToInt32(nextYearRows[0][StringPool.GetString(1698305)]) - 1;
                        toCode = Globals.PeriodesCptaImm.Rows[previousOrder][StringPool.GetString(4610)].ToString();
                        fromCode = Api.Left(lastCode, 3) + StringPool.GetString(1758480);
                        periodCount = Convert.ToInt32(Globals.PeriodesCptaImm.Compute(StringPool.GetString(1053374), string.Format(StringPool.GetString(1759167), fromCode, toCode)));
                    }
                    // A count of 0 or less leaves the last yearly row as it is; otherwise it is
                    // replaced by periods 1 to periodCount with the remainder on the final one.
                    if (periodCount > 0)
                    {
                        table.Rows.Remove(lastRows[0]);
                        for (int k = 1; k <= periodCount; k++)
                        {
                            DataRow row = table.NewRow();
                            row[StringPool.GetString(1696848)] = Api.Ident();
                            row[StringPool.GetString(1698322)] = form.DataSourceRow[StringPool.GetString(773372)];
                            row[StringPool.GetString(70151)] = Api.Left(lastCode, 3) + k.ToString().PadLeft(3);
                            row[StringPool.GetString(1450)] = 0;
                            row[StringPool.GetString(33167)] = form.DataSourceRow[StringPool.GetString(1698335)];
                            row[StringPool.GetString(60851)] = 0;
                            row[StringPool.GetString(60299)] = Math.Round(amount / periodCount, Globals.DEC_DEV_C);
                            row[StringPool.GetString(457709)] = 0;
                            row[StringPool.GetString(23601)] = "";
                            row[StringPool.GetString(1696778)] = ImmDataBottomPanel.GetKindLabel(0);
                            table.Rows.Add(row);
                            if (k == periodCount)
                            {
                                // The final row takes the rounding remainder, so the new rows
                                // still add up to the removed yearly amount.
                                row[StringPool.GetString(60299)] = (Convert.ToDouble(row[StringPool.GetString(60299)]) + amount) - (Math.Round(amount / periodCount, Globals.DEC_DEV_C) * periodCount);
                            }
                        }
                    }
                    // Middle years are the yearly rows between the first and the last. Each is
                    // found by its year prefix, its period count comes from another query, and it
                    // is split starting at its own code's period.
                    for (int m = 2; m <= (rowCount - 1); m++)
                    {
                        DataRow[] yearRows = table.Select(string.Format(StringPool.GetString(1759222), Convert.ToString((int.Parse(Api.Left(firstCode, 3)) + m) - 1).PadLeft(3)));
                        string yearCode = Api.Left(yearRows[0][StringPool.GetString(70151)].ToString(), 3) + StringPool.GetString(1758480);
                        amount = Convert.ToDouble(yearRows[0][StringPool.GetString(60299)]);
                        counts = Api.Zselect(Globals.RepData, StringPool.GetString(1759261), new MercatorSqlParam[] { new MercatorSqlParam(StringPool.GetString(1759527), yearCode, SqlDbType.Char), new MercatorSqlParam(StringPool.GetString(1759546), Api.Left(yearCode, 3) + StringPool.GetString(1759565), SqlDbType.Char) });
                        if (counts == null)
                        {
                            return false;
                        }
                        periodCount = Convert.ToInt32(counts.Tables[0].Rows[0][StringPool.GetString(1758825)]);
                        if (periodCount > 0)
                        {
                            table.Rows.Remove(yearRows[0]);
                            for (int n = 1; n <= periodCount; n++)
                            {
                                DataRow row = table.NewRow();
                                row[StringPool.GetString(1696848)] = Api.Ident();
                                row[StringPool.GetString(1698322)] = form.DataSourceRow[StringPool.GetString(773372)];
                                // Period numbers start at the yearly code's suffix and increase by
                                // one per row.
                                row[StringPool.GetString(70151)] = Api.Left(yearCode, 3) + Convert.ToString((int.Parse(Api.Right(yearCode, 3).Trim()) + n) - 1).PadLeft(3);
                                row[StringPool.GetString(1450)] = 0;
                                row[StringPool.GetString(33167)] = form.DataSourceRow[StringPool.GetString(1698335)];
                                row[StringPool.GetString(60851)] = 0;
                                row[StringPool.GetString(60299)] = Math.Round(amount / periodCount, Globals.DEC_DEV_C);
                                row[StringPool.GetString(457709)] = 0;
                                row[StringPool.GetString(23601)] = "";
                                row[StringPool.GetString(1696778)] = ImmDataBottomPanel.GetKindLabel(0);
                                table.Rows.Add(row);
                                if (n == periodCount)
                                {
                                    row[StringPool.GetString(60299)] = (Convert.ToDouble(row[StringPool.GetString(60299)]) + amount) - (Math.Round(amount / periodCount, Globals.DEC_DEV_C) * periodCount);
                                }
                            }
                        }
                    }
                    // A numeric sort key is added if absent, because the split rows were appended
                    // out of order. For example, code "  5  3" gives 5 * 1000 + 3 = 5003.
                    if (!table.Columns.Contains(StringPool.GetString(1479176)))
                    {
                        table.Columns.Add(StringPool.GetString(1479176), typeof(int));
                    }
                    foreach (DataRow current in table.Rows)
                    {
                        current[StringPool.GetString(1479176)] = (int.Parse(Api.Left(current[StringPool.GetString(70151)].ToString(), 3)) * 1000) + int.Parse(Api.Right(current[StringPool.GetString(70151)].ToString(), 3));
                    }
                    Api.DataTableSort(table, StringPool.GetString(1479176));
                    // Residuals must be recomputed after sorting, since ResetResidual carries the
                    // running residual through rows in their current order.
                    this.ResetResidual(table, grossValue);
                }
            }
            // Restores the original sign on the amount and both residual columns, leaving other
            // columns unchanged.
            if (negative)
            {
                foreach (DataRow current in table.Rows)
                {
                    current[StringPool.GetString(60299)] = -Convert.ToDouble(current[StringPool.GetString(60299)]);
                    current[StringPool.GetString(1450)] = -Convert.ToDouble(current[StringPool.GetString(1450)]);
                    current[StringPool.GetString(457709)] = -Convert.ToDouble(current[StringPool.GetString(457709)]);
                }
            }
            // Callers that generate without user interaction pass true to leave focus where it is.
            if (!ignoreFocusGrid)
            {
                form.FocusControl(data);
            }
            return true;
        }

        /// <summary>
        /// Walks the rows in their current order, writing the residual before each row and the
        /// residual after it through Api.SmartReplace with the currency decimal count. A sign
        /// column equal to 1 adds the amount; any other value subtracts it. Row order therefore
        /// determines every residual.
        /// </summary>
        private void ResetResidual(DataTable table, double immAmount)
        {
            int decimals = Globals.DEC_DEV_C;
            double residual = immAmount;
            foreach (DataRow current in table.Rows)
            {
                Api.SmartReplace(current, StringPool.GetString(1450), residual, decimals);
                double amount = Convert.ToDouble(current[StringPool.GetString(60299)]);
                int sign = Convert.ToInt32(current[StringPool.GetString(60851)]);
                double newResidual = residual;
                if (sign == 1)
                {
                    newResidual = newResidual + amount;
                }
                else
                {
                    newResidual = newResidual - amount;
                }
                Api.SmartReplace(current, StringPool.GetString(457709), newResidual, decimals);
                residual = newResidual;
            }
        }

        /// <summary>
        /// Explicit interface members forward to the ButtonX base, so callers holding
        /// IMovableControl get the base behaviour.
        /// </summary>
        bool RennoRio.MovableControls.Interfaces.IMovableControl.Focus()
        {
            return base.Focus();
        }

        /// <summary>
        /// Returns true when the number of rows in Globals.ImmComboPeriodes differs from an
        /// aggregate over the period rows of the given year prefix; GenerateImmData then asks the
        /// user to pick a period.
        /// </summary>
        private bool DisplayPeriods(int prType)
        {
            int comboCount = Globals.ImmComboPeriodes.Rows.Count;
            // The year is padded to 3 characters, as in every period code filter.
            int periodCount = Convert.ToInt32(Globals.PeriodesCptaImm.Compute(StringPool.GetString(1759572), string.Format(StringPool.GetString(1758356), prType.ToString().PadLeft(3))));
            return (comboCount != periodCount);
        }

        // Properties
        string RennoRio.MovableControls.Interfaces.IMovableControl.Name
        {
            // Forwards to the base control name.
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        bool RennoRio.MovableControls.Interfaces.IMovableControl.Enabled
        {
            // Forwards to the base Enabled, which OnAfterRead also sets.
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        Control RennoRio.MovableControls.Interfaces.IMovableControl.Parent
        {
            // Forwards to the base parent control.
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
            }
        }

        // Nested Types
        public delegate void AfterReadHandler(object sender, EventArgs e);

        public delegate void AfterWriteHandler(object sender, EventArgs e);

        public delegate void BeforeWriteHandler(object sender, EventArgs e);
    }
}
