using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using ALROLIO.HW.Data;
using ALROLIO.Versioning;
using Microsoft.Win32;
using UsbDriverCheck;

namespace ALROLIO.HW.Data
{
	public class Channel
	{
		public byte ChannelId { get; set; }

		public override string ToString() => ChannelId.ToString();
	}

	public class Dongle
	{
		public AppVersion Version { get; set; }
		public string AdapterVersion { get; set; }
	}
}

namespace ALROLIO.HW
{
	public interface IHardwareEntry
	{
		Dongle DonglePlugged { get; }
		IList<Channel> Channels { get; }
		void LoadAdapters();
		bool IsUsbDonglePlugged();
		AppVersion GetCurrentVersionFromUsb();
	}

	/// <summary>
	/// The USB-serial radio adapter and the dongle behind it, which holds the licensed edition.
	/// </summary>
	public class HardwareEntry : IHardwareEntry
	{
		private const string AdapterEnumKey = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303";
		private const string OnlineEnumKey = @"SYSTEM\CurrentControlSet\Services\serenum\Enum";
		private const int ChannelsCount = 16;
		private const int ReplyTimeout = 1000;

		public Dongle DonglePlugged { get; private set; }

		public IList<Channel> Channels { get; } =
			Enumerable.Range(1, ChannelsCount).Select(i => new Channel { ChannelId = (byte)i }).ToList();

		/// <summary>
		/// Looks for the adapter and asks the dongle through its COM port for its edition and the
		/// adapter version. No adapter, a failure or no answer all mean no dongle.
		/// </summary>
		public void LoadAdapters()
		{
			DonglePlugged = null;
			if (!new RegCheck().GetAllConnectedAdapters())
				return;
			try
			{
				using (var port = new SerialPort(GetPortName()) { ReadTimeout = ReplyTimeout, WriteTimeout = ReplyTimeout })
				{
					port.Open();
					port.WriteLine("VERSION?");
					// The reply is "<edition>;<adapter version>".
					var reply = port.ReadLine().Trim().Split(';');
					DonglePlugged = new Dongle
					{
						Version = (AppVersion)Enum.Parse(typeof(AppVersion), reply[0]),
						AdapterVersion = reply[1]
					};
				}
			}
			catch (Exception)
			{
				// no answer: no dongle
			}
		}

		public bool IsUsbDonglePlugged() => DonglePlugged != null;

		public AppVersion GetCurrentVersionFromUsb()
		{
			if (DonglePlugged == null)
				throw new InvalidOperationException("No USB dongle is plugged in.");
			return DonglePlugged.Version;
		}

		/// <summary>
		/// The port of the first instance that serenum lists as online, matched as
		/// RegCheck.GetAllConnectedAdapters matches them: Windows keeps the keys of adapters that
		/// were plugged in before, with their ports.
		/// </summary>
		private static string GetPortName()
		{
			using (var devices = Registry.LocalMachine.OpenSubKey(AdapterEnumKey))
			using (var online = Registry.LocalMachine.OpenSubKey(OnlineEnumKey))
				for (var i = 0; online.GetValue(i.ToString()) is string instance; i++)
					foreach (var device in devices.GetSubKeyNames().Where(instance.EndsWith))
						using (var parameters = devices.OpenSubKey(device + @"\Device Parameters"))
							if (parameters?.GetValue("PortName") is string portName)
								return portName;
			throw new InvalidOperationException("The adapter has no COM port.");
		}
	}
}
