namespace RennoRio.ICustomizers {
	public interface IReportDesignBlocker {
	/// <returns>Retourne True pour bloquer l'ouverture du concepteur; <br/>ou false pour l'autoriser</returns>
	bool ReportDesignBlock(System.Data.DataRow dr_docum, System.Data.DataSet ds);
}
}
