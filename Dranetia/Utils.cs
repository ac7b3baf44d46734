/*
 * Shared helpers for finding cameras in the client-server camera collection, parsing socket and
 * XML strings, showing message boxes and looking up host settings. The camera lookups build a
 * filter string, escape quoted values and return the first DranetiaCamera match or null. HostIP
 * and MaxGigs compute their values once and cache them in static fields. GetHostIPFor keeps a
 * per-server cache that prefers a registry value and falls back to HostIP.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Dranetia.NextGenConnectedProgram.Video.Objects;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.VideoObjects;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Dranetia
{
	public class Utils
	{
		private static string _hostIP;
		private static double _maxGigs;

		static DataServiceCollection VxCameras
		{
			get
			{
				return ClientServerConnection.Instance.
					FindCollection(typeof(DranetiaCamera), null, null) as DataServiceCollection;
			}
		}

		public static DranetiaCamera GetCamera(DataServiceCollection cameras, string filter)
		{
			var found = cameras.Find(filter);
			// An empty or null result gives null; with several matches only the first is returned.
			return (found != null && found.Length > 0) ? found[0] as DranetiaCamera : null;
		}

		public static DranetiaCamera GetCamera(int serverID, string filter)
		{
			// Restricts the search to one server by prefixing a ServerID condition to the caller's
			// filter.
			var filter1 = "ServerID=" + serverID + " AND " + filter;
			var found = VxCameras.Find(filter1);
			return (found != null && found.Length > 0) ? found[0] as DranetiaCamera : null;
		}

		public static DranetiaCamera CameraForUdn(string udn, DataServiceCollection cameras)
		{
			return GetCamera(cameras, "VideoCamera_VxGuid='" + EscapeFilterValue(udn) + "'");
		}

		public static DranetiaCamera CameraForUdn(string udn, int serverID)
		{
			return GetCamera(serverID, "VideoCamera_VxGuid='" + EscapeFilterValue(udn) + "'");
		}

		static string EscapeFilterValue(string value)
		{
			// Doubles single quotes so the value stays inside the quoted filter literal: "a'b"
			// becomes "a''b".
			return value == null ? value : value.Replace("'", "''");
		}

		public static DranetiaCamera CameraForNumber(int number, DataServiceCollection cameras)
		{
			return GetCamera(cameras, "Number=" + number);
		}

		public static DranetiaCamera CameraForNumber(int number, int serverID)
		{
			return GetCamera(serverID, "Number=" + number);
		}

		public static string GetSocket(string value)
		{
			if (string.IsNullOrEmpty(value))
				return string.Empty;

			var lastSlash = value.LastIndexOf('/');
			if (lastSlash <= 0)
				return string.Empty;
			var prevSlash = value.LastIndexOf('/', --lastSlash);
			if (prevSlash <= 0)
				return string.Empty;
			return value.Substring(prevSlash + 1, lastSlash - prevSlash);
		}

		public static string GetDevicesValue(string xml, string itemName)
		{
			var itemIx = xml.IndexOf(itemName, StringComparison.Ordinal);
			// A match at index 0 is treated like no match, so itemName must appear after the
			// start.
			if (itemIx > 0)
			{
				// Make sure this is <value> element
				var valIx = xml.IndexOf("<value>", itemIx, StringComparison.Ordinal);
				if (valIx > itemIx)
				{
					valIx += 7;		// length of <value>
					var valEndIx = xml.IndexOf("</value>", valIx, StringComparison.Ordinal);
					// An empty element, with </value> right after <value>, returns null rather
					// than an empty string.
					if (valEndIx > valIx)
					{
						return xml.Substring(valIx, valEndIx - valIx).Trim();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Whether a preset or pattern name holds the number, not next to other digits, so 1
		/// matches "Preset 1 Door" but not "Preset 12".
		/// </summary>
		public static bool NameHasNumber(string name, int number)
		{
			return Regex.IsMatch(name, @"(?<!\d)" + number + @"(?!\d)");
		}

		public static bool Ping(string ipAddress)
		{
			PingReply reply;
			using (var pingSender = new Ping())
				reply = pingSender.Send(ipAddress, 120);
			if (reply != null && (reply.Status == IPStatus.Success))
				return true;
			Log.Error(Log.Category.Server, "Ping failed to {0}", ipAddress);
			return false;
		}

		public static void DisplayError(string format, params object[] args)
		{
			// The text goes through string.Format, so literal braces in it must be doubled.
			MessageBox.Show(string.Format(format, args), "Error",
				MessageBoxButtons.OK, MessageBoxIcon.Error, 
				MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}

		public static void DisplayError(IWin32Window owner, string format, params object[] args)
		{
			MessageBox.Show(owner, string.Format(format, args), "Error",
				MessageBoxButtons.OK, MessageBoxIcon.Error,
				MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}

		public static void DisplayInfo(string format, params object[] args)
		{
			MessageBox.Show(string.Format(format, args), "Info",
				MessageBoxButtons.OK, MessageBoxIcon.Asterisk, 
				MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
		}

		public static string GetSubFolder(string path, string subfolder)
		{
			var sub = Path.Combine(path, subfolder);
			// Creates the folder when missing, then returns the combined path either way.
			if (!Directory.Exists(sub))
				Directory.CreateDirectory(sub);
			return sub;
		}

		static readonly StringDictionary ConfigHostIP = new StringDictionary();

		static string HostIP
		{
			get
			{
				if (_hostIP != null)
					return _hostIP;
				var hosts = (from ip in Dns.GetHostAddresses(Dns.GetHostName())
				            where ip.AddressFamily == AddressFamily.InterNetwork
				            select ip.ToString()).Take(2);
				var hostList = hosts as string[] ?? hosts.ToArray();
				if (!hostList.Any())
				{
					Log.Warning(Log.Category.General, "Could not determine host IP. Please set in registry");
					// The empty string is cached too, so the lookup is not retried after it fails.
					_hostIP = string.Empty;
				}
				else
				{
					if (hostList.Count() > 1)
					{
						Log.Warning(Log.Category.General, "This host has several NIC cards: {0}\nYou may need to setup the registry for proper operation", string.Join(", ", hostList.ToArray()));
					}
					_hostIP = hostList.ElementAt(0);
				}
				return _hostIP;
			}
		}
		
		public static double MaxGigs
		{
			get
			{
				// Cached once positive; a result of 0 is looked up again on the next read.
				if (_maxGigs > 0) return _maxGigs;
				using (var searcher = new ManagementObjectSearcher(
					"SELECT * FROM CIM_OperatingSystem"))
				{ 
					foreach (var o in searcher.Get())
					{ 
						var result = (ManagementObject)o;
						// FreePhysicalMemory is in kilobytes, so dividing by 1048576 gives
						// gigabytes: 8388608 KB gives 8.
						_maxGigs = Convert.ToDouble(result["FreePhysicalMemory"].ToString()) / (1024 * 1024);
						Log.Info(Log.Category.Video, "Free physical memory = {0}", _maxGigs);
						return _maxGigs;
					} 
				}
				return _maxGigs;
			}
		}

		public static string GetHostIPFor(string enduraServerName)
		{
			// StringDictionary keys ignore case, so server names differing only in case share one
			// entry.
			if (ConfigHostIP.ContainsKey(enduraServerName))
				return ConfigHostIP[enduraServerName];
			// A registry value named after the server overrides the detected host address.
			var ipAddress = LORMEZAConfiguration.GetMachineConfigrationString(enduraServerName, string.Empty);
			if (string.IsNullOrEmpty(ipAddress))
				ipAddress = HostIP;
			Log.Info(Log.Category.General, "Using host IP {0} to connect to server {1}", ipAddress, enduraServerName);
			// The first answer for each server is kept for the process lifetime, so later registry
			// changes are not seen.
			ConfigHostIP.Add(enduraServerName, ipAddress);
			return ipAddress;
		}
	}
}
