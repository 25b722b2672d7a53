/*
 * Holds the loyalty-card settings for one BillingEngine. The constructor reads the FIDEL_ASK and
 * PRINT_FIDE codes from Globals.ParamPos and converts them with the two static parsers. It takes
 * MAILACTION from Globals.Params only when that value starts with ".A-". Because the parsers throw
 * on an unknown code, a bad parameter makes construction fail. ManageLoyaltyCard queries the
 * billing engine again on every read.
 */
using System;
using System.Data.SqlClient;
using Mercator;
using PelnoVik;
using MercatorApi;
using System.Runtime.CompilerServices;
using System.Transactions;
using IneoSmtp;
using System.Windows.Controls;

namespace RennoRio.Engine.Gescom.SubEngines
{
    public class LoyaltyCardSubEngine
    {
        /// <summary>
        /// The calculator receives the sub-engine as well as the LIGNES_V line whose points it
        /// returns.
        /// </summary>
        public delegate Double LinePointsCalculatorDelegate(LoyaltyCardSubEngine loyaltyCardSubEngine, LIGNES_V line);

        public enum OptionFidelAskEnum
        {
            Yes, No, Ask
        }
        public enum OptionPrintFideEnum
        {
            No, Ticket, Auto, Confirm, Send
        }

        /// <summary>
        /// Evaluates to false when BillingEngine is null; otherwise returns
        /// TryGetLoyaltyCardCustomer called with true, and its out value is discarded.
        /// </summary>
        public virtual bool ManageLoyaltyCard => BillingEngine?.TryGetLoyaltyCardCustomer(out _, true) ?? false;

        public LoyaltyCardSubEngine.OptionFidelAskEnum OptionFidelAsk { get; set; }

        public LoyaltyCardSubEngine.OptionPrintFideEnum OptionPrintFide { get; set; }

        public string TemplateActionForSend { get; set; }

        public bool MailHidden { get; set; }

        public BillingEngine BillingEngine { get; private set; }

        public LoyaltyCardSubEngine(BillingEngine billingEngine)
        {
            this.OptionFidelAsk = OptionFidelAskEnumFromString(Globals.ParamPos["FIDEL_ASK"]);
            this.OptionPrintFide = OptionPrintFideEnumFromString(Globals.ParamPos["PRINT_FIDE"]);
            // Becomes the empty string when MAILACTION is absent or lacks the ".A-" prefix.
            this.TemplateActionForSend = Globals.Params.ContainsKey("MAILACTION") && Globals.Params["MAILACTION"].StartsWith(".A-") ? Globals.Params["MAILACTION"] : "";
            this.MailHidden = false;
            this.BillingEngine = billingEngine;
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "oui", null or any other value throws
        /// ApplicationException.
        /// </summary>
        public static OptionFidelAskEnum OptionFidelAskEnumFromString(string s)
        {
            if (s == "OUI") return OptionFidelAskEnum.Yes;
            else if (s == "NON") return OptionFidelAskEnum.No;
            else if (s == "ASK") return OptionFidelAskEnum.Ask;
            else throw new ApplicationException($"\"{s}\" not recognized as OptionFidelAskEnum!");
        }

        /// <summary>
        /// Uses the same exact matching for NO, TICKET, AUTO, CONFIRM and SEND; any other value
        /// throws.
        /// </summary>
        public static OptionPrintFideEnum OptionPrintFideEnumFromString(string s)
        {
            if (s == "NO") return OptionPrintFideEnum.No;
            else if (s == "TICKET") return OptionPrintFideEnum.Ticket;
            else if (s == "AUTO") return OptionPrintFideEnum.Auto;
            else if (s == "CONFIRM") return OptionPrintFideEnum.Confirm;
            else if (s == "SEND") return OptionPrintFideEnum.Send;
            else throw new ApplicationException($"\"{s}\" not recognized as OptionPrintFideEnum!");
        }

        /// <summary>
        /// Starts null, so invoking it before assignment throws NullReferenceException.
        /// </summary>
        public LinePointsCalculatorDelegate LinePointsCalculator { get; set; } = null;
    }
}
