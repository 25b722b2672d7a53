/*
 * PDF signing settings: a certificate file with its password or one from the store, interface
 * hiding, and signature visibility and behavior.
 */
namespace RennoRio.Interfaces {
	public interface IPdfSigning {
	string CertificateFile { get; set; }
	string CertificateFilePassword { get; set; }
	bool CertificateFromStore { get; set; }
	void Clear();
	bool HideInterfaceIfFile { get; set; }
	SignatureBehaviorEnum SignatureBehavior { get; set; }
	bool SignatureVisible { get; set; }
}
}
