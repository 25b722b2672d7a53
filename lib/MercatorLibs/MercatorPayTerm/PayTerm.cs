using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MercatorApi;

namespace MercatorPayTerm
{
    /// <summary>Called by a terminal that reports a problem during a debit, with its message.</summary>
    public delegate void RequestDebitStopDelegate(string message, IWin32Window owner);

    /// <summary>What a terminal answers for one payment line: whether and how it must be debited on it.</summary>
    public class RetIsPaymentReadyForPayTerm
    {
        /// <summary>The line cannot be validated (the terminal refused it).</summary>
        public bool Error;
        /// <summary>The line is to be debited on the terminal.</summary>
        public bool Enabled;
        public PayTerm PayTerm;
        public double Amount;
        public string CzamType;
        public string CzamLib;
        public short Acode;
    }

    /// <summary>
    /// A payment terminal plugged into the program (by the host, through AddNewPayTermToGlobals).
    /// Each kind of terminal derives from this class and talks to its device; the document keeps the
    /// trace of the terminal's debits in its PIEDS column named Lib.
    /// </summary>
    public abstract class PayTerm : IDisposable
    {
        static readonly List<string> allPayTerms = new List<string> { "CZAM", "CETREL", "SEQR" };

        /// <summary>The PIEDS column names of the terminal kinds (the known ones and any other created).</summary>
        public static IEnumerable<string> AllPayTerms => allPayTerms.ToArray();

        /// <summary>The PIEDS column of this terminal kind.</summary>
        public string Lib { get; }
        public bool Enabled { get; set; } = true;

        protected PayTerm(string lib)
        {
            Lib = lib;
            lock (allPayTerms)
                if (!allPayTerms.Contains(lib)) allPayTerms.Add(lib);
        }

        /// <summary>Empties the terminal trace columns of the document footer.</summary>
        public static void SetPiedToEmpty(DataRow pieds) => SetPied(pieds, "");

        /// <summary>Sets the terminal trace columns to nine '0', one per payment slot.</summary>
        public static void SetPiedToZeros(DataRow pieds) => SetPied(pieds, new string('0', 9));

        static void SetPied(DataRow pieds, string value)
        {
            foreach (string lib in AllPayTerms)
                if (pieds.Table.Columns.Contains(lib))
                    pieds[lib] = value;
        }

        /// <summary>
        /// Whether payment line 'row' (amount in currency, payment type code, terminal type chosen on the
        /// line) is to be debited on this terminal; null when this terminal does not handle it.
        /// </summary>
        public abstract RetIsPaymentReadyForPayTerm GetRetIsPaymentReady(int row, double amount, object paymentType, string currency,
            object payTermType, DataSet document, bool hasPayTermColumns, ApiLangues langue);

        /// <summary>Debits the amount; returns the terminal's transaction reference, or null when refused or cancelled.</summary>
        public abstract string RequestDebit(double amount, int type, string lib, short acode, RequestDebitStopDelegate onStop,
            object billingEngine, int row);

        /// <summary>Whether the card used asks for another payment type on line 'row' (then set in newAcode).</summary>
        public virtual bool ChangeTypePaiemAfterDebit(DataSet document, int row, ref short newAcode) => false;

        /// <summary>Called after a user has logged in, and after he has logged off.</summary>
        public virtual void AfterLogin() { }
        public virtual void AfterLogoff() { }

        public virtual void Dispose() { }

        /// <summary>The payment types of a terminal as a combo data source (columns Text and Value).</summary>
        protected static DataTable TypesTable(string name, params (string text, string value)[] types)
        {
            DataTable t = new DataTable(name);
            t.Columns.Add("Text");
            t.Columns.Add("Value");
            t.Rows.Add("", "");
            foreach ((string text, string value) in types) t.Rows.Add(text, value);
            return t;
        }
    }

    /// <summary>A CZAM terminal: it asks the program to show its status window during an operation.</summary>
    public abstract class PayTermCzam : PayTerm
    {
        public class CzamStatusCreateEventArgs : EventArgs
        {
            public string Message;
            public double Amount;
            /// <summary>Set by the handler that showed the status window.</summary>
            public bool Handled;
        }
        public class CzamStatusDestroyEventArgs : EventArgs { }
        public delegate void CzamStatusCreateEventHandler(object sender, CzamStatusCreateEventArgs e);
        public delegate void CzamStatusDestroyEventHandler(object sender, CzamStatusDestroyEventArgs e);

        public event CzamStatusCreateEventHandler CzamStatusCreateEvent;
        public event CzamStatusDestroyEventHandler CzamStatusDestroyEvent;

        protected PayTermCzam() : base("CZAM") { }

        /// <summary>The card types the terminal may be told to use, as a combo data source.</summary>
        public static DataTable ListTypes(bool selnora) => TypesTable("CZAMTYPES");

        /// <summary>Asks for the status window; true when a handler showed it.</summary>
        protected bool OnCzamStatusCreate(string message, double amount)
        {
            CzamStatusCreateEventArgs e = new CzamStatusCreateEventArgs { Message = message, Amount = amount };
            CzamStatusCreateEvent?.Invoke(this, e);
            return e.Handled;
        }

        protected void OnCzamStatusDestroy() => CzamStatusDestroyEvent?.Invoke(this, new CzamStatusDestroyEventArgs());

        public abstract bool TestTerminal();
        public abstract void TestTicket();
        public abstract void RequestPurse();

        /// <summary>The terminal's settings (time-outs, retries, ticket printing), each given as its text value.</summary>
        public abstract void UpdateParamTO_CLEARBU(string value);
        public abstract void UpdateParamTO_BETREAD(string value);
        public abstract void UpdateParamTO_CZWAIT(string value);
        public abstract void UpdateParamTO_CZTRANS(string value);
        public abstract void UpdateParamTO_INTERTR(string value);
        public abstract void UpdateParamTO_CZRETRY(string value);
        public abstract void UpdateParamPRINT_CZAM(string value);
    }

    public abstract class PayTermCetrel : PayTerm
    {
        protected PayTermCetrel() : base("CETREL") { }

        /// <summary>The payment types of the terminal as a combo data source (columns Text and Value).</summary>
        public static DataTable ListTypes() => TypesTable("CETRELTYPES");
    }

    public abstract class PayTermSeqr : PayTerm
    {
        protected PayTermSeqr() : base("SEQR") { }
    }
}
