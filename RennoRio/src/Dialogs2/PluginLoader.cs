using System;
using System.Windows.Forms;
using System.Reflection;

namespace Dialogs2
{
	/// <summary>
	/// Methods are bound once by LoadPlugin. Until then, or when a method is not found, each
	/// wrapper falls back: GetVersion returns null, GetMessage returns a pooled text, and the
	/// others show a stop dialog and return 0 or -1.
	/// </summary>
	internal static class PluginLoader
	{
		private static MethodInfo versionMethod;
		private static MethodInfo messageMethod;
		private static MethodInfo evaluateMethod;
		private static MethodInfo evaluateReversedMethod;
		private static MethodInfo scoreMethod;
		private static MethodInfo measureMethod;
		private static MethodInfo weighMethod;
		internal static bool IsLoaded;

		internal static string GetVersion()
		{
			if (versionMethod == null)
			{
				return null;
			}
			// These are static methods, so Invoke gets a null target.
			return versionMethod.Invoke(null, new object[0]).ToString();
		}

		internal static string GetMessage(int code)
		{
			if (messageMethod == null)
			{
				return StringPool.GetString(5010);
			}
			string str = messageMethod.Invoke(null, new object[] { code }).ToString();
			return str;
		}

		internal static int Evaluate(string input, string argument)
		{
			if (evaluateMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return 0;
			}
			object obj2 = evaluateMethod.Invoke(null, new object[] { input, argument });
			// The cast throws if the component returns something other than an int.
			return (int) obj2;
		}

		internal static int EvaluateReversed(string key, string text)
		{
			if (evaluateReversedMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return -1;
			}
			return (int) evaluateReversedMethod.Invoke(null, new object[] { key, text });
		}

		internal static int Score(string text, string key)
		{
			if (scoreMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return -1;
			}
			return (int) scoreMethod.Invoke(null, new object[] { text, key });
		}

		internal static int Measure(string text)
		{
			if (measureMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return -1;
			}
			object obj2 = measureMethod.Invoke(null, new object[] { text });
			return (int) obj2;
		}

		internal static int Weigh(string input)
		{
			if (weighMethod == null)
			{
				RennoRio.Dialogs.Stop(StringPool.GetString(5010));
				return 0;
			}
			object obj2 = weighMethod.Invoke(null, new object[] { input });
			return (int) obj2;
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
				versionMethod = type.GetMethod(StringPool.GetString(5287));
				messageMethod = type.GetMethod(StringPool.GetString(5310));
				evaluateMethod = type.GetMethod(StringPool.GetString(5339));
				evaluateReversedMethod = type.GetMethod(StringPool.GetString(5364));
				scoreMethod = type.GetMethod(StringPool.GetString(5397));
				measureMethod = type.GetMethod(StringPool.GetString(5432));
				weighMethod = type.GetMethod(StringPool.GetString(5465));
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
