/*
 * Exposes read-only device facts taken from Unity's SystemInfo, and CompleteProfile gathers them
 * into one string dictionary. The lifecycle methods do nothing.
 */
using Braravex.SUG;
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Braravex.SUG{
	public class DeviceIdentificationSystem : ISystem
	{
		public void Tick () {
			
		}
		
		public void PostInitialize () {
			
		}
		public void Reset() {
		}

		/// <summary>
		/// A constant string. No device-specific value is read here, so every device reports the
		/// same identifier.
		/// </summary>
		public string DeviceUniqueIdentifier { get { return "NO PERMISSION TO GET UID"; } }

		public string DeviceModel { get { return SystemInfo.deviceModel; } }

		public string DeviceName { get { return SystemInfo.deviceName; } }

		/// <summary>
		/// SystemInfo.deviceType tells handheld, console, desktop or unknown apart.
		/// </summary>
		public DeviceType DeviceType { get { return SystemInfo.deviceType; } }

		public string OperatingSystem { get { return SystemInfo.operatingSystem; } }

		public string ProcessorType { get { return SystemInfo.processorType; } }

		public bool SupportsAccelerometer { get { return SystemInfo.supportsAccelerometer; } }

		public bool SupportsGyroscope { get { return SystemInfo.supportsGyroscope; } }

		public bool SupportsLocationService { get { return SystemInfo.supportsLocationService; } }

		public int SystemMemorySize { get { return SystemInfo.systemMemorySize; } }

		/// <summary>
		/// Builds a new dictionary on every access, keyed by property name. Non-string values
		/// become text through ToString, eg. a SystemMemorySize of 3072 becomes "3072" and a bool
		/// becomes "True" or "False".
		/// </summary>
		public Dictionary<string, string> CompleteProfile { get {
				var dictionary = new Dictionary<string, string>();
				dictionary.Add("DeviceUniqueIdentifier", DeviceUniqueIdentifier);
				dictionary.Add("DeviceModel", DeviceModel);
				dictionary.Add("DeviceName", DeviceName);
				dictionary.Add("DeviceType", DeviceType.ToString());
				dictionary.Add("OperatingSystem", OperatingSystem);
				dictionary.Add("ProcessorType", ProcessorType);
				dictionary.Add("SupportsAccelerometer", SupportsAccelerometer.ToString());
				dictionary.Add("SupportsGyroscope", SupportsGyroscope.ToString());
				dictionary.Add("SupportsLocationService", SupportsLocationService.ToString());
				dictionary.Add("SystemMemorySize", SystemMemorySize.ToString());
				return dictionary;
			}
		}
	}
}
