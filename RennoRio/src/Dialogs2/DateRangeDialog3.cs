using DevComponents.Editors.DateTimeAdv;
using RennoRio;

namespace Dialogs2
{
    /// <summary>
    /// Asks for the balance-sheet period: a start and an end date, whether the period is between
    /// the dates, of an exercise or with the annex, and whether every line is listed.
    /// </summary>
    internal class DateRangeDialog3 : SimpleInputDialog
    {
        internal readonly DateTimeInput StartDateInput;
        internal readonly DateTimeInput EndDateInput;
        internal readonly RennoRio._BaseClasses.CheckBoxX BetweenDatesCheckBox;
        internal readonly RennoRio._BaseClasses.CheckBoxX OfExerciseCheckBox;
        internal readonly RennoRio._BaseClasses.CheckBoxX WithAnnexCheckBox;
        internal readonly RennoRio._BaseClasses.CheckBoxX AllLinesCheckBox;

        public DateRangeDialog3()
        {
            StartDateInput = AddInput(NewDateInput("dd/MM/yyyy"));
            EndDateInput = AddInput(NewDateInput("dd/MM/yyyy"));
            BetweenDatesCheckBox = AddInput(new RennoRio._BaseClasses.CheckBoxX { Text = _Divers.Iif_langue(Globals.Langue, "Entre les dates", "Between the dates", "Zwischen den Daten"), Checked = true });
            OfExerciseCheckBox = AddInput(new RennoRio._BaseClasses.CheckBoxX { Text = _Divers.Iif_langue(Globals.Langue, "D'un exercice", "Of an exercise", "Eines Geschäftsjahres") });
            WithAnnexCheckBox = AddInput(new RennoRio._BaseClasses.CheckBoxX { Text = _Divers.Iif_langue(Globals.Langue, "Avec annexe", "With annex", "Mit Anhang") });
            AllLinesCheckBox = AddInput(new RennoRio._BaseClasses.CheckBoxX { Text = _Divers.Iif_langue(Globals.Langue, "Toutes les lignes", "All lines", "Alle Zeilen") });
        }
    }
}
