/*
 * Builds an in-memory DataTable of balancing rows (num, compte, tot, tot_dv, lettrage) that all
 * share one lettering number. Rows come either from six account/amount slots or from a fixed-width
 * text record, which ToString writes back in the same layout. When the text constructor gets a
 * BookingEngine and line index, it converts each tot into tot_dv at the engine's rate. The row
 * with the largest absolute tot_dv then absorbs any rounding gap against that line's equil_dv.
 * GetLettering and GetTotal read the table back, and Dispose releases it.
 */
using System;
using RennoRio.Engine.Cpta;
using System.Data;
using System.Globalization;
using System.Text;

namespace RennoRio.Internal
{
	internal class Equilibrium : IDisposable
	{
		/// <summary>
		/// True only when the three-argument text constructor received a non-null engine.
		/// </summary>
		private bool _hasBookingEngine;

		private DataTable _table;

		/// <summary>
		/// Both constructors set this to null and nothing in this class assigns it.
		/// </summary>
		internal DataSet[] DataSets;

        [System.Runtime.CompilerServices.SpecialName]
        internal bool HasBookingEngine()
		{
			return this._hasBookingEngine;
		}

        [System.Runtime.CompilerServices.SpecialName]
        internal DataTable GetTable()
		{
			return this._table;
		}

        [System.Runtime.CompilerServices.SpecialName]
        internal long GetLettering()
		{
			// Both constructors give every row the same lettrage, so the first row stands for the
			// whole table.
			if (this._table == null || this._table.Rows.Count == 0)
			    return 0L;
            else
			    return System.Convert.ToInt64(this._table.Rows[0]["lettrage"]);
		}

        [System.Runtime.CompilerServices.SpecialName]
        internal double GetTotal()
		{
			if (this._table == null || this._table.Rows.Count == 0)
			    return 0.0;
            else
            {
			    double num = 0.0;
			    foreach (DataRow dataRow in this._table.Rows)
			    {
				    num += System.Convert.ToDouble(dataRow["tot"]);
			    }
			    return num;
            }
		}

		public Equilibrium(string[] array, double[] amounts, string capital_account, long lettering)
        {
            RuntimeGuard.Instance.Check();
            this._hasBookingEngine = false;
			this.DataSets = null;
			this.CreateTable();
			// Null arrays fail here with NullReferenceException before the length check.
			if (array.Length != 6 || amounts.Length != 6)
            {
			    throw new ApplicationException("Array must contains 6 items !");
            }
			// Slot i becomes row num i only if its amount is non-zero, so amounts
			// {100,0,0,-100,0,0} produce rows 1 and 4.
			for (int i = 1; i <= 6; i++)
			{
				if (amounts[i - 1] != 0.0)
				{
					DataRow dataRow = this._table.NewRow();
					dataRow["num"] = i;
					dataRow["compte"] = array[i - 1];
					dataRow["tot"] = amounts[i - 1];
					dataRow["lettrage"] = lettering;
					this._table.Rows.Add(dataRow);
				}
			}
			// The extra row, num 91 with tot 0, is added only when the first amount is non-zero
			// and a capital account is given.
			if (amounts[0] != 0.0 && !string.IsNullOrEmpty(capital_account))
			{
				DataRow dataRow = this._table.NewRow();
				dataRow["num"] = 91;
				dataRow["compte"] = capital_account;
				dataRow["tot"] = 0;
				dataRow["lettrage"] = lettering;
				this._table.Rows.Add(dataRow);
			}
		}
        
		/// <summary>
		/// Passes no engine and line -1, so no conversion runs; RuntimeGuard.Instance.Check() runs
		/// once in the delegated constructor and again here.
		/// </summary>
		public Equilibrium(string text)
			: this(text, null, -1)
		{
            RuntimeGuard.Instance.Check();
        }

