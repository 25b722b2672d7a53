/*
 * Gives access to resources by name: it copies one to a binary file with an Exception as result,
 * reads XML as a DataSet or DataTable, loads an Image, or draws glyph images.
 */
namespace RennoRio.Interfaces {
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;

	public interface IMainResources {
	Exception CreateBinaryFile(string resourceName, string destFile);
	DataSet XmlToDataSet(string resourceName);
	DataTable XmlToDataTable(string resourceName);
	Image Image(string resourceName);
	Image DrawGlyph(char charToDraw, GlyphFontsEnum fontName, Color color, Size imageSize, int fontSize);
	Image[] DrawGlyphs(char[] charsToDraw, GlyphFontsEnum fontName, Color color, Size imageSize, int fontSize);
}
}
