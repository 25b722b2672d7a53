/*
 * Builds the columns of a DataGridViewXPro from the ListListeConfig entries of a SigBase, adding
 * one column per entry in list order and then two hidden columns. Image entries become binary
 * image columns with a placeholder picture, while the rest become text columns whose header,
 * width, alignment and display format come from the entry. Each column's name is also its
 * DataPropertyName, so the grid binds to data fields of the same names.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using MercatorApi;

using RennoRio;
using RennoRio.GridPro;
using RennoRio.Sig.Tools;

namespace Dialogs2
{
    static class ColumnBuilder
    {
        /// <summary>
        /// After each text column is added, it is looked up again by config.columnName, so that
        /// name must find the column just added.
        /// </summary>
        static internal void BuildColumns(DataGridViewXPro grid, RennoRio.Sig.SigBase sig)
        { foreach (ListeConfig config in sig.ListListeConfig) { if (config.binaryImageFlag) {
                        DataGridViewBinaryImageColumn column = new DataGridViewBinaryImageColumn();
                        column.DataPropertyName = config.columnName;
                        column.HeaderText = Api.Iif_langue(Globals.Langue, config.germanCaption, config.englishCaption, config.dutchCaption, config.frenchCaption);
                        column.Width = config.columnWidth;
                        column.Name = config.columnName;
                        // Image is the cell image the column starts with; Zoom scales pictures to
                        // fit the cell while keeping their proportions.
                        column.Image = Resources2.no_image;
                        column.ImageLayout = DataGridViewImageCellLayout.Zoom;
                        grid.Columns.Add(column);
                    } else {
                        // Iif_langue picks one of the four captions by Globals.Langue; the
                        // captions are passed in the order German, English, Dutch, French.
                        grid.Columns.Add(config.columnName, Api.Iif_langue(Globals.Langue, config.germanCaption, config.englishCaption, config.dutchCaption, config.frenchCaption));
                        grid.Columns[config.columnName].Width = config.columnWidth;
                        grid.Columns[config.columnName].DataPropertyName = config.columnName;

                        // Codes 1, 2 and 3 mean left, right and centre; any other value keeps the
                        // grid's default alignment.
                        if (config.alignment == 1) grid.Columns[config.columnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        else if (config.alignment == 2) grid.Columns[config.columnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        else if (config.alignment == 3) grid.Columns[config.columnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        // Entries whose sourceText matches one of these pooled strings get a
                        // format built from the global picture settings, not the raw mask.
                        if (config.sourceText == StringPool.GetString(1743576)
                            || config.sourceText == StringPool.GetString(1743591)
                            || config.sourceText == StringPool.GetString(1743591)
                            || config.sourceText == StringPool.GetString(1743606))
                        {
                            // An empty mask falls back to Globals.PictCptaDC; otherwise the mask
                            // is substituted for a pooled placeholder inside Globals.CptaBasePict.
                            if (config.maskFormat == "")
                            {
                                grid.Columns[config.columnName].DefaultCellStyle.Format = Globals.PictCptaDC;
                            }
                            else
                            {
                                grid.Columns[config.columnName].DefaultCellStyle.Format = Globals.CptaBasePict.Replace(StringPool.GetString(972138), config.maskFormat);
                            }

                            // For English, the format already set is rewritten by two replacements
                            // run in order, so the second only acts on what the first left.
                            if (Globals.Langue == ApiLangues.E)
                            {
                                grid.Columns[config.columnName].DefaultCellStyle.Format = grid.Columns[config.columnName].DefaultCellStyle.Format.Replace(StringPool.GetString(30349), StringPool.GetString(811444));
                                grid.Columns[config.columnName].DefaultCellStyle.Format = grid.Columns[config.columnName].DefaultCellStyle.Format.Replace(StringPool.GetString(30349), StringPool.GetString(1648371));
                            }
                        }
                        else if (config.maskFormat != "")
                        {
                            // Other entries use maskFormat directly as the format string; an empty
                            // mask leaves the default formatting.
                            grid.Columns[config.columnName].DefaultCellStyle.Format = config.maskFormat;
                        } } }
            // Both extra columns are bound to fields of their own name and hidden, so their values
            // stay in each row without being shown.
            grid.Columns.Add(StringPool.GetString(4610), StringPool.GetString(4610));
            grid.Columns[StringPool.GetString(4610)].DataPropertyName = StringPool.GetString(4610);
            grid.Columns[StringPool.GetString(4610)].Visible = false;
            grid.Columns.Add(StringPool.GetString(1571789), StringPool.GetString(1571789));
            grid.Columns[StringPool.GetString(1571789)].DataPropertyName = StringPool.GetString(1571789);
            grid.Columns[StringPool.GetString(1571789)].Visible = false;
        }
    }
}
