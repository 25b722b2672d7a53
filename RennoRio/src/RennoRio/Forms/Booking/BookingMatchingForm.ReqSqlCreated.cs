using System;
using System.Text;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Booking
{
    /// <summary>
    /// Un form de rapprochement de releves
    /// </summary>
    public partial class BookingMatchingForm : BaseForm
    {
        /// <summary>
        /// Un delegate associe a l'evenement <see cref="ReqSqlCreatedHandler"/>
        /// </summary>
        /// <param name="sender">L'entite qui lance l'evenement, ici le rapprochement</param>
        /// <param name="e">Les arguments de l'evenement <see cref="ReqSqlCreatedEventArgs"/></param>
        public delegate void ReqSqlCreatedHandler(object sender, ReqSqlCreatedEventArgs e);

        /// <summary>
        /// Les arguments ke l'evenement <see cref="ReqSqlCreatedHandler"/>
        /// </summary>
        public class ReqSqlCreatedEventArgs : EventArgs
        {
            /// <summary>
            /// The builder passed in is held as is, so handlers edit the same query the caller is
            /// building.
            /// </summary>
            private readonly StringBuilder reqSqlBuilder;

            /// <param name="reqSql">La requete SQL sous forme d'une StringBuilder</param>
            public ReqSqlCreatedEventArgs(StringBuilder reqSql)
            {
                reqSqlBuilder = reqSql;
            }

            /// <summary>
            /// La requete SQL sous forme d'une StringBuilder
            /// </summary>
            public StringBuilder ReqSql
            {
                // Returns that same builder; appending here changes the query the matching form
                // goes on to use.
                get { return reqSqlBuilder; }
            }
        }
    }
}
