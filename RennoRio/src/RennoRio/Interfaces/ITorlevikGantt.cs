/*
 * Gantt control built from a resource code and a DataSet, either on a SigForm or on a RessSelect
 * dialog. The 2 variants add the current Sig id, and the select variants take two moments.
 */
namespace RennoRio.Interfaces {
	using RennoRio.Forms.Sig;
	using System;
	using System.Data;
	using System.Windows.Forms;

	public interface ITorlevikGantt : IControl {
	void BuildSigGantt1(SigForm sigForm, string ress, DataSet ds);
	void BuildSigGantt2(SigForm sigForm, string ress, DataSet ds, string current_id_sig);
	void BuildSelectGantt1(Forms.Sig.SigDialogs.Ress.RessSelect ressSelect, string ress, DataSet ds, DateTime moment1_for_select, DateTime moment2_for_select);
	void BuildSelectGantt2(Forms.Sig.SigDialogs.Ress.RessSelect ressSelect, string ress, DataSet ds, string current_id_sig, DateTime moment1_for_select, DateTime moment2_for_select);
}
}
