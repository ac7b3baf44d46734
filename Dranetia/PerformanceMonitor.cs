/*
 * Keeps a rolling average of total CPU use and compares it with thresholds to decide whether
 * streaming may go ahead or the low-bandwidth stream should be degraded. Each check first takes a
 * new sample into a list of the last four, and it averages them only once four exist. A sampling
 * failure stops further sampling for the rest of the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Dranetia
{
	public static class PerformanceMonitor
	{
		//Degrade LowBandWidth stream when CPU usage exceeds
		public const double CpuUsageHighBandwidthMaxThreshold = 45;
		private const int AvgCount = 4;
		/// <summary>
		/// Limits sampling to one reading per 0.4 s, however often the checks are called.
		/// </summary>
		static readonly TimePeriod CpuUsagePeriod = new TimePeriod(0.4);
		static readonly List<double> CpuUsageList = new List<double>();

		static bool _isAccessible = true;
		private static PerformanceCounter _cpuCounter;
		static int _maxCpuUsage;

		private static void CollectCpuUsage()
		{
			if (!_isAccessible)
				return;
			try
			{
				if (!CpuUsagePeriod.Expired)
					return;

				lock (CpuUsageList)
				{
					// Maintain appropriate list size
					if (CpuUsageList.Count >= AvgCount)
						CpuUsageList.RemoveAt(0);
				
					// Add latest CPU usage percentage to list
					CpuUsageList.Add(GetCpuUsage());
				}
			}
			catch (Exception ex)
			{
				// No more samples are taken after this; with fewer than four collected, the checks
				// keep returning true.
				_isAccessible = false;
				Log.Exception(Log.Category.General, ex);
			}
		}

		public static bool IsCpuUsageWithin(double value)
		{
			try
			{
				CollectCpuUsage();
				double[] samples;
				lock (CpuUsageList)
					samples = CpuUsageList.ToArray();
				// If we don't have enough samples assume usage is acceptable
				if (samples.Length < AvgCount)
					return true;
				double sum = samples.Sum();
				if (sum > 0)
				{
					// Example: samples 40, 50, 60 and 30 average 45, which is within the 45
					// high-bandwidth threshold.
					double val = sum/samples.Length;
					return val <= value;
				}
			}
			catch (Exception ex)
			{
				Log.Exception(Log.Category.General, ex);
			}
			return false;
		}

		static int MaxCpuUsage
		{
			get
			{
				if (_maxCpuUsage > 0)
					return _maxCpuUsage;
				var val = LORMEZAConfiguration.GetMachineConfigrationInt("MaxCPUUsage", 70);
				// A registry value of 0 or a missing value gives 70; the result is cached once
				// positive.
				_maxCpuUsage = val != 0 ? (int)val : 70;
				return _maxCpuUsage;
			}
		}

		public static bool IsOkToStream()
		{
			return IsCpuUsageWithin(MaxCpuUsage);
		}

		public static bool LowBandwidthDegradeRequired()
		{
			return !IsCpuUsageWithin(CpuUsageHighBandwidthMaxThreshold);
		}

		public static void WarnIfHighUsage()
		{
			if (IsOkToStream()) return;
			Utils.DisplayInfo("You may experience performance deterioration since CPU Usage is too high at this time.");
		}

		static double GetCpuUsage()
		{
			if (_cpuCounter == null)
			{
				_cpuCounter = new PerformanceCounter
				{
					CategoryName = "Processor",
					CounterName = "% Processor Time",
					InstanceName = "_Total"
				};
			}

			// The counter's first NextValue reading is 0, since a rate needs two readings.
			return _cpuCounter.NextValue();
		}
	}

}
