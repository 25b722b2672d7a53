/*
 * Editor kinds for reporting code: Sql, Cs or Xbase.
 */
namespace RennoRio.Forms.Reporting.ReportingClasses {
	public enum ReportingEditorEnum {Sql, Cs, Xbase}
}
