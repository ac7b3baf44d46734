/*
 * Reads hardware and Windows details through WMI: InfoFor runs a "select … from …" query, and the
 * GetManagement helpers read a property as text and parse it, falling back to a caller's default
 * when the property is missing, null or unparsable. CpuDesc and WindowsVersion hold results and
 * format them for display. GetCpu alone catches query failures; the other queries let them
 * propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace Dranetia.Diagnostics
{
  static class Utils
  {
    internal class CpuDesc
    {
      internal int CpuMhz { get; set; }
      internal int NumberOfCores { get; set; }
      internal string VendorDesc { get; set; }

      /// <summary>
      /// 0 MHz, -1 cores and no vendor all mean unknown; ToString then returns "Unknown CPU".
      /// </summary>
      public CpuDesc()
      {
        CpuMhz = 0;
        NumberOfCores = -1;
        VendorDesc = null;
      }

      public override string ToString()
      {
        if (VendorDesc == null)
          return "Unknown CPU";
        var label = VendorDesc;
        // Example: vendor "X", 3400 MHz and 4 cores give "X; 3.4 GHz; 4 cores"; 3000 MHz shows as
        // "3 GHz" because of the "0.#" format.
        if (CpuMhz > 0)
          label += String.Format("; {0:0.#} GHz", CpuMhz / 1000.0);
        if (NumberOfCores > 0)
        {
          if (NumberOfCores == 1)
            label += "; 1 core";
          else
            label += "; " + NumberOfCores + " cores";
        }
        return label;
      }
    }

    internal class WindowsVersion
    {
      internal string Name { get; set; }
      internal string ServicePack { get; set; }

      internal string Version { get; set; }
      internal int Bits { get; set; }

      public override string ToString()
      {
        if (Name == null)
          return "Unknown Windows Version";
        var label = Name;
        if (!String.IsNullOrEmpty(ServicePack))
          label += " Service Pack " + ServicePack;
        // Example: name "N", service pack "1", 64 bits, version "V" give "N Service Pack 1, 64-bit
        // (V)".
        label += ", " + Bits + "-bit";
        label += " (" + Version + ")";
        return label;
      }

    }

    /// <summary>
    /// 2^30 bytes, so capacities divide into gibibytes.
    /// </summary>
    private const Double GIGABYTE_VALUE = 1073741824;

    public static bool IsNetworkPath(string path)
    {
      return false;
    }

    public static List<string> GetGraphics()
    {
      return InfoFor("Win32_VideoController",  "Name").Cast<ManagementObject>()
        .Select(  obj => GetManagementString(obj, "Name",  "(unknown)"))
        .ToList();
    }

    public static Double GetPhysicalMemoryCapacity()
    {
      // Module sizes are summed before dividing: two 8589934592-byte modules give 16. An
      // unparsable capacity adds 0.
      return InfoFor("Win32_PhysicalMemory", "Capacity").Cast<ManagementObject>()
        .Sum(val => GetManagementDouble(val, "Capacity", 0)) / GIGABYTE_VALUE;
    }

    public static WindowsVersion GetWindowsVersion()
    {
      var result = new WindowsVersion();
      // Only the first result is read; with none, Name stays null and ToString reports an unknown
      // version.
      foreach (ManagementObject obj in InfoFor("Win32_OperatingSystem" , "*") )
      {
        result.Name = GetManagementString(obj, "Caption", null);
        result.ServicePack = GetManagementString(obj, "ServicePackMajorVersion", null);
        result.Version = GetManagementString(obj, "Version", null);
        // Any architecture text without "64", including a missing value, counts as 32-bit.
        result.Bits = GetManagementString(obj, "OSArchitecture", "").Contains("64") ? 64 : 32;
        break;
      }
      return result;
    }

    public static CpuDesc GetCpu()
    {
      var result = new CpuDesc();
      try
      {
        foreach (ManagementObject obj in InfoFor("Win32_Processor", "*"))
        {
          result.CpuMhz = GetManagementInt(obj, "CurrentClockSpeed", 0);
          // A missing core count gives 0 here rather than the constructor's -1; ToString treats
          // both as unknown.
          result.NumberOfCores = GetManagementInt(obj, "NumberOfCores", 0);
          result.VendorDesc = GetManagementString(obj, "Name", null);
          break;
        }
      } catch (Exception) {
        // Any failure discards partial values so the result reads as an unknown CPU.
        result = new CpuDesc();
      }
      return result;
    }

    private static string GetManagementProperty(ManagementBaseObject obj, string propertyName)
    {
      try {
        var what = obj[propertyName];
        var obj_as_array = what as string[];
        // Array properties are joined with ", "; a null value makes ToString throw, and like a
        // missing property it ends as null.
        return obj_as_array == null ? what.ToString() : String.Join(", ", obj_as_array);
      } catch {
        return null;
      }
    }
    private static string GetManagementString(ManagementBaseObject obj, string propertyName, string defaultValue)
    {
      return GetManagementProperty(obj, propertyName) ?? defaultValue;
    }

    private static int GetManagementInt(ManagementBaseObject obj, string propertyName, int defaultValue)
    {
      var str = GetManagementProperty(obj, propertyName);
      if (str == null)
        return defaultValue;

      var result = 0;
      return int.TryParse(str, out result) ? result : defaultValue;
    }

    private static double GetManagementDouble(ManagementBaseObject obj, string propertyName, double defaultValue)
    {
      var str = GetManagementProperty(obj, propertyName);
      if (str == null)
        return defaultValue;

      var result = 0.0;
      return double.TryParse(str, out result) ? result : defaultValue;
    }

    private static ManagementObjectCollection InfoFor(string name, string what)
    {
      // The property list and class name go straight into the query text, for example "select Name
      // from Win32_VideoController".
      var query = new ObjectQuery("select " + what + " from " + name);
      var searcher = new ManagementObjectSearcher(query);
      return searcher.Get();
    }

  }
}
