/*
 * Holds a user name, a site name, a MercatorAppl and an options string, all fixed at construction
 * and exposed through read-only properties.
 */
using System.Diagnostics;
using MercatorApi;


namespace RennoRio._BaseClasses;


public class FiduVoucher
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _nomUtil;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _nomSite;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MercatorAppl _mercatorAppl;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _options;

	public string NomUtil => _nomUtil;

	public string NomSite => _nomSite;

	public MercatorAppl MercatorAppl => _mercatorAppl;

	public string Options => _options;

	/// <summary>
	/// Stores each argument as given, with no checks, so null values reach the properties
	/// unchanged.
	/// </summary>
	public FiduVoucher(string nomUtil, string nomSite, MercatorAppl mercatorAppl, string options)
	{
		_nomUtil = nomUtil;
		_nomSite = nomSite;
		_mercatorAppl = mercatorAppl;
		_options = options;
	}
}
