using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace ClientAPP
{
	/// <summary>
	/// Summary description for MainScreen.
	/// </summary>
	public class MainScreen : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid UserGrid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainScreen()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base form must be disposed whether or not managed cleanup ran.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.UserGrid = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.UserGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// UserGrid
			// 
			this.UserGrid.DataMember = "";
			this.UserGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.UserGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.UserGrid.Location = new System.Drawing.Point(0, 0);
			this.UserGrid.Name = "UserGrid";
			this.UserGrid.Size = new System.Drawing.Size(292, 266);
			this.UserGrid.TabIndex = 0;
			// 
			// MainScreen
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.UserGrid);
			this.Name = "MainScreen";
			this.Text = "ClientAPP";
			this.Load += new System.EventHandler(this.MainScreen_Load);
			((System.ComponentModel.ISupportInitialize)(this.UserGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainScreen());
		}

		private void MainScreen_Load(object sender, System.EventArgs e)
		{
			// Any failure, including a returned DataSet with no tables, only shows its message,
			// and the grid stays empty.
			try
			{
				string obj=""; 
				DataSet dset = null;

				obj = "tcp://localhost:4820/";
	
				TcpChannel channel=new TcpChannel();
				// Registering a second TCP channel with the default name throws, so this must run
				// only once per process.
				ChannelServices.RegisterChannel(channel);			
			    BrokerInterface.IUserManager broker_obj=(BrokerInterface.IUserManager)Activator.GetObject(typeof(BrokerInterface.IUserManager),obj+"UserDetails");
				
				//Calling the Remote Method which returns a DataSet      
				dset=broker_obj.listUserDetails(); 
				
				//Binding the result to a DataGrid
				this.UserGrid.DataSource=dset.Tables[0];
				
			}
			catch(Exception ex)
			{
				//Showing the Errors 
				MessageBox.Show(ex.Message);
			}
		}
	}
}
