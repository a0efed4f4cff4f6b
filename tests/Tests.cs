/*
 * Checks the service's tray icon through reflection: Host exposes the protected OnStart and
 * OnStop, and the private fields nIcon, m_thread and mmenu are read to test the icon's presence,
 * its menu, and that Quit ends the worker thread.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CSService.Tests
{
	public class Tests
	{
		private class Host : Service1
		{
			public ForNotifyIcon Start()
			{
				this.OnStart(null);
				// nIcon may still be null when OnStart returns, so this polls up to 100 times at
				// 100 ms each.
				for(int i = 0; (Field(typeof(Service1), this, "nIcon") == null) && (i < 100); i++)
				{
					Thread.Sleep(100);
				}
				return (ForNotifyIcon)Field(typeof(Service1), this, "nIcon");
			}
			public void Stop()
			{
				this.OnStop();
			}
		}

		private static Object Field(Type type, Object owner, String name)
		{
			// Only private instance fields are found; a wrong name makes GetField return null, so
			// this line throws.
			return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		[Fact]
		public void TrayIconShowsItsMenuAndRecordsQuit()
		{
			ForNotifyIcon icon = new ForNotifyIcon();
			Assert.True(icon.Present);
			Menu.MenuItemCollection items = ((ContextMenu)Field(typeof(ForNotifyIcon), icon, "mmenu")).MenuItems;
			Assert.Equal(new String[] { "Show", "Quit", "Show Groups", "Restart Monitoring" }, new String[] { items[0].Text, items[1].Text, items[2].Text, items[3].Text });
			Assert.False(icon.Quitting);
			// Index 1 is Quit, per the order asserted above.
			items[1].PerformClick();
			Assert.True(icon.Quitting);
			icon.Dispose();
			Assert.False(icon.Present);
		}

		[Fact]
		public void ServiceShowsTheIconUntilStop()
		{
			Host service = new Host();
			ForNotifyIcon icon = service.Start();
			Assert.True(icon.Present);
			service.Stop();
			Assert.False(((Thread)Field(typeof(Service1), service, "m_thread")).IsAlive);
			Assert.False(icon.Present);
		}

		[Fact]
		public void QuitFromTheMenuEndsTheWorkerBeforeStop()
		{
			Host service = new Host();
			ForNotifyIcon icon = service.Start();
			((ContextMenu)Field(typeof(ForNotifyIcon), icon, "mmenu")).MenuItems[1].PerformClick();
			// Join returns false if the worker is still alive after 5000 ms.
			Assert.True(((Thread)Field(typeof(Service1), service, "m_thread")).Join(5000));
			Assert.False(icon.Present);
			service.Stop();
		}
	}
}
