using Microsoft.Win32;

namespace Dranetia
{
	// Any config values used by VxS-C SDK should be stored under
	// this key
	static class SDKConfiguration
	{
		/// <summary>
		/// Reads machine values under the DranetiaCommon registry subkey.
		/// </summary>
		static readonly Configuration Conf = new Configuration("DranetiaCommon");

		public static string GetString(string name, string defaultValue)
		{
			return Conf.GetMachineConfigrationString(name, defaultValue);
		}

		public static int GetInt(string name, int defaultValue)
		{
			return Conf.GetMachineConfigrationInt(name, defaultValue);
		}
	}
}
