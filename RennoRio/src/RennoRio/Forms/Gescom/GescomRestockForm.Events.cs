using RennoRio._BaseClasses;
using static RennoRio.Forms.Gescom.GescomDialogs.GescomAskRestock;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomRestockForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// Raised every time after form generates and is about to be shown to the user
        /// </summary>
        public event AfterGenerateEventHandler AfterGenerate
        {
            // Handlers are kept in a private delegate field, so subscribing the same handler twice
            // makes it run twice.
            add { afterGenerateHandler += value; }
            remove { afterGenerateHandler -= value; }
        }

        /// <summary>
        /// Raised when before inserting an item
        /// </summary>
        public event BeforeInsertItemEventHandler BeforeInsertItem
        {
            add { beforeInsertItemHandler += value; }
            remove { beforeInsertItemHandler -= value; }
        }
        /// <summary>
        /// Copies nothing before the call, so a handler removed on another thread between the null
        /// check and the invocation can leave the field null; the form is expected to be used from
        /// its UI thread.
        /// </summary>
        private void OnBeforeInsertItem(BeforeInsertItemEventArgs e)
        {
            if (beforeInsertItemHandler != null)
            {
                beforeInsertItemHandler(this, e);
            }
        }
        /// <summary>
        /// Raised when after inserting an item
        /// </summary>
        public event AfterInsertItemEventHandler AfterInsertItem
        {
            add { afterInsertItemHandler += value; }
            remove { afterInsertItemHandler -= value; }
        }
        private void OnAfterInsertItem(AfterInsertItemEventArgs e)
        {
            if (afterInsertItemHandler != null)
            {
                afterInsertItemHandler(this, e);
            }
        }

        /// <summary>
        /// Static entry point that runs the restock
        /// </summary>
        public static void ShowStatic()
        {
            // Null for both arguments: runs the restock with no previously asked restock settings.
            RunRestock(null, null);
        }

        /// <summary>
        /// Static entry point that runs the restock
        /// </summary>
        /// <param name="askRestockRet">Asked restock data</param>
        public static void ShowStatic(GescomAskRestockRet askRestockRet)
        {
            // Passes the already asked settings so the restock can run without asking again; the
            // first argument is null as in the parameterless overload.
            RunRestock(null, askRestockRet);
        }
    }
}
