namespace RennoRio.Forms.Booking
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using RennoRio;
    using RennoRio._BaseClasses;
    using RennoRio.BoutonsPro;
    using RennoRio.Engine.Cpta;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.Interfaces;

	public partial class BookingForm : BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit
	{
        #region Initialisation
        internal void AttachVisibleChangedHandler()
        {
            if (!Globals.OptionsValue.Contains("@BOOKING_VALIDER"))
            {
                this.VisibleChanged += new EventHandler(OnVisibleChanged);
            }
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turns the validate button into the unlock action. Sub-items and config are cleared so
        /// only the click remains. Each call adds another Click handler, so this should run once
        /// per form.
        /// </summary>
        private void ConfigureValidateButton()
        {
            this.valider.Enabled = true;
            this.valider.ShowSubItems = false;
            this.valider.SubItems.Clear();
            this.valider.Config = false;
            this.valider.Image = Dialogs2.Resources2.unlock32;
            this.valider.Text = "Lock account";
            this.valider.TextN = "unlock account";
            this.valider.TextE = "unlock account";
            this.valider.Click += new EventHandler(OnValidateButtonClick);
        }

        private void OnValidateButtonClick(object sender, EventArgs e)
        {
            const string mySql = @"Select * From CASTLOCK where IDENT=@IDENT";
            // Reads the CASTLOCK rows for the current session identifier. A null result leaves the
            // form unchanged.
            var myData = MercatorApi.Api.Zselect(Globals.RepDataValue, mySql,
                new MercatorApi.MercatorSqlParam("@IDENT", Globals.SpIdValue),
                new MercatorApi.MercatorSqlParam("@DOCUMENT", this.bookingEngine.DocLockIdent, SqlDbType.VarChar)); // SQL to execute on server
            if (myData == null)
            {
            }
            else
            {
                // With no lock row, the same entry is reopened in a new window, with this form
                // passed to OpenBookingForm.
                if (myData.Tables[0].Rows.Count == 0)
                {
                    BookingForm newForm = Globals.MainInstance.OpenExistingBooking(this.bookingEngine.Type, this.bookingEngine.NumEx, this.bookingEngine.Journal, this.bookingEngine.Piece, "", "", this);
                    if (newForm != null)
                    {
                        // On ferme la fenêtre actuelle en injectant sa position et sa taille dans la fenêtre de remplacement
                        newForm.Location = this.Location;
                        // Position and size are copied before closing so the replacement appears
                        // exactly where this window was.
                        newForm.Size = this.Size;
                        this.Close();
                    }
                }
                else
                {
                    // A lock exists, so the first row's NOM (trailing spaces trimmed) names the
                    // holder in a prompt shown in the language given by Globals.Langue.
                    if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "{0} was locked by {1}.\n\nDo you want to reset this state ?", "{0} a été verrouillé par {1}.\n\nVoulez-vous remettre cette pièce à l'état normal ?", "{0} wurde gesperrt über {1}.\n\nMöchten Sie diesen Beleg auf normale Zustand zurückzuführen?"),
                                myData.Tables[0].Rows[0]["NOM"].ToString().TrimEnd())))
                    {
                        // On confirmation, the lock is taken for this booking's document
                        // identifier.
                        Roaming.AcquireTypedDocLock(Roaming.DocType.Booking, this.bookingEngine.DocLockIdent);
                    }
                }
            }
        }

        #endregion
        #region private void InitializeComponent()
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
	}
}
