namespace RennoRio.Forms.Sig
{
    /// <summary>Output kinds of a reporting box, in the order of their stored numbers.</summary>
    internal enum sigreportingboxoutput { Report, Excel, Chart, Xls2 }

    /// <summary>Chart kinds, in the order of the chart type list (0, the blank entry, is a bar chart).</summary>
    internal enum sigreportingtypechart { Bar, Line, Pie }
}
