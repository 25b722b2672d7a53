using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using MercatorApi;
using RennoRio;
using RennoRio.Engine.Gescom.SubEngines;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Validators;
using Xunit;

namespace RennoRio.Tests
{
    public class EngineTests
    {
        static readonly Assembly Rr = typeof(_Divers).Assembly;
        const BindingFlags Any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void RowConcatenationPrintsTheFirstColumnOfEveryCliRow()
        {
            var output = new StringWriter();
            var old = Console.Out;
            Console.SetOut(output);
            try { Activator.CreateInstance(Rr.GetType("LogoTests.RowConcatenationTest"), true); }
            finally { Console.SetOut(old); }
            Assert.Equal("ID1ID2", output.ToString().Trim());
        }

        [Fact]
        public void CultureFollowsTheLanguageWithDotDecimalsAndTheChosenDateOrder()
        {
            var fr = _Divers.CultureFromLangue(ApiLangues.F, false);
            Assert.Equal("fr-FR", fr.Name);
            Assert.Equal("1 234 567.50", 1234567.5.ToString("N2", fr));
            Assert.Equal("31/12/2024", new DateTime(2024, 12, 31).ToString("d", fr));
            Assert.Equal("en-US", _Divers.CultureFromLangue(ApiLangues.none, true).Name);
            var es = _Divers.CultureFromLangue(ApiLangues.S, true);
            Assert.Equal("es-ES", es.Name);
            Assert.Equal("12/31/2024", new DateTime(2024, 12, 31).ToString("d", es));
            var saved = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                _Divers.SetCultureFromLangue(ApiLangues.S, true);
                Assert.Equal("12/31/2024", new DateTime(2024, 12, 31).ToString("d"));
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = saved; }
        }

        [Fact]
        public void BankAccountCheckDigitsAreTheRemainderModulo97()
        {
            var check = Rr.GetType("RennoRio.Validators.ControlValidator").GetMethod("HasValidCheckDigit", Any);
            Func<string, bool> valid = s => (bool)check.Invoke(null, new object[] { s });
            Assert.True(valid("310-1234567-37"));
            Assert.False(valid("310-1234567-38"));
            Assert.True(valid("000-0000097-97"));
            Assert.False(valid("000-0000097-00"));
            Assert.False(valid("310-1234567-3"));
        }

        [Fact]
        public void VatRatesAreCheckedAgainstTheRatesTableToTwoDecimals()
        {
            var rates = new DataTable();
            rates.Columns.Add("TABC002", typeof(double)); rates.Columns.Add("TABC005", typeof(int));
            rates.Rows.Add(21.0, DBNull.Value); rates.Rows.Add(6.0, 3);
            Rr.GetType("RennoRio.Globals").GetField("VatRatesTable", Any).SetValue(null, rates);
            Assert.True(ControlValidator.CheckTauxTva(0));
            Assert.False(ControlValidator.CheckTauxTva(-21));
            Assert.True(ControlValidator.CheckTauxTva(21.001));
            Assert.False(ControlValidator.CheckTauxTva(22));
            Assert.False(ControlValidator.CheckTauxTva(6));
            Assert.True(ControlValidator.CheckTauxTva(6, "3"));
        }

        [Fact]
        public void LoyaltyCardOptionsComeFromTheCashRegisterSettings()
        {
            Globals.ParamPos["FIDEL_ASK"] = "ASK";
            Globals.ParamPos["PRINT_FIDE"] = "SEND";
            Globals.Params["MAILACTION"] = ".A-MAIL";
            var engine = new LoyaltyCardSubEngine(null);
            Assert.Equal(LoyaltyCardSubEngine.OptionFidelAskEnum.Ask, engine.OptionFidelAsk);
            Assert.Equal(LoyaltyCardSubEngine.OptionPrintFideEnum.Send, engine.OptionPrintFide);
            Assert.Equal(".A-MAIL", engine.TemplateActionForSend);
            Assert.False(engine.ManageLoyaltyCard);
            Globals.Params["MAILACTION"] = "MAIL";
            Assert.Equal("", new LoyaltyCardSubEngine(null).TemplateActionForSend);
            Globals.ParamPos["FIDEL_ASK"] = "oui";
            Assert.Throws<ApplicationException>(() => new LoyaltyCardSubEngine(null));
        }
    }
}
