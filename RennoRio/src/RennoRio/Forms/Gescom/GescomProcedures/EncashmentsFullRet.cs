/*
 * Carries a date range, a drawer number, and depot, user and workstation identifiers, plus an
 * optional list of output descriptors. Each field is set only in a constructor and exposed through
 * a read-only property.
 */
using System;
using System.Collections.Generic;

namespace RennoRio.Forms.Gescom.GescomProcedures {
	// Classe de retour pour l'impression des espèces
	public class EncashmentsFullRet{
		private DateTime date1, date2;
		private int tiroir;
		private string id_depot, id_user, pc;
		private List<RennoRio.Reporting.OutputDescriptor> listOutputDescriptors;

		/// <summary>
		/// Delegates to the full constructor with no descriptor list, so ListOutputDescriptors is
		/// null in that case.
		/// </summary>
		public EncashmentsFullRet(DateTime date1, DateTime date2, int tiroir, string id_depot, string id_user, string pc) : this(date1, date2, tiroir, id_depot, id_user,  pc, null) { }

		public EncashmentsFullRet(DateTime date1, DateTime date2, int tiroir, string id_depot, string id_user, string pc, List<RennoRio.Reporting.OutputDescriptor> listOutputDescriptors) {
			this.date1 = date1;
			this.date2 = date2;
			this.tiroir = tiroir;
			this.id_depot = id_depot;
			this.id_user = id_user;
			this.pc = pc;
			this.listOutputDescriptors = listOutputDescriptors;
		}
		public DateTime Date1 {
			get { return date1; }
		}
		public DateTime Date2 {
			get { return date2; }
		}
		public int Tiroir {
			get { return tiroir; }
		}
		public string Id_depot {
			get { return id_depot; }
		}
		public string Id_user {
			get { return id_user; }
		}
		public string Pc {
			get { return pc; }
		}
		/// <summary>
		/// Returns the list itself, so callers can change its contents, and may return null.
		/// </summary>
		public List<RennoRio.Reporting.OutputDescriptor> ListOutputDescriptors {
			get { return listOutputDescriptors; }
		}
	}
}
