/*
 * Direction for stepping through items: Next or Prev; Next is the default.
 */
namespace RennoRio.GridPro {
	public enum NextPrevDir {Next, Prev}
}
