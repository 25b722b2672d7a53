using System.Collections.Generic;
using TorlevikApi;

namespace RennoRio.Sig.SigClasses
{
    internal class SqlCommandDescriptor
    {
        internal string Sql;
        internal List<TorlevikSqlParam> Params;

        /// <summary>
        /// Keeps the query text and its parameter list together; the list is stored by reference.
        /// </summary>
        public SqlCommandDescriptor(string sql, List<TorlevikSqlParam> sqlParams)
        {
            Sql = sql;
            Params = sqlParams;
        }
    }
}
