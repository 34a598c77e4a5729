using System;
using ALROLIO.HW;
using Microsoft.Win32;
using Xunit;

namespace ALROLIO.Common.Tests
{
	public class HardwareEntryTests
	{
		private const string Device = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303\5&1a2b3c4d&0&1";
		private const string Online = @"SYSTEM\CurrentControlSet\Services\serenum\Enum";

		/// <summary>
		/// With no adapter, or an adapter whose port gives no answer, there is no dongle and so no
		/// edition; the channels are offered all the same.
		/// </summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void NoDongle_NoVersion(bool adapterPresent)
		{
			if (adapterPresent)
			{
				using (var parameters = Registry.LocalMachine.CreateSubKey(Device + @"\Device Parameters"))
					parameters.SetValue("PortName", "COM250");
				using (var online = Registry.LocalMachine.CreateSubKey(Online))
					online.SetValue("0", @"USB\Vid_067b&Pid_2303\5&1a2b3c4d&0&1");
			}
			try
			{
				var entry = new HardwareEntry();
				entry.LoadAdapters();

				Assert.False(entry.IsUsbDonglePlugged());
				Assert.Null(entry.DonglePlugged);
				Assert.Throws<InvalidOperationException>(() => entry.GetCurrentVersionFromUsb());
				Assert.Equal(1, entry.Channels[0].ChannelId);
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(Device, false);
				using (var online = Registry.LocalMachine.OpenSubKey(Online, true))
					online?.DeleteValue("0", false);
			}
		}
	}
}
