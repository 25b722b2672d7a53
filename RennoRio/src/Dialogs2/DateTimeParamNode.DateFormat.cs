namespace Dialogs2
{
    partial class DateTimeParamNode
    {
        /// <summary>Stored form of the date: day/month/year, as the constructor reads it back.</summary>
        private const string DATEENGLISH = "dd/MM/yyyy";
    }
}
