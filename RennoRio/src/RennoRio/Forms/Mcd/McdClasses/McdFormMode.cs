/*
 * Two modes an Mcd form can run in: Normal or Param.
 */
namespace RennoRio.Forms.Mcd.McdClasses {

	public enum McdFormMode {Normal, Param}
}
