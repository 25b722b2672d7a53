/*
 * Disposable TWAIN access: it lists sources, picks one by short index, and acquires scans or
 * camera images to a file or to bytes. TwainScanDone is the event for a finished scan.
 */
using System;
using System.Collections.Generic;
using RennoRio._BaseClasses;
using RennoRio.Twain;

namespace RennoRio.Interfaces {
	public interface ITwain : IDisposable {
	event TwainScanDoneEventHandler TwainScanDone;
	short DefaultSource(string TwainDevice);
	List<TorlevikComboItem> AvailableSources();
	string GetDevice();
	bool AcquireFromScannerToFile(short sourceIndex, string fileName, bool showUi, FormatEnum format);
	byte[] AcquireFromCamToBytes(short sourceIndex);
	bool AcquireFromCamToFile(short sourceIndex, string fileName, FormatEnum format);
}
}
