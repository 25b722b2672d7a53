namespace RennoRio.Internal
{
	/// <summary>
	/// Called first by the constructors of the types here. Nothing in the program says what it
	/// checks, so it checks nothing of its own.
	/// </summary>
	internal sealed class RuntimeCheck
	{
		internal static readonly RuntimeCheck Instance = new RuntimeCheck();

		internal void Run()
		{
		}
	}

	/// <summary>
	/// Called first by the constructors of the types here. Nothing in the program says what it
	/// checks, so it checks nothing of its own.
	/// </summary>
	internal sealed class RuntimeGuard
	{
		internal static readonly RuntimeGuard Instance = new RuntimeGuard();

		internal void Check()
		{
		}
	}
}
