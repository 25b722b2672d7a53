/*
 * Holds a DataTable with two string columns, id and reflgn, inside a form whose only setup is a
 * component container, font scaling and a title. Dt returns the same table instance as
 * ImportTable, so rows added through either are seen through both. Disposal releases the component
 * container before the form itself.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using RennoRio;
using RennoRio._BaseClasses;
using System.Windows.Forms;
using System.Data;

namespace RennoRio.Sig.SigClasses
{
    public class ImportFromTerminalForm : Form
    {
        internal DataTable ImportTable;
        IContainer components;
        public ImportFromTerminalForm()
        {
            InitializeComponent();
            ImportTable = new DataTable();
            ImportTable.Columns.Add("id", typeof(string));
            ImportTable.Columns.Add("reflgn", typeof(string));
        }

        //#########################################################################
        //Properties
        public DataTable Dt
        {
            get { return ImportTable; }
        }

        //#########################################################################
        //Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }
        void InitializeComponent()
        {
            #region init components
            components = new System.ComponentModel.Container();
            #endregion

            AutoScaleMode = AutoScaleMode.Font;

            Text = "Fichier à importer";
        }
    }
}
