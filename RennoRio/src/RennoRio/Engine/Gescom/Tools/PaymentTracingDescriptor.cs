using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Linq;
using MercatorApi;
using PelnoVik;
using MercatorExtensions;

namespace RennoRio.Engine.Gescom.Tools
{
    /// <summary>
    /// Represents a payment tracing descriptor.
    /// For doc with multiple payments this class is stored as a json formated string in the field "payments_tracing"
    /// </summary>
    public class PaymentTracingDescriptor : MercatorTunnel.PaymentTracingDescriptor
    {

        /// <summary>
        /// Add an additionnal payments_tracing descriptor to the existing ones in payments_tracing field Json format
        /// </summary>
        internal static void AddPaymentTracingDescriptorToExistings(string paymentJournal, string paymentNature, long payementRefPiece, DateTime paymentDate, DataRow dr, double amountPaidInDocumentCurrency, BindingList<DataRow> bindingListPaymentCustomer)
        {
            // Nothing is written unless the row has a payments_tracing column; the customer
            // payment row is not touched either.
            if (dr.Table.Columns.Contains("payments_tracing"))
            {
                // A zero amount at the document's decimals is not recorded, nor is anything
                // recorded on databases older than 10.10.
                if (MercatorExtensionsClass.CompareTo(amountPaidInDocumentCurrency, 0.0, Convert.ToInt32(dr["n_dec"])) != 0 && Globals.MercatorVersion >= Globals.MercatorVersion_010_010)
                {
                    // An empty or whitespace field gives an empty list, so the first payment
                    // starts a new JSON array.
                    List<PaymentTracingDescriptor> pterings = ListFromJsonString(dr["payments_tracing"].ToString());
                    pterings.Add(new PaymentTracingDescriptor() { Id = paymentJournal, Journal = paymentNature, Piece = payementRefPiece, Date = paymentDate, TotDv = amountPaidInDocumentCurrency, IdDev = dr["id_dev"].ToString() });
                    dr["payments_tracing"] = Api.JsonConvertSerializeObject(pterings);
                }

                // The customer payment's own tracing is always cleared here, even when nothing was
                // added to the document.
                bindingListPaymentCustomer[0]["payments_tracing"] = "";
            }
        }

