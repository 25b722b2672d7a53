/*
 * Builds signature objects and seeds default rows into their DataTables. CreateSignature maps each
 * RennoRio.Sig._SigEnum value to the matching RennoRio.Sig class and passes the connection and
 * table straight to its constructor. SeedSummaryRows and SeedDetailRows each add two default rows,
 * but only to an empty table, so calling them again leaves existing data alone. Column names and
 * most cell values are looked up in StringPool. The class holds no state of its own.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;

using MercatorApi;

namespace Dialogs2 {
  internal static class SignatureTables {
    /// <summary>
    /// The chain checks the twelve handled enum values in turn. Any other value, including one
    /// later added to _SigEnum without a branch here, falls through to the exception.
    /// </summary>
    internal static RennoRio.Sig.SigBase CreateSignature(RennoRio.Sig._SigEnum sigType, MercatorSqlConnection connection, DataTable table) {
      if (sigType==RennoRio.Sig._SigEnum.CLI) {
        return new RennoRio.Sig.SigCli(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.FOU) {
        return new RennoRio.Sig.SigFou(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.STOCK) {
        return new RennoRio.Sig.SigStock(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.GEN) {
        return new RennoRio.Sig.SigGen(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.ANA) {
        return new RennoRio.Sig.SigAnalysis(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.IMM) {
        return new RennoRio.Sig.SigImm(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.PROJ) {
        return new RennoRio.Sig.SigProj(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.DEST) {
        return new RennoRio.Sig.SigDest(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.EMB) {
        return new RennoRio.Sig.SigEmb(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.TACT) {
        return new RennoRio.Sig.SigTact(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.XLEAD) {
        return new RennoRio.Sig.SigXlead(connection, table);
      } else if (sigType==RennoRio.Sig._SigEnum.YPREST) {
        return new RennoRio.Sig.SigYprest(connection, table);
      }
      // Reached only when sigType matched none of the branches above; the message text comes from
      // StringPool.
      throw new ApplicationException(StringPool.GetString(2140621));
    }
/// <summary>
/// The guard makes this a no-op on any table that already holds rows, even a single row. The two
/// seeded rows take 0 and 1 in the same column, which keeps their relative position.
/// </summary>
internal static void SeedSummaryRows(DataTable table, RennoRio.Sig._SigEnum sigType) {
    if (table.Rows.Count==0) {
        DataRow c=table.NewRow();
        // The key is the enum name's first letter plus a pooled suffix; for CLI it starts with
        // "C". The twelve names handled in CreateSignature all have different initials, so their
        // keys do not clash.
        c[StringPool.GetString(4610)]=sigType.ToString().Substring(0, 1) + StringPool.GetString(2140720);
        c[StringPool.GetString(1189068)]=0;
        c[StringPool.GetString(2140737)]=StringPool.GetString(24637);
        c[StringPool.GetString(2140754)]=StringPool.GetString(24628);
        c[StringPool.GetString(2140771)]=StringPool.GetString(24628);
        c[StringPool.GetString(2140788)]=StringPool.GetString(2140805);
        table.Rows.Add(c);
        DataRow d=table.NewRow();
        d[StringPool.GetString(4610)]=sigType.ToString().Substring(0, 1) + StringPool.GetString(2140822);
        d[StringPool.GetString(1189068)]=1;
        d[StringPool.GetString(2140737)]=StringPool.GetString(2140839);
        d[StringPool.GetString(2140754)]=StringPool.GetString(2140860);
        d[StringPool.GetString(2140771)]=StringPool.GetString(2140860);
        d[StringPool.GetString(2140788)]=StringPool.GetString(2140881);
        table.Rows.Add(d);
    }
}
    /// <summary>
    /// Uses the same empty-table guard. The two rows differ mainly in widths, 80 and 200, and in
    /// the last column, which takes 1 and 2.
    /// </summary>
    internal static void SeedDetailRows(DataTable table, RennoRio.Sig._SigEnum sigType) {
      if (table.Rows.Count==0) {
        DataRow c=table.NewRow();
        c[StringPool.GetString(1744064)]=StringPool.GetString(4744) + sigType.ToString();
        c[StringPool.GetString(1744083)]=sigType.ToString().Substring(0, 1) + StringPool.GetString(716470);
        c[StringPool.GetString(1743732)]=0;
        c[StringPool.GetString(1743621)]=80;
        c[StringPool.GetString(1743789)]="";
        c[StringPool.GetString(1744119)]=StringPool.GetString(33219);
        c[StringPool.GetString(1744138)]=StringPool.GetString(33219);
        c[StringPool.GetString(1744157)]=StringPool.GetString(33219);
        c[StringPool.GetString(1744176)]=StringPool.GetString(33219);
        c[StringPool.GetString(457765)]=1;
        table.Rows.Add(c);
        DataRow d=table.NewRow();
        // Concatenating the enum directly calls its ToString, so this gives the same text as in
        // the first row.
        d[StringPool.GetString(1744064)]=StringPool.GetString(4744) + sigType;
        // STOCK gets one fixed pooled value, and every other type gets its initial plus a suffix.
        // Both arguments are evaluated before Iif runs, because they are ordinary method
        // arguments.
        d[StringPool.GetString(1744083)]=MercatorApi.Api.Iif(sigType==RennoRio.Sig._SigEnum.STOCK, StringPool.GetString(119682), sigType.ToString().Substring(0, 1) + StringPool.GetString(119699));
        d[StringPool.GetString(1743732)]=0;
        d[StringPool.GetString(1743621)]=200;
        d[StringPool.GetString(1743789)]="";
        // STOCK fills the four columns with four different pooled values. The other types reuse
        // one value for the last two columns.
        if (sigType==RennoRio.Sig._SigEnum.STOCK) {
          d[StringPool.GetString(1744119)]=StringPool.GetString(844750);
          d[StringPool.GetString(1744138)]=StringPool.GetString(670392);
          d[StringPool.GetString(1744157)]=StringPool.GetString(9685);
          d[StringPool.GetString(1744176)]=StringPool.GetString(1785663);
        } else {
          d[StringPool.GetString(1744119)]=StringPool.GetString(571984);
          d[StringPool.GetString(1744138)]=StringPool.GetString(571991);
          d[StringPool.GetString(1744157)]=StringPool.GetString(572000);
          d[StringPool.GetString(1744176)]=StringPool.GetString(572000);
        }
        d[StringPool.GetString(457765)]=2;
        table.Rows.Add(d);
      }
    }
  }
}
