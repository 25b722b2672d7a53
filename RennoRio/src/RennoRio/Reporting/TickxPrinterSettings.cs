/*
 * Holds connection and output settings for a ticket printer and converts them to and from one
 * pipe-separated string, writing an all-default object as an empty string. A sealed subclass adds
 * printer control strings with text defaults, but the serialisation it inherits covers only the
 * eight base settings. A static helper picks a PDF duplicate folder after a journal lookup, based
 * on the FSQL_DUPDF entry in the global parameters. An empty Form class and a CRM action
 * descriptor, whose values are fixed at construction, complete the file.
 */
using System;
using MercatorApi;
using PelnoVik;
using RennoRio.Reporting;


namespace RennoRio.Reporting
{
    /// <summary>
    /// Plain settings holder whose ToString and FromString form a round trip over the same eight
    /// fields in the same order.
    /// </summary>
    public class TickxPrinterSettings
    {
        private string host;
        private int port;
        private int codePage;
        private int printableWidth;
        private bool cut;
        /// <summary>
        /// The constructor does not set this, so it starts false and serialises as '0'.
        /// </summary>
        private bool openCashDrawer;
        private int timeoutSeconds;
        /// <summary>
        /// Starts null; FromString also turns blank or whitespace-only text back into null, so an
        /// empty last field round-trips to null.
        /// </summary>
        private string testFileName;
        public string Host
        {
            get
            {
                return host;
            }
            set
            {
                host = value;
            }
        }
        public int Port 
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }
        public int CodePage { 
            get 
            {
                return codePage;
            }
            set 
            {
                codePage = value;
            }
        }
        public int PrintableWidth 
        {
            get
            {
                return printableWidth;
            }  
            set
            {
                printableWidth = value;
            } 
        }
        public bool Cut 
        {
            get
            {
                return cut;
            }    
            set
            {
                cut = value;
            } 
        
        }
        public bool OpenCashDrawer 
        {
            get
            {
                return openCashDrawer;
            }   
            set
            {
                openCashDrawer = value;
            }
        }
        public int TimeoutSeconds 
        {
            get
            {
                return timeoutSeconds;
            }  
            set
            {
                timeoutSeconds = value;
            } 
        }
        public string TestFileName
        {
            get 
            {
                return testFileName;
            } 
            set 
            {
                testFileName = value;
            } 
        }


        /// <summary>
        /// Derived from TimeoutSeconds and not stored, e.g. the default 10 gives 10000. Values
        /// above 2,147,483 seconds exceed the int range when multiplied.
        /// </summary>
        public int TimeoutMilliseconds
        {
            get
            {
                return TimeoutSeconds * 1000;
            }
        }

        /// <summary>
        /// Returns an empty string when every field equals a freshly built default, and otherwise
        /// the eight fields joined by '|' in a fixed order that FromString relies on.
        /// </summary>
        public override string ToString()
        {
            // Comparing against a new instance keeps this check in step with whatever the
            // constructor assigns, so changing a default changes which settings serialise as
            // empty.
            var defaultSettings = new TickxPrinterSettings();
            if (
                this.Host == defaultSettings.Host &&
                this.Port == defaultSettings.Port &&
                this.CodePage == defaultSettings.CodePage &&
                this.PrintableWidth == defaultSettings.PrintableWidth &&
                this.Cut == defaultSettings.Cut &&
                this.OpenCashDrawer == defaultSettings.OpenCashDrawer &&
                this.TimeoutSeconds == defaultSettings.TimeoutSeconds &&
                this.TestFileName == defaultSettings.TestFileName
                )
                return "";

            // Booleans become '1' or '0' and a null TestFileName becomes an empty last field; a
            // default object with Host "prn1" gives "prn1|9100|858|0|1|0|10|".
            return $"{this.Host}|{this.Port}|{this.CodePage}|{this.PrintableWidth}|{(this.Cut ? '1' : '0')}|{(this.OpenCashDrawer ? '1' : '0')}|{this.TimeoutSeconds}|{this.TestFileName}";
        }

        /// <summary>
        /// Rebuilds settings from the ToString format; null input throws, while any text that does
        /// not split into exactly eight parts silently yields default settings.
        /// </summary>
        public static TickxPrinterSettings FromString(string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            var values = value.Split('|');
            // An empty string splits into a single part, so the empty output ToString produces for
            // defaults parses back into a default object.
            if (values.Length != 8)
                return new TickxPrinterSettings();
            // Only the exact text "1" sets Cut or OpenCashDrawer to true; any other value,
            // including "true", gives false. Numeric fields go through Api.ValSafeInt instead of
            // int.Parse.
            return new TickxPrinterSettings
            {
                Host = values[0],
                Port = Api.ValSafeInt(values[1]),
                CodePage = Api.ValSafeInt(values[2]),
                PrintableWidth = Api.ValSafeInt(values[3]),
                Cut = values[4] == "1",
                OpenCashDrawer = values[5] == "1",
                TimeoutSeconds = Api.ValSafeInt(values[6]),
                TestFileName = string.IsNullOrWhiteSpace(values[7]) ? null : values[7]
            };
        }

