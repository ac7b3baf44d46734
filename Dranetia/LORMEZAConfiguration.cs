/*
 * Static access to machine settings under the SoftwareHouse registry subkey and to a shared
 * application-data folder.
 */
using System;
using Microsoft.Win32;

namespace Dranetia
{
	public static class LORMEZAConfiguration
	{
		static readonly Configuration Conf = new Configuration("SoftwareHouse");

		public static string AppDataPath
		{
			get
			{
				var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				// Each read creates the folder if it is missing, so callers get a path that
				// exists.
				return Utils.GetSubFolder(appDataPath, @"Dranetia\Software House\");
			}
		}

		public static string GetMachineConfigrationString(string name, string defaultValue)
		{
			return Conf.GetMachineConfigrationString(name, defaultValue);
		}

		public static uint GetMachineConfigrationInt(string name, int defaultValue)
		{
			// The int is cast to uint, so a negative registry value wraps: -1 becomes 4294967295.
			return (uint)Conf.GetMachineConfigrationInt(name, defaultValue);
		}
	}
}
