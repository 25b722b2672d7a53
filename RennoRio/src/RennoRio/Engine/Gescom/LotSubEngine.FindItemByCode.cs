using System.Data;
using MercatorApi;
using RennoRio.Sig;

namespace RennoRio.Engine.Gescom
{
    public partial class LotSubEngine
    {
        /// <summary>
        /// Tries a code typed in a line as a lot number: the article that holds this lot in the
        /// given depot is looked up and its stock row returned with the lot in a "lot" column, so
        /// that the lot selection applies it; null when the code is no lot of that depot.
        /// </summary>
        internal DataRow FindItemByCode(string code, string depot)
        {
            DataSet ds = Api.Zselect(Globals.RepDataValue, @"SELECT TOP 1 CODE_ART FROM LOTS_DOCLIG WHERE N_LOT = @lot AND CODE_DEPOT = @dep",
                new MercatorSqlParam("lot", code, SqlDbType.Char), new MercatorSqlParam("dep", depot, SqlDbType.Char));
            if (ds == null || ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow item = _SigsStatic.SigByModule(_SigEnum.STOCK).Search(ds.Tables[0].Rows[0][0].ToString().TrimEnd(), "");
            if (item == null)
                return null;
            if (!item.Table.Columns.Contains("lot"))
                item.Table.Columns.Add("lot", typeof(string));
            item["lot"] = code;
            return item;
        }
    }
}
