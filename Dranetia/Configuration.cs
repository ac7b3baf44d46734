/*
 * Reads string and integer values from a registry subkey built once in the constructor, under
 * either the current-user or the local-machine hive. A missing subkey or any exception, which is
 * logged, yields the caller's default.
 */
using System;
using Microsoft.Win32;

namespace Dranetia
{
	class Configuration
	{
		private readonly string _registryRoot;

		public Configuration(string keyRoot)
		{
			// A 4-byte pointer means a 32-bit process, which reads SOFTWARE\Dranetia directly; a
			// 64-bit process reads the Wow6432Node path.
			_registryRoot = (IntPtr.Size == 4 ? @"SOFTWARE\Dranetia\" : @"SOFTWARE\Wow6432Node\Dranetia\") + keyRoot;
		}

		public string GetUserConfigrationString(string name, string defaultValue)
		{
			try
			{
				// "as string" turns a value of another registry type into null, not into the
				// default.
				using (var k = Registry.CurrentUser.OpenSubKey(_registryRoot))
					if (k != null)
						return k.GetValue(name, defaultValue) as string;
			}
			catch (Exception ex)
			{
				Log.Exception(Log.Category.General, ex);
			}
			return defaultValue;
		}

		public string GetMachineConfigrationString(string name, string defaultValue)
		{
			try
			{
				// As in the user read, a non-string value comes back as null.
				using (var k = Registry.LocalMachine.OpenSubKey(_registryRoot))
					if (k != null)
						return k.GetValue(name, defaultValue) as string;
			}
			catch (Exception ex)
			{
				Log.Exception(Log.Category.General, ex);
			}
			return defaultValue;
		}

		public int GetMachineConfigrationInt(string name, int defaultValue)
		{
			try
			{
				using (var k = Registry.LocalMachine.OpenSubKey(_registryRoot))
					if (k != null)
						return (int)k.GetValue(name, defaultValue);
			}
			catch (Exception ex)
			{
				Log.Exception(Log.Category.General, ex);
			}
			return defaultValue;
		}
	}
}
