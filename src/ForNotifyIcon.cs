/*
 * Shows a tray icon with a four-item context menu, loading the icon from app.ico in a folder under
 * the common program files directory, which it creates if absent. Only Quit does anything: it sets
 * a flag that callers poll through Quitting. Present shows or hides the icon, and Dispose hides it
 * and then releases it.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace CSService
{
	public class ForNotifyIcon
	{
		private System.Windows.Forms.NotifyIcon mnotify;
		private System.Windows.Forms.ContextMenu mmenu;
		/// <summary>
		/// Set only by Quit_Click and never cleared, so once true it stays true.
		/// </summary>
		private Boolean _quitting = false;

		public Boolean Quitting
		{ 
			get { return _quitting; }
		}

		public Boolean Present
		{
			get
			{
				return mnotify.Visible;
			}
			set
			{
				mnotify.Visible = value;
			}
		}
		public void Dispose()
		{
			mnotify.Visible = false;
			mnotify.Dispose();
		}
		~ForNotifyIcon()
		{
			Dispose();
		}
		public ForNotifyIcon()
		{
			mmenu = new ContextMenu();
			this.mmenu.MenuItems.Add(0, new MenuItem("Show", new EventHandler(Show_Click)));
			this.mmenu.MenuItems.Add(1, new MenuItem("Quit", new EventHandler(Quit_Click)));
			this.mmenu.MenuItems.Add(2, new MenuItem("Restart Monitoring", new EventHandler(Reset_Click)));
			// Inserting at index 2 again pushes Restart Monitoring to index 3, so the final order
			// is Show, Quit, Show Groups, Restart Monitoring.
			this.mmenu.MenuItems.Add(2, new MenuItem("Show Groups", new EventHandler(Group_Click)));
			
			//Create the Notify class
			this.mnotify = new System.Windows.Forms.NotifyIcon();

			//Set up the tray icon
			string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Dalrarel");
			if (!System.IO.Directory.Exists(dataPath)) 
			{
				System.IO.Directory.CreateDirectory(dataPath);
			}

			string appIconPath = Path.Combine(dataPath, "app.ico");
			this.mnotify.Icon = new System.Drawing.Icon(appIconPath);

			this.mnotify.Text = "I'm melting! I'm melting!";
			this.mnotify.ContextMenu = this.mmenu;

			
			this.mnotify.Visible = true;
		}
		protected void Show_Click(object sender, EventArgs e)
		{
		}
		protected void Quit_Click(object sender, EventArgs e)
		{
			this._quitting = true;
		}
		protected void Reset_Click(object sender, EventArgs e)
		{
		}
		protected void Group_Click(object sender, EventArgs e)
		{
 		}
		
	}
}