        /// <summary>
        /// These assignments define the defaults that ToString compares against; OpenCashDrawer and
        /// TestFileName keep their field defaults of false and null.
        /// </summary>
        public TickxPrinterSettings()
        {
            Host = "";
            Port = 9100;
            CodePage = 858;
            PrintableWidth = 0;
            Cut = true;
            TimeoutSeconds = 10;
        }
    }

    /// <summary>
    /// Adds printer control strings to the base settings. Only the base fields take part in
    /// ToString and FromString, and FromString always returns the base type, so these values are
    /// not carried by that string.
    /// </summary>
    public sealed class TickxPrinterSettingsWithEscStrings : TickxPrinterSettings
    {
        private string strCodePage;
        private string strFontA;
        private string strFontB;
        private string strBoldOff;
        private string strBoldOn;
        private string strRedOff;
        private string strRedOn;
        private string strUnderlineOff;
        private string strUnderlineOn;
        private string strSizeDoubleHeight;
        private string strSizeDoubleWidth;
        private string strSizeDoubleWidthHeight;
        private string strSizeNormal;
        private string stringCut;
        private string stringEnd;
        private string stringInit1;
        private string stringInit2;
        private string stringLineFeed;
        private string stringDrawer;

        public string STR_CODEPG
        {
            get 
            {
                return strCodePage;
            }
            set 
            {
                strCodePage = value;
            } 
        }
        public string STR_FONT_A 
        {
            get
            {
                return strFontA;
            } 
            set
            {
                strFontA = value;
            } 
        }
        public string STR_FONT_B
        {
            get
            {
                return strFontB;
            }
            set
            {
                strFontB = value;
            }
        }
        public string STR_GR_OFF 
        {
            get
            {
                return strBoldOff;
            } 
            set
            {
                strBoldOff = value;
            } 
        }
        public string STR_GR_ON 
        {
            get
            {
                return strBoldOn;
            } 
            set
            {
                strBoldOn = value;
            } 
        }
        public string STR_RD_OFF 
        {
            get
            {
                return strRedOff;
            } 
            set
            {
                strRedOff = value;
            } 
        }
        public string STR_RD_ON 
        {
            get
            {
                return strRedOn;
            } 
            set
            {
                strRedOn = value;
            } 
        }
        public string STR_SO_OFF 
        {
            get
            {
                return strUnderlineOff;
            } 
            set
            {
                strUnderlineOff = value;
            } 
        }
        public string STR_SO_ON 
        {
            get
            {
                return strUnderlineOn;
            } 
            set
            {
                strUnderlineOn = value;
            } 
        }
        public string STR_SZ_DH
        {
            get
            {
                return strSizeDoubleHeight;
            }
            set
            {
                strSizeDoubleHeight = value;
            }
        }
        public string STR_SZ_DW 
        {
            get
            {
                return strSizeDoubleWidth;
            }
            set
            {
                strSizeDoubleWidth = value;
            }
        }
        public string STR_SZ_DWH 
        {
            get
            {
                return strSizeDoubleWidthHeight;
            } 
            set
            {
                strSizeDoubleWidthHeight = value;
            }
        }
        public string STR_SZ_N 
        {
            get
            {
                return strSizeNormal;
            } 
            set
            {
                strSizeNormal = value;
            }
        }
        public string STRING_CUT 
        {
            get
            {
                return stringCut;
            } 
            set
            {
                stringCut = value;
            }
        }
        public string STRING_FIN 
        {
            get
            {
                return stringEnd;
            } 
            set
            {
                stringEnd = value;
            }
        }
        public string STRING_IN1 
        {
            get
            {
                return stringInit1;
            }
            set
            {
                stringInit1 = value;
            }
        }
        public string STRING_IN2 
        {
            get
            {
                return stringInit2;
            } 
            set
            {
                stringInit2 = value;
            }
        }
        public string STRING_LF 
        {
            get
            {
                return stringLineFeed;
            } 
            set
            {
                stringLineFeed = value;
            }
        }
        public string STRING_TIR 
        {
            get
            {
                return stringDrawer;
            } 
            set
            {
                stringDrawer = value;
            }
        }


        /// <summary>
        /// Each default is a text expression built from chr(...) terms and quoted characters, kept
        /// as written and not converted to bytes here; STRING_FIN and STRING_IN2 default to empty.
        /// </summary>
        public TickxPrinterSettingsWithEscStrings()
        {
            STR_CODEPG = "chr(27)+'t'+chr(19)";
            STR_FONT_A = "chr(27)+'M'+chr(0)";
            STR_FONT_B = "chr(27)+'M'+chr(1)";
            STR_GR_OFF = "chr(27)+'E'+chr(0)";
            STR_GR_ON = "chr(27)+'E'+chr(1)";
            STR_RD_OFF = "chr(27)+'r'+chr(0)";
            STR_RD_ON = "chr(27)+'r'+chr(1)";
            STR_SO_OFF = "chr(27)+'-'+chr(0)";
            STR_SO_ON = "chr(27)+'-'+chr(1)";
            STR_SZ_DH = "chr(29)+'!'+chr(1)";
            STR_SZ_DW = "chr(29)+'!'+chr(16)";
            STR_SZ_DWH = "chr(29)+'!'+chr(17)";
            STR_SZ_N = "chr(29)+'!'+chr(0)";
            STRING_CUT = "chr(27)+'d'+chr(4)+chr(29)+'V'+chr(1)";
            STRING_FIN = "";
            STRING_IN1 = "chr(27)+'@'";
            STRING_IN2 = "";
            STRING_LF = "chr(10)";
            STRING_TIR = "chr(27)+'p'+chr(0)+chr(25)+chr(250)";
		}
	}
}

