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
		private bool needsDescribe;
		private MethodInfo translateMethod;
		private MethodInfo lookupMethod;
		private MethodInfo describeMethod;
		private MethodInfo executeMethod;

		public PluginInstance()
		{
			string str = RennoRio.Globals.MainDirectory + StringPool.GetString(5508);
			instance = RennoRio._Divers.InstanciateObjectWithReflection(str, StringPool.GetString(5535));
			if (instance == null)
			{
				return;
			}
			
			Type type = instance.GetType();
			translateMethod = type.GetMethod(StringPool.GetString(5576));
			lookupMethod = type.GetMethod(StringPool.GetString(5595));
			describeMethod = type.GetMethod(StringPool.GetString(5616));
			executeMethod = type.GetMethod(StringPool.GetString(5643));
		}

		public void Dispose()
		{
			// Describe's result is discarded; the call is made only for its effect on the
			// component.
			if (needsDescribe)
			{
				string str = Describe();
			}
			needsDescribe = false;
			instance = null;
		}

		internal string Translate(string value)
		{
			if (translateMethod == null)
			{
				return StringPool.GetString(5010);
			}
			// ToString throws if the method returns null.
			string str = translateMethod.Invoke(instance, new object[] { value }).ToString();
			return str;
		}

		internal string Lookup(string value)
		{
			if (lookupMethod == null)
			{
				return StringPool.GetString(5010);
			}
			string str = lookupMethod.Invoke(instance, new object[] { value }).ToString();
			string str2 = str;
			// A null or empty lookup result flags the instance, so Dispose calls Describe once.
			needsDescribe = string.IsNullOrEmpty(str2);
			return str2;
		}

		internal string Describe()
		{
			if (describeMethod == null)
			{
				return StringPool.GetString(5010);
			}
			return describeMethod.Invoke(instance, new object[0]).ToString();
		}

		internal string Execute(string argument)
		{
			if (executeMethod == null)
			{
				return StringPool.GetString(5010);
			}
			object obj2 = executeMethod.Invoke(instance, new object[] { argument });
			return obj2.ToString();
		}
	}
}
