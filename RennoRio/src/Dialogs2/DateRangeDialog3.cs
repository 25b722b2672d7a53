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
        internal readonly DateTimeInput c124aa4424db72099e26b1e551b0b52c2;
        internal readonly DateTimeInput ccf9e82a8e8df06d6131ab98bcd7987d4;
        internal readonly RennoRio._BaseClasses.CheckBoxX c32ff7d1ed4f4c457d6e865e34b2b4ef9;
        internal readonly RennoRio._BaseClasses.CheckBoxX ca118343638e616a5cf7681e8d85c71a7;
        internal readonly RennoRio._BaseClasses.CheckBoxX ca30d8e43a28a544da8ac5d129ccf92db;
        internal readonly RennoRio._BaseClasses.CheckBoxX c2b289096f3562df1a085e117d09eac2d;

        public DateRangeDialog3()
        {
            c124aa4424db72099e26b1e551b0b52c2 = AddInput(NewDateInput("dd/MM/yyyy"));
            ccf9e82a8e8df06d6131ab98bcd7987d4 = AddInput(NewDateInput("dd/MM/yyyy"));
            c32ff7d1ed4f4c457d6e865e34b2b4ef9 = AddInput(new RennoRio._BaseClasses.CheckBoxX { Text = _Divers.Iif_langue(Globals.Langue, "Entre les dates", "Between the dates", "Zwischen den Daten"), Checked = true });
            ca118343638e616a5cf7681e8d85c71a7 = AddInput(new RennoRio._BaseClasses.CheckBoxX { Text = _Divers.Iif_langue(Globals.Langue, "D'un exercice", "Of an exercise", "Eines Geschäftsjahres") });
            ca30d8e43a28a544da8ac5d129ccf92db = AddInput(new RennoRio._BaseClasses.CheckBoxX { Text = _Divers.Iif_langue(Globals.Langue, "Avec annexe", "With annex", "Mit Anhang") });
            c2b289096f3562df1a085e117d09eac2d = AddInput(new RennoRio._BaseClasses.CheckBoxX { Text = _Divers.Iif_langue(Globals.Langue, "Toutes les lignes", "All lines", "Alle Zeilen") });
        }
    }
}