namespace RennoRio.Internal
{
    internal static class PdfDuplicateLocator
    {
        /// <summary>
        /// Returns the folder and sets error to null on success. It returns null with an error
        /// message when the lookup reports an error or finds nothing, and throws when FSQL_DUPDF is
        /// missing or holds another value.
        /// </summary>
        internal static string GetPdfDuplicateFolder(string sequence, out string error)
        {
        	// Looks up the rep_pdf value of the journal row whose sequenc matches the given
        	// sequence.
        	var lookup = MercatorController.xFunctions.xLookUp("sequenc", "journal", sequence, "rep_pdf");
        	// The lookup reports failures through LastErrorXLookUp, not by throwing, so that
        	// message is checked first and passed on unchanged.
        	if (MercatorController.xFunctions.LastErrorXLookUp != "")
        	{
        		error = MercatorController.xFunctions.LastErrorXLookUp;
        		return null;
        	}
        	// A null result with no lookup error means the sequence was not found, which gets its
        	// own message naming the sequence.
        	if (lookup == null)
        	{
        		error = "LastPdfDuplicate : sequence \"" + sequence + "\" not found!";
        		return null;
        	}
        	string folder = lookup.ToString().Trim();
        	var databases = RennoRio.Globals.Params;
        	// Only the exact values "SQL" and "ONEDRIVE" select a folder; the ContainsKey checks
        	// keep the indexer from being reached for a missing key.
        	if (databases.ContainsKey("FSQL_DUPDF") && databases["FSQL_DUPDF"] == "SQL") folder = "<RepData\\pdf";
        		else if (databases.ContainsKey("FSQL_DUPDF") && databases["FSQL_DUPDF"] == "ONEDRIVE") folder = "«Files\\pdf";
                else throw new NotImplementedException("PDF duplicates not available on disk in Core only version!");

        	// Error is cleared on the success path as well, because an out parameter must be
        	// assigned on every return.
        	error = null;
        	return folder;
        }
    }
}

namespace RennoRio.FakeForCoreOnly
{
    /// <summary>
    /// Declares nothing beyond a public parameterless constructor that does no work.
    /// </summary>
    public sealed class Form
    {
    	public Form()
    	{
    	}
    }
}

namespace RennoRio.Engine.Crm.Tools
{
    /// <summary>
    /// Describes a CRM action by id, module, IdSig, an optional template id and optional default
    /// values. Setters are private, so values can be set only through the constructors.
    /// </summary>
    public class ActionDescriptor
    {
        private string id;
        private RennoRio.Sig._SigEnum module;
        private string idSig;
        private string idActTempl;
        /// <summary>
        /// Pairs of strings; the getter returns this same array instance, so callers can replace
        /// its slots even though the property cannot be reassigned.
        /// </summary>
        private System.Tuple<string, string>[] defaultValues;
        public string Id
        {
            get
            {
                return id;
            }
            private set
            {
                id = value;
            }
        }
        public RennoRio.Sig._SigEnum Module
        {
            get
            {
                return module;
            }
            private set
            {
                module = value;
            }
        }
        public string IdSig
        {
            get
            {
                return idSig;
            }
            private set
            {
                idSig = value;
            }
        }
        public string IdActTempl
        {
            get
            {
                return idActTempl;
            }
            private set
            {
                idActTempl = value;
            }
        }
        public System.Tuple<string, string>[] DefaultValues
        {
            get
            {
                return defaultValues;
            }
            private set
            {
                defaultValues = value;
            }
        }
        /// <summary>
        /// Chains to the four-argument constructor, which leaves IdActTempl and DefaultValues null.
        /// </summary>
        public ActionDescriptor(string id, RennoRio.Sig._SigEnum module, string idSig)
            : this(id, module, idSig, null)
        {
        }
        public ActionDescriptor(string id, RennoRio.Sig._SigEnum module, string idSig, string idActTempl)
            : this(id, module, idSig, idActTempl, null)
        {
        }
        /// <summary>
        /// The only constructor that assigns fields; the other two pass null for the arguments they
        /// omit, so consumers must handle a null template id and null default values.
        /// </summary>
        public ActionDescriptor(string id, RennoRio.Sig._SigEnum module, string idSig, string idActTempl, System.Tuple<string, string>[] defaultValues)
        {
            this.Id = id;
            this.Module = module;
            this.IdSig = idSig;
            this.IdActTempl = idActTempl;
            this.DefaultValues = defaultValues;
        }
    }
}
