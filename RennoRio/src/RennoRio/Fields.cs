namespace RennoRio
{
    /// <summary>
    /// Column, field and parameter names used by the transfer and inventory engines, the titles form and
    /// the Sig editor form: each is its own name.
    /// </summary>
    internal static class Fields
    {
        internal const string CHARACTER_MAXIMUM_LENGTH = nameof(CHARACTER_MAXIMUM_LENGTH);
        internal const string CODE_LOT = nameof(CODE_LOT);
        internal const string CODE_TABLE = nameof(CODE_TABLE);
        internal const string CODE_UN = nameof(CODE_UN);
        internal const string Code_Table = nameof(Code_Table);
        internal const string Code_table = nameof(Code_table);
        internal const string EDITEUR_SQL = nameof(EDITEUR_SQL);
        internal const string EDITEUR_SQL_IDENTIFIER = nameof(EDITEUR_SQL_IDENTIFIER);
        internal const string Editeur_SQL = nameof(Editeur_SQL);
        internal const string Editeur_SQL_identifier = nameof(Editeur_SQL_identifier);
        internal const string MONTANT = nameof(MONTANT);
        internal const string NSERIE = nameof(NSERIE);
        internal const string PERC_TVA = nameof(PERC_TVA);
        internal const string PiedDate = nameof(PiedDate);
        internal const string QTE = nameof(QTE);
        internal const string QTEUV_A = nameof(QTEUV_A);
        internal const string QTE_LOT = nameof(QTE_LOT);
        internal const string QTE_S = nameof(QTE_S);
        internal const string TYPE = nameof(TYPE);
        internal const string TYPE_A = nameof(TYPE_A);
        internal const string TYPE_Q = nameof(TYPE_Q);
        internal const string TYPE_S = nameof(TYPE_S);
        internal const string ZTI_Code = nameof(ZTI_Code);
        internal const string ZTI_Description = nameof(ZTI_Description);
        internal const string __FIELD = nameof(__FIELD);
        internal const string __Field = nameof(__Field);
        internal const string __TMPIGNORE = nameof(__TMPIGNORE);
        internal const string __TMPIgnore = nameof(__TMPIgnore);
        internal const string n_o_Q = nameof(n_o_Q);
    }
}
