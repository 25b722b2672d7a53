using System;
using System.Reflection;

namespace Dialogs2
{
	/// <summary>
	/// Wraps an instance of the component created from the install folder. If creation returns
	/// null, every method field stays null and each call returns the pooled fallback text.
	/// </summary>
	internal class PluginInstance : IDisposable
	{
		internal object instance;
		private bool needsClose;
		private MethodInfo connectMethod;
		private MethodInfo createFileMethod;
		private MethodInfo closeFileMethod;
		private MethodInfo writeLineMethod;

		public PluginInstance()
		{
			string str = RennoRio.Globals.MainDirectory + StringPool.GetString(5508);
			instance = RennoRio._Divers.InstanciateObjectWithReflection(str, StringPool.GetString(5535));
			if (instance == null)
			{
				return;
			}
			
			Type type = instance.GetType();
			connectMethod = type.GetMethod(StringPool.GetString(5576));
			createFileMethod = type.GetMethod(StringPool.GetString(5595));
			closeFileMethod = type.GetMethod(StringPool.GetString(5616));
			writeLineMethod = type.GetMethod(StringPool.GetString(5643));
		}

		public void Dispose()
		{
			// CloseFile's result is discarded; the call is made only for its effect on the
			// component.
			if (needsClose)
			{
				CloseFile();
			}
			needsClose = false;
			instance = null;
		}

		internal string Connect(string database)
		{
			if (connectMethod == null)
			{
				return StringPool.GetString(5010);
			}
			// ToString throws if the method returns null.
			return connectMethod.Invoke(instance, new object[] { database }).ToString();
		}

		internal string CreateFile(string database)
		{
			if (createFileMethod == null)
			{
				return StringPool.GetString(5010);
			}
			string str = createFileMethod.Invoke(instance, new object[] { database }).ToString();
			// A null or empty CreateFile result flags the instance, so Dispose calls CloseFile once.
			needsClose = string.IsNullOrEmpty(str);
			return str;
		}

		internal string CloseFile()
		{
			if (closeFileMethod == null)
			{
				return StringPool.GetString(5010);
			}
			return closeFileMethod.Invoke(instance, new object[0]).ToString();
		}

		internal string WriteLine(string line)
		{
			if (writeLineMethod == null)
			{
				return StringPool.GetString(5010);
			}
			return writeLineMethod.Invoke(instance, new object[] { line }).ToString();
		}
	}
}
