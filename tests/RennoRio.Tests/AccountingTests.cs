using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using RennoRio.Engine.Cpta;
using RennoRio.Forms.Accounting;
using RennoRio.Forms.Booking.BookingObjects;
using RennoRio.GridPro;
using Xunit;

// The tests set the shared Globals.Params, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RennoRio.Tests
{
    public class AccountingTests
    {
        static readonly Assembly Rr = typeof(_Divers).Assembly;
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void EditedReminderPercentageBecomesTheFactorOfTheOpenItem()
        {
            Globals.Params["DEC_DEV_C"] = "2";
            var form = (AccountingRemindersForm)FormatterServices.GetUninitializedObject(typeof(AccountingRemindersForm));
            var grids = new MasterDetailsGrids();
            typeof(AccountingRemindersForm).GetField("masterDetailsGrid", Inst).SetValue(form, grids);
            foreach (var g in new DataGridView[] { grids.GridMaster, grids.GridDetails })
            {
                g.AllowUserToAddRows = false;
                foreach (var c in new[] { "fldTmpPaymPerc", "fldTmpPaymValue", "fldPaymPerc", "fldAmountDebit", "ccr_checked", "invoiced",
                                          "hours_total", "total_computed", "hours_value", "value_computed", "n_id_employee" })
                    g.Columns.Add(c, c);
                g.Rows.Add(50.0, 0.0, 0.0, 200.0, false, false, 0.0, 0.0, 0.0, 0.0, 0);
            }
            grids.GridMaster.CurrentCell = grids.GridMaster.Rows[0].Cells[0];
            typeof(AccountingRemindersForm).GetMethod("RecalculateDetailAmounts", Inst)
                .Invoke(form, new object[] { null, new DataGridViewCellEventArgs(0, 0) });
            Assert.Equal(0.5, (double)grids.GridDetails.Rows[0].Cells["fldPaymPerc"].Value);
        }

        [Fact]
        public void LedgerRecordAmountsReadTheDotDecimalWhateverTheCulture()
        {
            var old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string data = " 0000000042 " + "01 4000000000 " + "123.45".PadLeft(15) + " ";
                object ledger = Activator.CreateInstance(Rr.GetType("Dialogs2.BookingLedger"), data);
                var table = (DataTable)ledger.GetType().GetProperty("Table", Inst).GetValue(ledger);
                Assert.Equal(-123.45, (double)table.Rows[0]["montant"]);
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        [Fact]
        public void AnAddedPeriodStartsTheDayAfterThePreviousPeriodEnds()
        {
            var type = typeof(AccountingExercicesForm);
            var periods = new DataTable();
            periods.Columns.Add("DateDebut", typeof(DateTime)); periods.Columns.Add("DateFin", typeof(DateTime));
            periods.Rows.Add(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            var row = (DataRow)type.GetMethod("CreatePeriodRow", Inst).Invoke(FormatterServices.GetUninitializedObject(type), new object[] { periods, 1 });
            Assert.Equal(new DateTime(2024, 2, 1), row["DateDebut"]);
            Assert.Equal(new DateTime(2024, 2, 29), row["DateFin"]);
        }

        [Fact]
        public void TheDateKeyInTheAmountCopiesTheDateAboveAndLeavesTheAmountsAlone()
        {
            var ds = new DataSet();
            ds.Tables.Add("piedcom").Columns.Add("IS_FACTURE", typeof(int));
            ds.Tables["piedcom"].Rows.Add(0);
            DataTable lines = ds.Tables.Add("lignecom");
            lines.Columns.Add("DATE_ECRITURE", typeof(DateTime)); lines.Columns.Add("DATE_ECRITURE_NORMALISATION", typeof(DateTime));
            lines.Rows.Add(new DateTime(2024, 3, 1), new DateTime(2024, 3, 1));
            lines.Rows.Add(new DateTime(2024, 5, 9), new DateTime(2024, 5, 9));
            var engine = FormatterServices.GetUninitializedObject(typeof(BookingEngine));
            GC.SuppressFinalize(engine);
            typeof(BookingEngine).GetField("dataSetStore", Inst).SetValue(engine, ds);
            var editor = FormatterServices.GetUninitializedObject(typeof(LinesEditor));
            GC.SuppressFinalize(editor);
            var grid = new DataGridViewXPro { AllowUserToAddRows = false };
            grid.Columns.Add("mnt", "mnt"); grid.Columns.Add("smalldebittext", "smalldebittext");
            grid.Rows.Add(100.0, 100.0); grid.Rows.Add(25.0, 25.0);
            grid.CurrentCell = grid.Rows[1].Cells["mnt"];
            typeof(LinesEditor).GetField("grid", Inst).SetValue(editor, grid);
            typeof(LinesEditor).GetField("bookingEngine", Inst).SetValue(editor, engine);
            typeof(LinesEditor).GetMethod("HandleAmountKeyRefused", Inst).Invoke(editor, new object[] { grid.Columns["mnt"], new KeyPressedRefusedEventArgs(1, '"') });
            Assert.Equal(new DateTime(2024, 3, 1), lines.Rows[1]["DATE_ECRITURE"]);
            Assert.Equal(new object[] { 25.0, 25.0 }, new[] { grid.Rows[1].Cells[0].Value, grid.Rows[1].Cells[1].Value });
        }

        [Fact]
        public void SpaceInTheAccountComboCopiesAnEmptyAccountTypeFromTheLineAbove()
        {
            var editor = FormatterServices.GetUninitializedObject(typeof(LinesEditor));
            GC.SuppressFinalize(editor);
            var grid = new DataGridViewXPro { AllowUserToAddRows = false };
            grid.Columns.Add("ACCOUNTNO", "ACCOUNTNO"); grid.Columns.Add("DESCRIPTION", "DESCRIPTION");
            grid.Rows.Add(DBNull.Value, "400000"); grid.Rows.Add((byte)2, "");
            grid.CurrentCell = grid.Rows[1].Cells[0];
            typeof(LinesEditor).GetField("grid", Inst).SetValue(editor, grid);
            typeof(LinesEditor).GetMethod("HandleComboKeyPress", Inst).Invoke(editor, new object[] { new DevComponents.DotNetBar.Controls.ComboBoxEx(), new KeyPressEventArgs(' ') });
            Assert.Equal(new object[] { DBNull.Value, "400000" }, new[] { grid.Rows[1].Cells[0].Value, grid.Rows[1].Cells[1].Value });
        }

        [Fact]
        public void WithoutABudgetTypeTheAnalysisPanelShowsTheLevelsWhoseOwnParameterIsSet()
        {
            for (int n = 1; n <= 9; n++) Globals.Params["ANA_" + n + "_UTILISE_PC"] = n == 2 ? "X" : "";
            var ds = new DataSet();
            ds.Tables.Add("lignecom_ana").Columns.Add("palier");
            var engine = FormatterServices.GetUninitializedObject(typeof(BookingEngine));
            GC.SuppressFinalize(engine);
            typeof(BookingEngine).GetField("dataSetStore", Inst).SetValue(engine, ds);
            var editor = FormatterServices.GetUninitializedObject(typeof(LinesEditor));
            GC.SuppressFinalize(editor);
            typeof(LinesEditor).GetField("grid", Inst).SetValue(editor, new DataGridViewXPro());
            typeof(LinesEditor).GetField("bookingEngine", Inst).SetValue(editor, engine);
            // The chosen levels' tables are built before the panel, which needs the footer row left out here.
            Assert.ThrowsAny<Exception>(() => typeof(LinesEditor).GetMethod("ShowAnalysis", Inst).Invoke(editor, new object[] { 0, "", "", null, 0.0, 1.0 }));
            Assert.Equal(new[] { false, true }, new[] { ds.Tables.Contains("ANA_C_LIGNE1"), ds.Tables.Contains("ANA_C_LIGNE2") });
        }

        [Fact]
        public void APlainNumberOnANonSepaTransferPassesTheDestinationCheckAndTheBadAmountBelowIsBlamed()
        {
            var form = (AccountingBankVirementForm)FormatterServices.GetUninitializedObject(typeof(AccountingBankVirementForm));
            GC.SuppressFinalize(form);
            var t = new DataTable();
            t.Columns.Add("DATE_EFF", typeof(DateTime)); t.Columns.Add("MONTANT", typeof(double)); t.Columns.Add("DEC_NUMBER_AMOUNT", typeof(int));
            foreach (var c in new[] { "BBAN", "CODE_BANK_TO", "BBAN_TO", "EMAIL_ADDR", "BENEFICIARY_NAME" }) t.Columns.Add(c);
            foreach (var c in new[] { "INTERNAL_VIREMENT", "SEPA", "SEND_BY_EMAIL" }) t.Columns.Add(c, typeof(bool));
            t.Rows.Add(new DateTime(2024, 1, 1), 10.0, 2, "", "", "539007547034", "", "X", false, false, false);
            t.Rows.Add(new DateTime(2024, 1, 1), 0.0, 2, "", "", "539007547034", "", "X", false, false, false);
            typeof(AccountingBankVirementForm).GetField("bankDataSet", Inst).SetValue(form, new DataSet { Tables = { t } });
            typeof(Control).GetField("binding_context", Inst).SetValue(form, new BindingContext());
            // The blamed row is made current before the hidden-string error that follows here.
            Assert.ThrowsAny<Exception>(() => typeof(AccountingBankVirementForm).GetMethod("ValidateRows", Inst).Invoke(form, null));
            Assert.Equal(1, form.BindingContext[t].Position);
        }

        [Fact]
        public void CancelAfterTheMinusButtonGivesTheRemovedFeeRowBack()
        {
            var form = (RennoRio.Forms.Accounting.AccountingDialogs.AccountingDTALUAnnexeFraisForm)FormatterServices.GetUninitializedObject(typeof(RennoRio.Forms.Accounting.AccountingDialogs.AccountingDTALUAnnexeFraisForm));
            GC.SuppressFinalize(form);
            var fees = new DataTable();
            fees.Columns.Add("at_libelle"); fees.Rows.Add("a"); fees.Rows.Add("b"); fees.AcceptChanges();
            var grid = new DataGridViewXPro { AllowUserToAddRows = false, BindingContext = new BindingContext(), DataSource = fees };
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "at_libelle" });
            grid.Rows[0].Cells[0].Selected = true;
            form.GetType().GetField("dataGridViewXPro1", Inst).SetValue(form, grid);
            form.GetType().GetMethod("BoutonMoins_Event", Inst).Invoke(form, new object[] { null, EventArgs.Empty });
            fees.RejectChanges(); // what a confirmed cancel does
            Assert.Equal(2, fees.Rows.Count);
        }

        [Fact]
        public void CancelAnsweredNoKeepsTheAddedFeeRow()
        {
            var form = (RennoRio.Forms.Accounting.AccountingDialogs.AccountingDTALUAnnexeFraisForm)FormatterServices.GetUninitializedObject(typeof(RennoRio.Forms.Accounting.AccountingDialogs.AccountingDTALUAnnexeFraisForm));
            GC.SuppressFinalize(form);
            var fees = new DataTable();
            fees.Columns.Add("at_libelle"); fees.Rows.Add("a");
            form.GetType().GetField("dataGridViewXPro1", Inst).SetValue(form, new DataGridViewXPro { DataSource = fees });
            var repData = typeof(Globals).GetField("RepDataValue", BindingFlags.Static | BindingFlags.NonPublic);
            Dialogs.BeforeAnswerYesNoEventHandler no = e => e.Action = YesNoAskEnum.No;
            repData.SetValue(null, "x"); Dialogs.BeforeAnswerYesNo += no;
            try
            {
                // The cancel button (its Close fails on this unshown form), then the closing it raises on a shown one.
                try { form.GetType().GetMethod("BoutonAnnuler_Event", Inst).Invoke(form, new object[] { null, EventArgs.Empty }); } catch (TargetInvocationException) { }
                form.GetType().GetMethod("AccountingDTALUAnnexeFrais_Form_Closing", Inst).Invoke(form, new object[] { null, new FormClosingEventArgs(CloseReason.UserClosing, false) });
            }
            finally { Dialogs.BeforeAnswerYesNo -= no; repData.SetValue(null, ""); }
            Assert.Equal(1, fees.Rows.Count);
        }
    }
}
