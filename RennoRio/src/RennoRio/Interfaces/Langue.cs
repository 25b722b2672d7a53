namespace RennoRio.Interfaces
{
    /// <summary>
    /// Messages, captions and values of the document export, titles form and SQL editor: each comes from the
    /// holder's text resource (absent, so null).
    /// It sits in RennoRio.Interfaces, which all three callers import: in RennoRio itself it would clash with
    /// Globals.Langue where a file imports both RennoRio and Globals statically.
    /// </summary>
    internal static partial class Langue
    {
        internal static string _true => HolderTexts.Get(typeof(Langue), nameof(_true));
        internal static string errdbdeltitrestitre0 => HolderTexts.Get(typeof(Langue), nameof(errdbdeltitrestitre0));
        internal static string errdbdeltitrestitre0_Ast => HolderTexts.Get(typeof(Langue), nameof(errdbdeltitrestitre0_Ast));
        internal static string errdbdeltitrestitre0_Eng => HolderTexts.Get(typeof(Langue), nameof(errdbdeltitrestitre0_Eng));
        internal static string errdbinsertupdatetitrestitre0 => HolderTexts.Get(typeof(Langue), nameof(errdbinsertupdatetitrestitre0));
        internal static string errdbinsertupdatetitrestitre0_Ast => HolderTexts.Get(typeof(Langue), nameof(errdbinsertupdatetitrestitre0_Ast));
        internal static string errdbinsertupdatetitrestitre0_Eng => HolderTexts.Get(typeof(Langue), nameof(errdbinsertupdatetitrestitre0_Eng));
        internal static string idx_Titre2emeQuestion => HolderTexts.Get(typeof(Langue), nameof(idx_Titre2emeQuestion));
        internal static string idx_Titre2emeQuestion_Ast => HolderTexts.Get(typeof(Langue), nameof(idx_Titre2emeQuestion_Ast));
        internal static string idx_Titre2emeQuestion_Eng => HolderTexts.Get(typeof(Langue), nameof(idx_Titre2emeQuestion_Eng));
        internal static string idx_ZTI_Description => HolderTexts.Get(typeof(Langue), nameof(idx_ZTI_Description));
        internal static string idx_ZTI_Description_Ast => HolderTexts.Get(typeof(Langue), nameof(idx_ZTI_Description_Ast));
        internal static string idx_ZTI_Description_Eng => HolderTexts.Get(typeof(Langue), nameof(idx_ZTI_Description_Eng));
        internal static string msg_BindingSourceErrorMustBeBoundedToTable => HolderTexts.Get(typeof(Langue), nameof(msg_BindingSourceErrorMustBeBoundedToTable));
        internal static string msg_ChampMustBeBoundedToTable => HolderTexts.Get(typeof(Langue), nameof(msg_ChampMustBeBoundedToTable));
        internal static string msg_data_not_save_send => HolderTexts.Get(typeof(Langue), nameof(msg_data_not_save_send));
        internal static string msg_fichier_dest_bordereau => HolderTexts.Get(typeof(Langue), nameof(msg_fichier_dest_bordereau));
        internal static string msg_fichier_dest_bordereau_fr => HolderTexts.Get(typeof(Langue), nameof(msg_fichier_dest_bordereau_fr));
        internal static string msg_fichier_dest_bordereau_nederlands => HolderTexts.Get(typeof(Langue), nameof(msg_fichier_dest_bordereau_nederlands));
        internal static string msg_pb_fichier => HolderTexts.Get(typeof(Langue), nameof(msg_pb_fichier));
        internal static string msg_pb_zip_fichier => HolderTexts.Get(typeof(Langue), nameof(msg_pb_zip_fichier));
        internal static string msg_saisie_car_non_valide => HolderTexts.Get(typeof(Langue), nameof(msg_saisie_car_non_valide));
        internal static string msg_toosoon_send => HolderTexts.Get(typeof(Langue), nameof(msg_toosoon_send));
        internal static string msg_toosoon_send_fr => HolderTexts.Get(typeof(Langue), nameof(msg_toosoon_send_fr));
        internal static string sect_ajustes_au_calcul => HolderTexts.Get(typeof(Langue), nameof(sect_ajustes_au_calcul));
    }
}
