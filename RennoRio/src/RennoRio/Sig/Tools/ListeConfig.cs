using System;
using System.Windows.Forms;
using System.Drawing;
using MercatorApi;
using RennoRio;
using RennoRio.Sig;
using RennoRio.Forms.Booking;


namespace RennoRio.Sig.Tools
{
    /// <summary>Description résumée de ListeConfig.</summary>
    public class ListeConfig
    {
        #region Constructor
        /// <summary>
        /// The caption parameters come in the order French, Dutch, English, German (capt_f, capt_n,
        /// capt_e, capt_d). Swapping them shows the wrong language in the grid header. All values
        /// are stored as given, without checks.
        /// </summary>
        public ListeConfig(string colname, string source, int width, int align, string mask, string capt_f, string capt_n, string capt_e, string capt_d, bool isBinaryImage)
        {
            // Fields are internal, so code in the same assembly can change a column after
            // construction. The public properties are read-only.
            columnName = colname;
            sourceText = source;
            columnWidth = width;
            alignment = align;
            maskFormat = mask;
            frenchCaption = capt_f;
            dutchCaption = capt_n;
            englishCaption = capt_e;
            germanCaption = capt_d;
            binaryImageFlag = isBinaryImage;
        }
        #endregion


        #region internal variables
        #region String
        /// <summary>Colonne de SQL Server associé</summary>
        internal string columnName;

        /// <summary>Mask pour le ByteArray qu'éventuellement peut contenir la colonne</summary>
        internal string sourceText;

        /// <summary>Mask pour JJ/MM/AJJA Pour TransacDT (OpenDate) par exemple</summary>
        internal string maskFormat;

        /// <summary>Libellé de la colonne</summary>
        internal string frenchCaption;

        /// <summary>Libellé de la colonne</summary>
        internal string dutchCaption;

        /// <summary>Libellé de la colonne</summary>
        internal string englishCaption;

        /// <summary>Libellé de la colonne</summary>
        internal string germanCaption;
        #endregion

        #region Int

        /// <summary>Largeur de la colonne</summary>
        internal int columnWidth;

        /// <summary>Alignement de la colonne dans la Datagrid</summary>
        internal int alignment;
        #endregion

        #region bool
        /// <summary>Informe qu'il s'agit d'un ByteArray Image</summary>
        internal bool binaryImageFlag;
        #endregion
        #endregion


        #region Property

        #region String

        /// <summary>Colonne de SQL Server associé</summary>
        public string ColName { get { return columnName; } }

        /// <summary>Mask pour le ByteArray qu'éventuellement peut contenir la colonne</summary>
        public string Source { get { return sourceText; } }

        /// <summary>Libellé de la colonne</summary>
        public string Capt_f { get { return frenchCaption; } }

        /// <summary>Libellé de la colonne</summary>
        public string Capt_n { get { return dutchCaption; } }

        /// <summary>Libellé de la colonne</summary>
        public string Capt_e { get { return englishCaption; } }

        /// <summary>Libellé de la colonne</summary>
        public string Capt_d { get { return germanCaption; } }
        #endregion


        #region Int
        /// <summary>Largeur de la colonne</summary>
        public int Width { get { return columnWidth; } }

        /// <summary>Alignement de la colonne dans la Datagrid</summary>
        public int Align { get { return alignment; } }
        #endregion

        #region String
        /// <summary>Mask pour JJ/MM/AJJA Pour TransacDT (OpenDate) par exemple</summary>
        public string Mask { get { return maskFormat; } }
        #endregion

        #region bool
        /// <summary>Informe qu'il s'agit d'un ByteArray Image</summary>
        public bool IsBinaryImage { get { return binaryImageFlag; } }
        #endregion
        #endregion
    }
}