        /// <summary>
        /// Update the payments_tracing field in document dr, and the payments_tracing field in payment_customer dr
        /// Mofify the payments_tracing field value by the JSON structure
        /// </summary>
        internal static void EditPaymentTracingDescriptorToExistingsEtTagEncaisComplet(string paymentJournal, string paymentNature, long payementRefPiece, DateTime paymentDate, DataRow dr, double amountPaidInDocumentCurrency, BindingList<DataRow> bindingListPaymentCustomer, List<PaymentTracingDescriptor> listPaymentsTracingToModify = null, DataRow drToModifyInMemory = null)
        {
            // The document row is the source of the tracing to take over; the customer payment row
            // only receives what is left of it.
            if (dr.Table.Columns.Contains("payments_tracing") && Globals.MercatorVersion >= Globals.MercatorVersion_010_010)
            {
                int nDec = Convert.ToInt32(dr["n_dec"]);

                //  load the existing list of payments_tracing
                List<PaymentTracingDescriptor> existingsPaymentsTracing = ListFromJsonString(dr["payments_tracing"].ToString());

                //  load the list of payments_tracing to modify, or create it
                List<PaymentTracingDescriptor> paymentsTracing = listPaymentsTracingToModify ?? new List<PaymentTracingDescriptor>();

                //  works on paymentsTracing to modify
                if (existingsPaymentsTracing.Any())
                {
                    //  create equivalent modifs paymentTreacing from existings
                    int i = 0;
                    // Consumes the existing entries in order until the amount is used up. Example
                    // with 2 decimals: amount 150 over entries 100 and 80 gives moved parts 100
                    // and 50, with 30 left on the second entry.
                    while (MercatorExtensionsClass.CompareTo(amountPaidInDocumentCurrency, 0.0, nDec) > 0)
                    {
                        // Each step takes the smaller of what is still to place and what the entry
                        // still holds, so neither side goes below zero.
                        double min = Api.Min(amountPaidInDocumentCurrency, existingsPaymentsTracing[i].TotDv, nDec);
                        // Rounding to the document's decimals after each subtraction keeps the
                        // comparisons with zero exact.
                        amountPaidInDocumentCurrency = Math.Round(amountPaidInDocumentCurrency - min, nDec);
                        existingsPaymentsTracing[i].TotDv = Math.Round(existingsPaymentsTracing[i].TotDv - min, nDec);
                        // The moved part keeps the journal, piece, date and currency of the entry
                        // it came from, with only the amount changed.
                        paymentsTracing.Add(existingsPaymentsTracing[i].Clone(min));
                        i++;
                        // When the entries run out before the amount is placed, the remainder is
                        // added below as a new entry for this payment.
                        if (i >= existingsPaymentsTracing.Count) break;
                    }
                }

                //  remove existings whose amount is fully consumed

                foreach (var r in existingsPaymentsTracing.Where(r => MercatorExtensionsClass.CompareTo(r.TotDv, 0.0, nDec) == 0).ToArray()) existingsPaymentsTracing.Remove(r);

                //  add rest of paiement if any
                if (MercatorExtensionsClass.CompareTo(amountPaidInDocumentCurrency, 0.0, nDec) > 0)
                {
                    // The remainder takes the document's currency and this payment's journal,
                    // nature, piece and date.
                    paymentsTracing.Add(new PaymentTracingDescriptor() { Id = paymentJournal, Journal = paymentNature, Piece = payementRefPiece, Date = paymentDate, TotDv = amountPaidInDocumentCurrency, IdDev = dr["id_dev"].ToString() });
                }

                (drToModifyInMemory ?? dr)["payments_tracing"] = paymentsTracing.Any() ? Api.JsonConvertSerializeObject(paymentsTracing) : "";
                // Existing entries still carrying an amount stay with the customer payment; an
                // empty list is stored as "" rather than "[]".
                bindingListPaymentCustomer[0]["payments_tracing"] = existingsPaymentsTracing.Any() ? Api.JsonConvertSerializeObject(existingsPaymentsTracing) : "";
            }
        }



        /// <summary>
        /// concat two Json valid strings -> "[...]" and "[...]" -> "[...,...]"
        /// </summary>
        internal static string ConcatPaymentsTracingString(string a, string b)
        {
            // An empty side returns the other unchanged, so an empty string never produces a
            // leading or trailing comma.
            if (a == "")
                return b;
            else if (b == "")
                return a;

            // Both strings must be JSON arrays: a's closing ']' and b's opening '[' are dropped.
            // Example: "[x]" and "[y]" give "[x,y]".
            return a.Substring(0, a.Length - 1) + "," + b.Substring(1);
        }

        public PaymentTracingDescriptor() : base()
        {
        }

        /// <summary>
        /// Create paymentTracingDescriptor from another with a new amount in doc currency
        /// </summary>
        internal PaymentTracingDescriptor Clone(double totDev)
        {
            // Copies every field except the amount, which takes the value passed in.
            return new PaymentTracingDescriptor()
            {
                Id = this.Id,
                Journal = this.Journal,
                Piece = this.Piece,
                Date = this.Date,
                TotDv = totDev,
                IdDev = this.IdDev
            };
        }

        /// <summary>
        /// create a list of payment_tracing descriptor from a json string
        /// empty or whitespace string return empty list
        /// </summary>
        public static List<PaymentTracingDescriptor> ListFromJsonString(string jsonString)
        {
            // Whitespace returns a new empty list, so callers can add to it without a null check.
            if (String.IsNullOrWhiteSpace(jsonString)) return new List<PaymentTracingDescriptor>(); // docs of docpaids may not have payments tracings
            return Api.JsonConvertDeserializeObject<List<PaymentTracingDescriptor>>(jsonString);
        }

    }


}
