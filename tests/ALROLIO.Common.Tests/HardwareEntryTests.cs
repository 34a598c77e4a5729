using System;
using System.IO;
using System.Runtime.InteropServices;
using ALROLIO.HW;
using Microsoft.Win32;
using Xunit;

namespace ALROLIO.Common.Tests
{
	public class HardwareEntryTests
	{
		private const string Device = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303\5&1a2b3c4d&0&1";
		private const string Online = @"SYSTEM\CurrentControlSet\Services\serenum\Enum";
		private const string OtherDevice = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303\5&2b3c4d5e&0&2";
		// inotify's IN_NONBLOCK and IN_OPEN
		private const int NonBlocking = 0x800;
		private const uint FileOpened = 0x20;

		[DllImport("libc")]
		private static extern int inotify_init1(int flags);

		[DllImport("libc")]
		private static extern int inotify_add_watch(int fd, string path, uint mask);

		[DllImport("libc")]
		private static extern int read(int fd, byte[] buffer, int count);

		[DllImport("libc")]
		private static extern int close(int fd);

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

		/// <summary>
		/// Windows keeps the key and port of an adapter that was plugged in before: the dongle is
		/// asked on the port of the instance that serenum lists as online. The ports are files here,
		/// and the system reports which one is opened.
		/// </summary>
		[Fact]
		public void LoadAdapters_AsksOnPortOfOnlineInstance()
		{
			var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "alrolio-ports-" + Guid.NewGuid())).FullName;
			File.WriteAllText(Path.Combine(folder, "COM3"), "");
			File.WriteAllText(Path.Combine(folder, "COM7"), "");
			var watch = inotify_init1(NonBlocking);
			inotify_add_watch(watch, Path.Combine(folder, "COM7"), FileOpened);
			using (var parameters = Registry.LocalMachine.CreateSubKey(OtherDevice + @"\Device Parameters"))
				parameters.SetValue("PortName", Path.Combine(folder, "COM3"));
			using (var parameters = Registry.LocalMachine.CreateSubKey(Device + @"\Device Parameters"))
				parameters.SetValue("PortName", Path.Combine(folder, "COM7"));
			using (var online = Registry.LocalMachine.CreateSubKey(Online))
				online.SetValue("0", @"USB\Vid_067b&Pid_2303\5&1a2b3c4d&0&1");
			try
			{
				new HardwareEntry().LoadAdapters();

				Assert.True(read(watch, new byte[256], 256) > 0);
			}
			finally
			{
				close(watch);
				Directory.Delete(folder, true);
				Registry.LocalMachine.DeleteSubKeyTree(Device, false);
				Registry.LocalMachine.DeleteSubKeyTree(OtherDevice, false);
				using (var online = Registry.LocalMachine.OpenSubKey(Online, true))
					online.DeleteValue("0", false);
			}
		}
	}
}
