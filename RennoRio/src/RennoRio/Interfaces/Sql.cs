namespace RennoRio.Interfaces
{
    /// <summary>
    /// SQL of the notes form: each comes from the holder's text resource (absent, so null).
    /// It sits in RennoRio.Interfaces, which the caller imports: in RennoRio.Forms.Param it would hide the
    /// alias Sql = MercatorApi.Api of the form beside it.
    /// </summary>
    internal static class Sql
    {
        internal static string ParamNotesFormSelect => HolderTexts.Get(typeof(Sql), nameof(ParamNotesFormSelect));
        internal static string ParamNotesFormSqlCommand => HolderTexts.Get(typeof(Sql), nameof(ParamNotesFormSqlCommand));
        internal static string ParamNotesFormSqlCommand2 => HolderTexts.Get(typeof(Sql), nameof(ParamNotesFormSqlCommand2));
    }
}