		public Equilibrium(string text, BookingEngine be, int num_ligne)
		{
            RuntimeGuard.Instance.Check();
            this._hasBookingEngine = false;
			this.DataSets = null;
			this._hasBookingEngine = (be != null);
			this.CreateTable();
			// Layout: char 0 skipped, chars 1-10 lettering, body from char 12. Each 30-char
			// segment holds num (0-1), account (3-12) and amount (14-28). A shorter leftover makes
			// Substring throw.
			long lettering = long.Parse(text.Substring(1, 10).Trim());
			text = text.Substring(12);
			while (text != "")
			{
				DataRow dar = this._table.NewRow();
			    dar["num"] = int.Parse(text.Substring(0, 2).Trim());
				dar["compte"] = text.Substring(3, 10).TrimEnd();
				// Amounts parse with a '.' decimal point and are negated, so "      150.00000"
				// gives tot -150.
				dar["tot"] = -double.Parse(text.Substring(14, 15).Trim(), CultureInfo.InvariantCulture);
				dar["lettrage"] = lettering;
				this._table.Rows.Add(dar);
				text = text.Substring(30);
			}
			if (be != null)
			{
				double conversion = be.GetConversion(num_ligne);
				// A zero rate skips conversion and leaves tot_dv as DBNull in every row.
				if (conversion != 0.0)
				{
                    int numDecAmount = System.Convert.ToInt32(be.PIEDS_C["n_dec"]);
					double num = 0.0;
					double num2;
					foreach (DataRow dataRow in this._table.Rows)
					{
						// For example, tot -100 at rate 3 with n_dec 2 gives tot_dv -33.33.
						dataRow["tot_dv"] = System.Math.Round(System.Convert.ToDouble(dataRow["tot"]) / conversion, numDecAmount);
						num += System.Convert.ToDouble(dataRow["tot_dv"]);
					}
					num2 = System.Convert.ToDouble(be.LIGNES_C.Rows[num_ligne]["equil_dv"]);
					// Converted rows should sum to -equil_dv. If the sum is 99.99 and equil_dv is
					// -100, the gap is -0.01, so the largest row, 50.00, becomes 50.01.
					if (num != -System.Convert.ToDouble(num2))
					{
						double value = System.Convert.ToDouble(this._table.Compute("max(tot_dv)", ""));
						double value2 = System.Convert.ToDouble(this._table.Compute("min(tot_dv)", ""));
						double val = System.Math.Max(value, -value2);
						// Matches rows whose absolute tot_dv exactly equals the maximum; only the
						// first match is adjusted.
						DataRow[] array = this._table.Select(string.Format(CultureInfo.InvariantCulture, "iif(tot_dv>=0,tot_dv,-tot_dv)={0}", val));
						if (array.Length != 0)
						{
							array[0]["tot_dv"] = System.Convert.ToDouble(array[0]["tot_dv"]) - (num + num2);
						}
					}
				}
			}
		}
        
		private void CreateTable()
		{
			this._table = new DataTable("equilibrage_tmp");
			this._table.Columns.Add("num", typeof(int));
			this._table.Columns.Add("compte", typeof(string));
			this._table.Columns.Add("tot", typeof(double));
			this._table.Columns.Add("tot_dv", typeof(double));
			this._table.Columns.Add("lettrage", typeof(long));
		}

		public override string ToString()
		{
			// The header is the lettering right-aligned in ten characters between brackets, for
			// example "[        42]".
			StringBuilder stringBuilder = new StringBuilder("[" + this.GetLettering().ToString().PadLeft(10) + "]");
			foreach (DataRow dataRow in this._table.Rows)
			{
                // Each segment is the two-digit num, a colon, the account padded to 10, a colon,
                // the amount right-aligned in 15 with five decimals, then "|", making 30
                // characters.
                stringBuilder.AppendFormat("{0:00}:{1}:{2}|", dataRow["num"], dataRow["compte"].ToString().PadRight(10), System.Convert.ToDouble(dataRow["tot"]).ToString("########0.00000", CultureInfo.InvariantCulture).PadLeft(15));
			}
			return stringBuilder.ToString();
		}

		public void Dispose()
		{
			if (this._table != null)
			{
				this._table.Dispose();
			}
		}
	}
}
