/*
 * Customizer hook that receives a SigBase once it is created.
 */
namespace RennoRio.ICustomizers {
	public interface ISigCreated {
	void SigCreated(Sig.SigBase Sig);
}
}
