/*
 * Looks up the periodicity for one dossier and returns a pooled string at each step where the
 * lookup cannot go on. A first Api.Zselect finds the dossier's row and takes its code. The
 * exercise path comes from one of two places: a column on that row, when Globals.IsMajuroFlag is
 * set and the column is non-empty, or a params file read with Api.ParamsReadValue. Install and
 * dossier values are then read from a query on that path or from a mem file beside the params
 * file, and they gate the final periodicity query.
 */
using System;
using System.IO;
using System.Data;
using MercatorApi;


namespace RennoRio
{
	public class Multi
	{
		public Multi()
		{
		}
		public string GetPeriodicity(string path,string dossier)
		{
			string param=StringTable.StringPool.GetString(2288765)+(Globals.IsMajuroFlag?StringTable.StringPool.GetString(2288800):"")+StringTable.StringPool.GetString(2288833);
			// The dossier is padded to 10 characters to match the fixed-width SqlDbType.Char
			// parameter, so shorter codes still compare equal to the stored value.
			DataSet ds=Api.Zselect(path,param,new MercatorSqlParam(StringTable.StringPool.GetString(2288916),dossier.PadRight(10),SqlDbType.Char));
			if (ds==null) return StringTable.StringPool.GetString(2288933);
			if (ds.Tables[0].Rows.Count==0) return StringTable.StringPool.GetString(2288954);
			string code=ds.Tables[0].Rows[0][StringTable.StringPool.GetString(17453)].ToString();
			string pathExercice;
			bool bTypeMemFile=false;
			// bTypeMemFile decides the later branch: when true, the install and dossier values
			// come from a query on pathExercice instead of from a mem file.
			if (Globals.IsMajuroFlag && ds.Tables[0].Rows[0][StringTable.StringPool.GetString(753342)].ToString().TrimEnd()!="") {bTypeMemFile=true;pathExercice=ds.Tables[0].Rows[0][StringTable.StringPool.GetString(753342)].ToString().TrimEnd();}
			else pathExercice=Api.ParamsReadValue(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(1266412)].ToString(),StringTable.StringPool.GetString(1266425));
			if (pathExercice=="") return StringTable.StringPool.GetString(2288961);
			// The file-existence check runs only for a path read from the params file, not for one
			// taken from the column.
			if (!bTypeMemFile && !File.Exists(Api.AddBS(pathExercice)+StringTable.StringPool.GetString(1451227))) return StringTable.StringPool.GetString(2288996);
			string sInstall;
			string sDossier;
			DataSet dsx;
			string mem;
			if (bTypeMemFile) 
				{
					dsx=Api.Zselect(pathExercice,StringTable.StringPool.GetString(2289011));
					if (dsx==null) return StringTable.StringPool.GetString(2289094);
					sInstall=dsx.Tables[0].Rows[0][StringTable.StringPool.GetString(2289131)].ToString().TrimEnd();
					sDossier=dsx.Tables[0].Rows[0][StringTable.StringPool.GetString(2289146)].ToString().TrimEnd();
				}
			else
				{
					// The mem file sits in the directory of the params file path; AddBS adds the
					// separator before the pooled file name is appended.
					mem=Api.AddBS(Api.JustPath(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(1266412)].ToString()))+StringTable.StringPool.GetString(2289155);
					sInstall=Api.MemFileReadString(mem,StringTable.StringPool.GetString(751878));
					sDossier=Api.MemFileReadString(mem,StringTable.StringPool.GetString(751865));
				}
      
			// The method goes on only if sInstall contains the first pooled value or sDossier
			// equals the second; if neither holds, it returns early.
			if (!sInstall.Contains(StringTable.StringPool.GetString(60805)) && sDossier!=StringTable.StringPool.GetString(525542))
				return StringTable.StringPool.GetString(2289180);
			
			string sql=StringTable.StringPool.GetString(2289195);
			dsx=Api.Zselect(pathExercice,sql);
			if (dsx==null) return StringTable.StringPool.GetString(2289653);
			string periodicity=dsx.Tables[0].Rows[0][StringTable.StringPool.GetString(107352)].ToString();
			// One specific periodicity value is not returned as is: it is replaced by another
			// pooled string followed by the dossier code.
			if (periodicity==StringTable.StringPool.GetString(1149068)) return StringTable.StringPool.GetString(1337892)+code;
			return periodicity;
		}
	}
}
