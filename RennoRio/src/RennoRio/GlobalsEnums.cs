namespace RennoRio
{
    /// <summary>Kind of database the data lives in.</summary>
    public enum TypeDbEnum { SQL }

    /// <summary>Which part of the product is running.</summary>
    public enum RunningPartEnum { Mercator, Multi, Starter, Full, Light }

    /// <summary>Which application of the range is running (read by name from the host or the database); MNONE is 0.</summary>
    public enum MercatorAppl { MNONE, MERCATOR, MFACT, MFD, MCD, MTD, MCPTA, MCOMPTA, MCASH, MSHOP, MREST, MFO, MTIMEEG, Trade_Session_Manager }

    /// <summary>Intrastat declaration file format: the ITX text file, or XML standard / extended.</summary>
    public enum IstatFormatEnum { Itx, XmlStandard, XmlExtended }

    /// <summary>How an accounting document is opened: as the context decides, read-only or for editing.</summary>
    public enum OpenModeEnum { Undefined, ReadOnly, ReadWrite }
}
