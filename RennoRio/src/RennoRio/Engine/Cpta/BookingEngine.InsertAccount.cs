/*
 * Adds an account to the booking engine from an account code. The enum overload checks the module,
 * looks up its sig and picks a row of LIGNES_C by index, then calls the sig overload. That
 * overload checks the engine state and input, reads the account row with a parameterized query,
 * trims it, and passes it to the InsertAccount overload that takes the account row.
 */
namespace RennoRio.Engine.Cpta {
	using System;
	using System.Data;
	
	
	/// BookingEngine
	public partial class BookingEngine {
		
		/// InsertAccount
		public bool InsertAccount(RennoRio.Sig.SigBase sig, string idAccount, System.Data.DataRow dr_lignes_c) {
			// Clears the previous call's error and failure flag; each false return below sets
			// errorMessage again.
			this.errorMessage = null;
			this.InsertFailed = false;
			// Both named tables must exist in Data. This early exit leaves InsertFailed false.
			if (((this.Data == null) 
						|| (((this.Data.Tables.Contains(StringTable.StringPool.GetString(26596)) == false) 
						|| (this.Data.Tables.Contains(StringTable.StringPool.GetString(26678)) == false))))) {
				this.errorMessage = StringTable.StringPool.GetString(30030);
				return false;
			}
			if (this.IsClosed) {
				this.errorMessage = StringTable.StringPool.GetString(30157);
				return false;
			}
			// A null sig is rejected before any member is read; only the GEN, CLI and FOU modules
			// go on.
			if (((sig == null) 
						|| (((sig.Module != RennoRio.Sig._SigEnum.GEN) 
						&& ((sig.Module != RennoRio.Sig._SigEnum.CLI) 
						&& (sig.Module != RennoRio.Sig._SigEnum.FOU)))))) {
				this.errorMessage = StringTable.StringPool.GetString(70384);
				return false;
			}
			// A blank or whitespace-only code gets a message chosen by module (CLI, FOU, else
			// GEN), each in three language variants.
			if ((idAccount.TrimEnd(new char[0]) == "")) {
				if ((sig.Module == RennoRio.Sig._SigEnum.CLI)) {
					this.errorMessage = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(30455), StringTable.StringPool.GetString(70423), StringTable.StringPool.GetString(30573));
				}
				else {
					if ((sig.Module == RennoRio.Sig._SigEnum.FOU)) {
						this.errorMessage = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(30628), StringTable.StringPool.GetString(70478), StringTable.StringPool.GetString(30758));
					}
					else {
						this.errorMessage = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(70545), StringTable.StringPool.GetString(70606), StringTable.StringPool.GetString(70667));
					}
				}
				return false;
			}
			// The table name is externalDb followed by the module name. A non-empty externalDb
			// selects a fixed field list instead of the sig's list. The code is sent as a Char(10)
			// parameter.
			System.Data.DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, string.Format(StringTable.StringPool.GetString(30872), (externalDb + sig.Module.ToString()), sig.Letter1, ((!(string.IsNullOrEmpty(externalDb))) 
									? StringTable.StringPool.GetString(5728) 
									: sig.FieldsListForSelectRtrimNoBytes)), new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(30963), idAccount, System.Data.SqlDbType.Char, 10));
			if ((ds == null)) {
				this.errorMessage = MercatorApi.Api.GetLastError();
				return false;
			}
			// The message quotes the trimmed code and adds the module caption in the current
			// language.
			if ((ds.Tables[0].Rows.Count == 0)) {
				this.errorMessage = (string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(70724), StringTable.StringPool.GetString(70767), StringTable.StringPool.GetString(70820)), 
								(StringTable.StringPool.GetString(15361) 
								+ (idAccount.Trim()
								+ StringTable.StringPool.GetString(15361)))) 
								+ StringTable.StringPool.GetString(70863) 
								+ (sig.Caption[Globals.Langue] + StringTable.StringPool.GetString(16911)));
				return false;
			}
			// Trailing spaces are stripped before the first row is passed on.
			MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);
			return this.InsertAccount(sig, ds.Tables[0].Rows[0], dr_lignes_c);
		}
		
		/// InsertAccount
		public bool InsertAccount(RennoRio.Sig._SigEnum sigModule, string idAccount, int rowIndexLigne) {
			switch (sigModule) {
				case RennoRio.Sig._SigEnum.GEN:
				case RennoRio.Sig._SigEnum.CLI:
				case RennoRio.Sig._SigEnum.FOU:
					RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(sigModule);
					return this.InsertAccount(sig, idAccount, this.LIGNES_C.Rows[rowIndexLigne]);
				// Modules other than GEN, CLI and FOU stop here, before any sig lookup.
				default:
					this.errorMessage = StringTable.StringPool.GetString(70872);
					return false;
			}
		}
	}
}
