namespace RennoRio._Dialogs
{
    /// <summary>
    /// Result of a list prompt. Only one of Id or NumericId is set by a constructor; the other
    /// keeps its default, "" or 0.
    /// </summary>
    public class DialogAskComboRet
    {
        private short numericId = 0;
        private string id = "";
        private string lib = "";
        /// <summary>
        /// pour l'utilisation de l'id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="lib"></param>
        public DialogAskComboRet(string id, string lib)
        {
            this.id = id;
            this.lib = lib;
        }
        /// <summary>
        /// pour l'utilisation
        /// </summary>
        /// <param name="n"></param>
        /// <param name="lib"></param>
        public DialogAskComboRet(short n, string lib)
        {
            this.numericId = n;
            this.lib = lib;
        }
        #region PROPRIETES
        /// <summary>
        /// recuperation de l'id
        /// </summary>
        public string Id
        {
            get { return this.id; }
        }
        /// <summary>
        /// recuperation index
        /// </summary>
        public short NumericId
        {
            get { return this.numericId; }
        }
        /// <summary>
        /// recuperation libelle
        /// </summary>
        public string Lib
        {
            get { return this.lib; }
        }       
        #endregion PROPRIETES
    }
}
