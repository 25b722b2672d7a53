/*
 * Holds two quantities rounded to the quantity decimals set in Globals.N_DEC_Q, along with a
 * DataRow and a value that is stored unrounded.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Data.SqlClient;
using MercatorApi;

namespace RennoRio.Engine.Gescom.Tools {
    internal class MplaceQuantity {
        internal double Quantity1;
        internal double Quantity2;
        internal string Text1;
        internal string Text2;
        internal long Number;
        internal DataRow Row;
        internal double Value;

        internal MplaceQuantity(double quantity1, double quantity2, DataRow row, double value) {
            // With N_DEC_Q of 2, a quantity of 1.23456 is stored as 1.23.
            Quantity1=Math.Round(quantity1, RennoRio.Globals.N_DEC_Q);
            Quantity2=Math.Round(quantity2, RennoRio.Globals.N_DEC_Q);
            Row=row;
            Value=value;
        }
    }
}
