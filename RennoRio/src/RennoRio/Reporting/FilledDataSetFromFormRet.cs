/*
 * Bundles three results into one return value: a DataSet, a Form and a string-keyed dictionary.
 * All three are set once in the constructor and exposed read-only, and the getters return the same
 * references, so any changes made through them are shared.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

namespace RennoRio.Reporting
{
    public class FilledDataSetFromFormRet
    {
        private DataSet ds;
        private Form form;
        private Dictionary<string, Object> dico;

        public FilledDataSetFromFormRet(DataSet ds, Form form, Dictionary<string, Object> dico)
        {
            this.ds = ds;
            this.form = form;
            this.dico = dico;
        }

        public DataSet DataSet
        {
            get { return ds; }
        }

        public Form Form
        {
            get { return form; }
        }

        public Dictionary<string, Object> Dico
        {
            get { return dico; }
        }
    }
}
