namespace RennoRio.Interfaces {
	public interface IExchangeEmit {
	/// <summary>
	/// Sends out the exchange data.
	/// </summary>
	void ExchangeEmit();
}
}
