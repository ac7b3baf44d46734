// Stand-in for WMI (System.Management): answers the project's selects from Linux files.
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
  public class ManagementException : SystemException
  {
    public ManagementException(string message) : base(message) { }
  }

  public class ObjectQuery
  {
    public ObjectQuery(string queryString) { QueryString = queryString; }
    public string QueryString { get; }
  }

  public class ManagementBaseObject
  {
    internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

    public object this[string propertyName]
    {
      get
      {
        object value;
        if (!Properties.TryGetValue(propertyName, out value))
          throw new ManagementException("Not found");
        return value;
      }
    }
  }

  public class ManagementObject : ManagementBaseObject
  {
  }

  public class ManagementObjectCollection : IEnumerable, IDisposable
  {
    readonly List<ManagementObject> items;
    internal ManagementObjectCollection(List<ManagementObject> items) { this.items = items; }
    public int Count => items.Count;
    public IEnumerator GetEnumerator() => items.GetEnumerator();
    public void Dispose() { }
  }

  public class ManagementObjectSearcher : IDisposable
  {
    readonly ObjectQuery query;

    public ManagementObjectSearcher(string queryString) : this(new ObjectQuery(queryString)) { }
    public ManagementObjectSearcher(ObjectQuery query) { this.query = query; }

    public ManagementObjectCollection Get()
    {
      // Only the form "select columns from class" is accepted here, with no WHERE clause or other
      // WQL, and only the classes in the switch below are answered.
      var m = Regex.Match(query.QueryString, @"^\s*select\s+(.+?)\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);
      if (!m.Success)
        throw new ManagementException("Invalid query");
      var rows = new List<ManagementObject>();
      switch (m.Groups[2].Value.ToLowerInvariant())
      {
        case "win32_physicalmemory":
          // This gives a single row holding all of the machine's memory in bytes, where Windows
          // gives one row per memory module.
          rows.Add(Row("Capacity", MemInfoKb("MemTotal") * 1024));
          break;
        case "win32_operatingsystem":
        case "cim_operatingsystem":
          rows.Add(Row("Caption", OsRelease("PRETTY_NAME") ?? OsRelease("NAME") ?? "Linux",
            "Version", ReadFile("/proc/sys/kernel/osrelease"),
            "OSArchitecture", Uname("-m").Contains("64") ? "64-bit" : "32-bit",
            "FreePhysicalMemory", MemInfoKb("MemAvailable") ?? MemInfoKb("MemFree")));
          break;
        case "win32_processor":
          // This gives one row for the first processor only, where Windows gives one row per
          // processor socket.
          rows.Add(Processor());
          break;
        case "win32_videocontroller":
          if (Directory.Exists("/sys/class/drm"))
            foreach (var card in Directory.GetDirectories("/sys/class/drm", "card*").Where(d => Regex.IsMatch(Path.GetFileName(d), @"^card\d+$")).OrderBy(d => d))
              rows.Add(Row("Name", VideoName(card)));
          break;
        default:
          throw new ManagementException("Invalid class");
      }
      var what = m.Groups[1].Value.Trim();
      if (what != "*")
      {
        var keep = new HashSet<string>(what.Split(',').Select(s => s.Trim()), StringComparer.OrdinalIgnoreCase);
        foreach (var row in rows)
          foreach (var key in row.Properties.Keys.Where(k => !keep.Contains(k)).ToList())
            row.Properties.Remove(key);
      }
      return new ManagementObjectCollection(rows);
    }

    public void Dispose() { }

    static ManagementObject Row(params object[] pairs)
    {
      var row = new ManagementObject();
      for (var i = 0; i < pairs.Length; i += 2)
        if (pairs[i + 1] != null)
          row.Properties[(string) pairs[i]] = pairs[i + 1];
      return row;
    }

    static ManagementObject Processor()
    {
      // Fields of the first processor block; cores per socket where the kernel says, else all.
      var blocks = ReadFile("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries);
      var first = new Dictionary<string, string>();
      foreach (var line in blocks.FirstOrDefault()?.Split('\n') ?? new string[0])
      {
        var i = line.IndexOf(':');
        if (i > 0)
          first[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
      }
      string name, cores, mhz;
      if (!first.TryGetValue("model name", out name) && first.ContainsKey("CPU implementer"))
        name = string.Format("{0} CPU implementer {1} part {2}", Uname("-m"), first["CPU implementer"], first["CPU part"]);
      uint clock = 0;
      var khz = ReadFile("/sys/devices/system/cpu/cpu0/cpufreq/scaling_cur_freq");
      if (khz.Length > 0)
        clock = uint.Parse(khz) / 1000;
      else if (first.TryGetValue("cpu MHz", out mhz))
        clock = (uint) double.Parse(mhz, CultureInfo.InvariantCulture);
      if (!first.TryGetValue("cpu cores", out cores))
        cores = blocks.Count(b => b.TrimStart().StartsWith("processor")).ToString();
      return Row("Name", name, "CurrentClockSpeed", clock > 0 ? (object) clock : null, "NumberOfCores", uint.Parse(cores));
    }

    static string VideoName(string card)
    {
      var uevent = ReadFile(Path.Combine(card, "device/uevent")).Split('\n')
        .Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
      string driver, id;
      uevent.TryGetValue("DRIVER", out driver);
      uevent.TryGetValue("PCI_ID", out id);
      return ((driver ?? Path.GetFileName(card)) + " " + id).Trim();
    }

    static ulong? MemInfoKb(string field)
    {
      var m = Regex.Match(ReadFile("/proc/meminfo"), "^" + field + @":\s*(\d+)", RegexOptions.Multiline);
      return m.Success ? (ulong?) ulong.Parse(m.Groups[1].Value) : null;
    }

    static string OsRelease(string field)
    {
      var m = Regex.Match(ReadFile("/etc/os-release"), "^" + field + "=\"?([^\"\n]*)", RegexOptions.Multiline);
      return m.Success ? m.Groups[1].Value : null;
    }

    static string ReadFile(string path)
    {
      try { return File.ReadAllText(path).Trim(); }
      catch (IOException) { return string.Empty; }
      catch (UnauthorizedAccessException) { return string.Empty; }
    }

    static string Uname(string option)
    {
      using (var p = Process.Start(new ProcessStartInfo("uname", option) { RedirectStandardOutput = true, UseShellExecute = false }))
      {
        var s = p.StandardOutput.ReadToEnd().Trim();
        p.WaitForExit();
        return s;
      }
    }
  }
}
