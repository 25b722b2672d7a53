/*
 * Disposable jobs runner: it creates an id or a manifest, runs jobs manually, automatically or by
 * short type from an optional file, with optional messages, and opens the jobs editor.
 */
using System;

namespace RennoRio.Interfaces {
	public interface IMainJobs : IDisposable {
	void CreateMjobsId();
	void CreateManifest();
	void RunJobsManual();
	void RunJobsAuto();
	void RunJobs(short type);
	void RunJobs(short type, bool showMessage);
	void RunJobs(string fileName, short type);
	void RunJobs(string fileName, short type, bool showMessage);
	void ShowJobsEditorForm(string fileName, bool save, bool readOnly);
}
}
