/*
 * Contract for an engine that edits document lines held as DataRows: it inserts an item into a
 * row, clears a row, appends a row after another and exposes its sub-engines.
 */
namespace RennoRio.Engine.Gescom {
	using System.Data;
	using System.Reflection;

	public interface IEngineGescom {
	string DocLockIdent { get; }

	LotSubEngine LotSubEngine { get; }
	SerialSubEngine SerialSubEngine { get; }
	GammesSubEngine GammesSubEngine { get; }

	MethodInfo FormulaL { get; }

	bool ReadOnly { get; }

	EngineLignesEnum LignesType { get; }

	bool InsertItem(string idItem, DataRow dr_ligne, double defaultQ, bool ignoreDispoOk);

	void ClearItem(DataRow dr_ligne);

	int AppendLine(DataRow afterThisRow);

	string MainDepot(DataRow dr_ligne);
}
}
