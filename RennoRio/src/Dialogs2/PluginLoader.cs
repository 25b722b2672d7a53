using System;
using System.Windows.Forms;
using System.Reflection;

namespace Dialogs2
{
	/// <summary>
	/// Methods are bound once by LoadPlugin. Until then, or when a method is not found, each
	/// wrapper falls back: GetDeviceId returns null, GetMessage returns a pooled text, and the
	/// others show a stop dialog and return 0 or -1.
	/// </summary>
	internal static class PluginLoader
	{
		private static MethodInfo deviceIdMethod;
		private static MethodInfo messageMethod;
		private static MethodInfo listFilesMethod;
		private static MethodInfo copyToDeviceMethod;
		private static MethodInfo copyFromDeviceMethod;
		private static MethodInfo deleteFileMethod;
		private static MethodInfo createFolderMethod;
		internal static bool IsLoaded;

		internal static string GetDeviceId()
		{
			if (deviceIdMethod == null)
			{
				return null;
			}
			// These are static methods, so Invoke gets a null target.
			return deviceIdMethod.Invoke(null, new object[0]).ToString();
		}

		internal static string GetMessage(int code)
		{
			if (messageMethod == null)
			{
				return StringPool.GetString(5010);
			}
			return messageMethod.Invoke(null, new object[] { code }).ToString();
		}

		internal static int ListFiles(string pattern, string listFile)
		{
			if (listFilesMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return 0;
			}
			// The cast throws if the component returns something other than an int.
			return (int) listFilesMethod.Invoke(null, new object[] { pattern, listFile });
		}

		internal static int CopyToDevice(string sourceFile, string deviceFile)
		{
			if (copyToDeviceMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return -1;
			}
			return (int) copyToDeviceMethod.Invoke(null, new object[] { sourceFile, deviceFile });
		}

		internal static int CopyFromDevice(string deviceFile, string localFile)
		{
			if (copyFromDeviceMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return -1;
			}
			return (int) copyFromDeviceMethod.Invoke(null, new object[] { deviceFile, localFile });
		}

		internal static int DeleteFile(string deviceFile)
		{
			if (deleteFileMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return -1;
			}
			return (int) deleteFileMethod.Invoke(null, new object[] { deviceFile });
		}

		internal static int CreateFolder(string deviceFolder)
		{
			if (createFolderMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return 0;
			}
			return (int) createFolderMethod.Invoke(null, new object[] { deviceFolder });
		}

		internal static void LoadPlugin()
		{
			string path = RennoRio.Globals.MainDirectory + StringPool.GetString(5087);
			// If the file is missing, the user is warned in the current language with the full
			// path, and IsLoaded stays false.
			if (!MercatorApi.Api.FileExists(path))
			{
				RennoRio.Dialogs.Stop(
				 RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
				 StringPool.GetString(5122),
				 StringPool.GetString(5155),
				 StringPool.GetString(5202)) +
				 StringPool.GetString(5243) +
				 path + StringPool.GetString(268));
				return;
			}

			try
			{
				Assembly assembly = Assembly.LoadFrom(path);
				// GetType is told to throw, so a missing type ends up in the catch below. A
				// missing method only leaves its field null.
				Type type = assembly.GetType(StringPool.GetString(5246), true, false);
				deviceIdMethod = type.GetMethod(StringPool.GetString(5287));
				messageMethod = type.GetMethod(StringPool.GetString(5310));
				listFilesMethod = type.GetMethod(StringPool.GetString(5339));
				copyToDeviceMethod = type.GetMethod(StringPool.GetString(5364));
				copyFromDeviceMethod = type.GetMethod(StringPool.GetString(5397));
				deleteFileMethod = type.GetMethod(StringPool.GetString(5432));
				createFolderMethod = type.GetMethod(StringPool.GetString(5465));
			}
			catch (Exception ex)
			{
				RennoRio.Dialogs.Stop(path + StringPool.GetString(5496) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : ""));
				return;
			}

			// Set only after every lookup has finished without an exception.
			IsLoaded = true;
		}
	}
}
