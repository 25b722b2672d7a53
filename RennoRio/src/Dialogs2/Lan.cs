/*
 * Holds plain data types for dialogs: a six-string settings record, a string-keyed dictionary of
 * items tied to one sigEnum value, an item type of four read-only strings, and a message record
 * with position data and optional localized text. The dictionary's position lookup and its removal
 * both compare keys with the sigEnum's ToString name and leave that entry out. SigMessage's text
 * and position are fixed at construction, while its Message can be replaced later.
 */
using System.Collections.Generic;

namespace Dialogs2
{
    /// <summary>
    /// Stores its six strings as given, with no checks; the fields stay writable after
    /// construction.
    /// </summary>
    internal class ConnectionSettings
    {
        internal string FirstText;
        internal string SecondText;
        internal string ThirdText;
        internal string FourthText;
        internal string FifthText;
        internal string SixthText;

        public ConnectionSettings(string first, string second, string third, string fourth, string fifth, string sixth)
        {
            FirstText = first;
            SecondText = second;
            ThirdText = third;
            FourthText = fourth;
            FifthText = fifth;
            SixthText = sixth;
        }
    }

    /// <summary>
    /// Items are keyed by string, and the entry whose key equals the bound sigEnum's name is
    /// handled apart from all the others.
    /// </summary>
    internal class SigEnumDictionary : Dictionary<string, SigEnumItem>
    {
        /// <summary>
        /// Set once in the constructor; its ToString result is the key that positions and removal
        /// skip.
        /// </summary>
        private RennoRio.Sig._SigEnum sigEnum;

        public SigEnumDictionary(RennoRio.Sig._SigEnum sigEnum)
        {
            this.sigEnum = sigEnum;
        }

        /// <summary>
        /// Positions are 1-based and skip the entry keyed by sigEnum's own name. Position 0 returns
        /// null. For example, with keys A, self and C, position 2 returns C. A position past the
        /// end also gives null.
        /// </summary>
        internal SigEnumItem GetByPosition(int position)
        {
            if (position == 0)
            {
                return null;
            }
            // Counting starts at 1, so a negative position never matches and the loop ends with
            // null.
            int index = 1;
            foreach (KeyValuePair<string, SigEnumItem> current in this)
            {
                // Positions follow the dictionary's enumeration order, so each call walks the
                // entries from the start.
                if (!(current.Key == sigEnum.ToString()))
                {
                    if (index == position)
                    {
                        return current.Value;
                    }
                    // Only non-self entries advance the counter; with keys self, A and B, A is
                    // position 1.
                    index++;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first entry whose key is not sigEnum's name. The break is required
        /// because changing a Dictionary while enumerating it throws on the next step.
        /// </summary>
        internal void RemoveOthers()
        {
            foreach (KeyValuePair<string, SigEnumItem> current in this)
            {
                if (!(current.Key == sigEnum.ToString()))
                {
                    this.Remove(current.Key);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// All four values are set once in the constructor and exposed only through getters, so an item
    /// cannot change afterwards.
    /// </summary>
    internal class SigEnumItem
    {
        private string code;
        private string caption;
        private string detail;
        private string hint;

        public SigEnumItem(string code, string caption, string detail, string hint)
        {
            this.code = code;
            this.caption = caption;
            this.detail = detail;
            this.hint = hint;
        }

        internal string Code
        {
            get
            {
                return code;
            }
        }

        internal string Caption
        {
            get
            {
                return caption;
            }
        }

        internal string Detail
        {
            get
            {
                return detail;
            }
        }

        internal string Hint
        {
            get
            {
                return hint;
            }
        }
    }

    /// <summary>
    /// Records where an issue was found, by line and column, along with its text and an optional
    /// user-facing message.
    /// </summary>
    internal class SigMessage
    {
        private string text;
        private int line;
        private string fileName;
        private int column;
        private string message;

        public SigMessage(string text, int line, int column)
        {
            this.text = text;
            this.line = line;
            // This overload reuses text as the file name and leaves Message empty until a caller
            // sets it.
            this.fileName = text;
            this.column = column;
            this.message = "";
        }

        /// <summary>
        /// Builds a localized message. {0} is the field text, {1} the found count, {2} the expected
        /// count and {3} the LAN file name.
        /// </summary>
        public SigMessage(string text, int line, int column, string found, string expected, string lanFile)
        {
            this.text = text;
            this.line = line;
            this.column = column;
            this.fileName = found;
            // The LAN file line is appended after the language is chosen, so every language
            // variant shows the file name.
            string format = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Failed to read from the LAN file because field {0} is found with {1} values instead of expected {2} values.", "L'échec de lire le fichier LAN car le champ {0} a été trouvé avec {1} valeurs au lieu de {2} valeurs prévues.", "Nye udalos'vypolnit' ekspluatatsionnyye skhemy iz-za togo vy vkhodite {0} znacheniy vmesto ozhidayemykh {1} znacheniy.") + "\r\nLAN file: {3}";
            this.message = string.Format(format, new object[] { text, found, expected, lanFile });
        }

        internal string Text
        {
            get
            {
                return text;
            }
        }

        internal int Line
        {
            get
            {
                return line;
            }
        }

        internal string FileName
        {
            get
            {
                return fileName;
            }
        }

        internal int Column
        {
            get
            {
                return column;
            }
        }

        internal string Message
        {
            get
            {
                return message;
            }
            // The setter lets callers replace or fill in the message after construction, for
            // example when the short overload left it empty.
            set
            {
                message = value;
            }
        }

        internal bool IsTextType
        {
            get
            {
                // Only these three column values count; any other column, including zero, gives
                // false.
                return column == 175 || column == 35 || column == 167;
            }
        }
    }
}
