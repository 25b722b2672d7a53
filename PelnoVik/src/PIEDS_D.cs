/*
 * Gives typed get and set access to the columns of one DataRow through a MercatorTunnel.Record
 * subclass. Each property reads its column by name with a direct unboxing cast, except PIECE,
 * which uses Convert.ToInt64, and each setter writes straight back into the row without checks.
 */
using System;
using System.Data;

namespace PelnoVik
{
    public class PIEDS_D : MercatorTunnel.Record
    {
        public PIEDS_D(DataRow dataRow) :
                base(dataRow)
        {
        }
        public string ID_DOC
        {
            get { return (string)DataRow["ID_DOC"]; }
            set { DataRow["ID_DOC"] = value; }
        }
        public string NATURE
        {
            get { return (string)DataRow["NATURE"]; }
            set { DataRow["NATURE"] = value; }
        }
        public Int64 PIECE
        {
            // Convert.ToInt64 accepts any numeric column type, e.g. a Decimal 57 gives 57;
            // fractional values round halves to even and DBNull throws InvalidCastException.
            get { return Convert.ToInt64(DataRow["PIECE"]); }
            set { DataRow["PIECE"] = value; }
        }
        public string ID_USER
        {
            get { return (string)DataRow["ID_USER"]; }
            set { DataRow["ID_USER"] = value; }
        }
        public string ID_DEPOT1
        {
            get { return (string)DataRow["ID_DEPOT1"]; }
            set { DataRow["ID_DEPOT1"] = value; }
        }
        public string ID_DEPOT2
        {
            get { return (string)DataRow["ID_DEPOT2"]; }
            set { DataRow["ID_DEPOT2"] = value; }
        }
        public string REFERENCE
        {
            get { return (string)DataRow["REFERENCE"]; }
            set { DataRow["REFERENCE"] = value; }
        }
        public DateTime DATE
        {
            get { return (DateTime)DataRow["DATE"]; }
            set { DataRow["DATE"] = value; }
        }
        public string HEURE
        {
            get { return (string)DataRow["HEURE"]; }
            set { DataRow["HEURE"] = value; }
        }
        public Int16 TYPE
        {
            get { return (Int16)DataRow["TYPE"]; }
            set { DataRow["TYPE"] = value; }
        }
        /// <summary>
        /// TOT_Q is stored, not summed from any line rows by this class.
        /// </summary>
        public double TOT_Q
        {
            get { return (double)DataRow["TOT_Q"]; }
            set { DataRow["TOT_Q"] = value; }
        }
        /// <summary>tenir compte des stocks 0 si inventaire</summary>
        public string INVENT_ZERO
        {
            // Read as a string, not a bool, so callers compare text; DBNull throws
            // InvalidCastException on the cast.
            get { return (string)DataRow["INVENT_ZERO"]; }
            set { DataRow["INVENT_ZERO"] = value; }
        }
    }
}
