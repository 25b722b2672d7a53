/*
 * Carries a date range, a drawer number, two depot identifiers and an optional list of output
 * descriptors. Each field is set only in a constructor and exposed through a read-only property.
 */
using System;
using System.Collections.Generic;

namespace RennoRio.Forms.Gescom.GescomProcedures {
	// Classe de retour pour l'impression des espèces
	public class EncashmentsSummaryRet{
		private DateTime date1, date2;
		private int tiroir;
		private string id_depot1, id_depot2;
		private List<RennoRio.Reporting.OutputDescriptor> listOutputDescriptors;

		/// <summary>
		/// Delegates to the full constructor with no descriptor list, so ListOutputDescriptors is
		/// null in that case.
		/// </summary>
		public EncashmentsSummaryRet(DateTime date1, DateTime date2, int tiroir, string id_depot1, string id_depot2) : this(date1, date2, tiroir, id_depot1, id_depot2, null) { }

		public EncashmentsSummaryRet(DateTime date1, DateTime date2, int tiroir, string id_depot1, string id_depot2, List<RennoRio.Reporting.OutputDescriptor> listOutputDescriptors) {
			this.date1 = date1;
			this.date2 = date2;
			this.tiroir = tiroir;
			this.id_depot1 = id_depot1;
			this.id_depot2 = id_depot2;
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
		public string Id_depot1 {
			get { return id_depot1; }
		}
		public string Id_depot2 {
			get { return id_depot2; }
		}
		/// <summary>
		/// Returns the list itself, so callers can change its contents, and may return null.
		/// </summary>
		public List<RennoRio.Reporting.OutputDescriptor> ListOutputDescriptors {
			get { return listOutputDescriptors; }
		}
	}
}
