using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CSService.Tests
{
	public class Tests
	{
		private static Object Field(Object owner, String name)
		{
			return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		[Fact]
		public void TrayIconShowsItsMenuAndRecordsQuit()
		{
			ForNotifyIcon icon = new ForNotifyIcon();
			Assert.True(icon.Present);
			Menu.MenuItemCollection items = ((ContextMenu)Field(icon, "mmenu")).MenuItems;
			Assert.Equal(new String[] { "Show", "Quit", "Show Groups", "Restart Monitoring" }, new String[] { items[0].Text, items[1].Text, items[2].Text, items[3].Text });
			Assert.False(icon.Quitting);
			items[1].PerformClick();
			Assert.True(icon.Quitting);
			icon.Dispose();
			Assert.False(icon.Present);
		}
	}
}
