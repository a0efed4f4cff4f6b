using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace CSService
{
	public class Service1 : System.ServiceProcess.ServiceBase
	{
		private System.ComponentModel.Container components = null;
		private ForNotifyIcon nIcon = null;
		private ManualResetEvent m_shutdownEvent = null;
		/// <summary>
		/// Once true, it stays true, so the worker loop cannot run again.
		/// </summary>
		private Boolean Signaled = false;
		private Thread m_thread = null;

		public Service1()
		{
			this.InitializeComponent();
		}
		
		// The main entry point for the process
		static void Main()
		{
			System.ServiceProcess.ServiceBase[] ServicesToRun;
	
			ServicesToRun = new System.ServiceProcess.ServiceBase[] { new Service1() };

			//Launch Service
			System.ServiceProcess.ServiceBase.Run(ServicesToRun);
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ServiceName = "CSService";
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void OnStart(string[] args)
		{
			ThreadStart ts = new ThreadStart(this.ServiceMain);
			
			// The event is created before the thread starts because ServiceMain reads it straight
			// away.
			m_shutdownEvent = new ManualResetEvent(false);
			m_thread = new Thread(ts);
			m_thread.Start();
		}
		
		protected void ServiceMain()
		{
			this.nIcon = new ForNotifyIcon();
			// i runs from 0 to 60, so there are up to 61 passes of about one second each, roughly
			// a minute, ending on the pass after Stop sets the event or Quit is chosen from the menu.
			for(int i = 0; (Signaled == false) && (this.nIcon.Quitting == false) && (i <= 60); i++)
			{
				Signaled = this.m_shutdownEvent.WaitOne(1, true); 			
				Application.DoEvents();
				Thread.Sleep(new TimeSpan(0, 0, 1)); 
			}
			this.nIcon.Dispose();
			// Under Mono the icon leaves the tray only when messages are pumped after Dispose.
			Application.DoEvents();
		}

		protected override void OnStop()
		{
			m_shutdownEvent.Set();
			// Waits at most 10 seconds; the worker checks the event about once a second.
			m_thread.Join(10000);
		}
	}
}
