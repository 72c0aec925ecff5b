/*
 * Integration tests for NorthManager.GetCustomers and ClientAPP. SqlServerStandIn, shared by every
 * test of CustomersTests through IClassFixture, writes a two-row Customers table to a fresh temp
 * folder and runs the SqlServer process over it. The first test checks the DataSet's name, columns
 * and rows. The second deletes the table file to force a fault and restores it afterwards. The
 * third starts ServerApp under mono and reads the grid that MainScreen fills.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Windows.Forms;
using ClientAPP;
using RemoteLib;
using Xunit;

namespace RemoteTests
{
    /// <summary>
    /// Runs the SQL Server stand-in (stubs/SqlServer) on this test's own Northwind Customers table.
    /// Needs the Kerberos realm of stubs/SqlServer/realm.sh (KRB5_CONFIG), and for ClientAPP a display.
    /// </summary>
    public class SqlServerStandIn : IDisposable
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../.."));
        /// <summary>
        /// A new Guid per fixture instance gives each run its own folder, so concurrent runs never
        /// share the table file.
        /// </summary>
        public readonly string CustomersFile = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid(), "Northwind", "Customers.tsv");
        private readonly Process process;

        public SqlServerStandIn()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CustomersFile));
            WriteCustomers();
            // The process gets the folder above Northwind, which is the per-instance temp folder.
            process = Start("dotnet", "\"" + Path.Combine(Root, "stubs/SqlServer/bin/SqlServer.dll") + "\" \"" + Path.GetDirectoryName(Path.GetDirectoryName(CustomersFile)) + "\"");
            // Blocks until the process prints its first line; null means its output closed first,
            // so this is taken as a failed start.
            if (process.StandardOutput.ReadLine() == null)
                throw new InvalidOperationException("The SQL Server stand-in did not start.");
        }

        public void WriteCustomers()
        {
            // Tab-separated with a header row; the second row's empty last field is what the first
            // test expects back as DBNull.
            File.WriteAllText(CustomersFile, "CustomerID\tCompanyName\tContactName\tContactTitle\n" +
                "ALFKI\tAlfreds Futterkiste\tMaria Anders\tSales Representative\nBOLID\tBólido Comidas\tMartín Sommer\t\n");
        }

        public static Process Start(string program, string arguments)
        {
            // Redirecting the streams needs UseShellExecute false; callers read stdout for a
            // readiness line, and ServerApp is stopped through stdin.
            return Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
        }

        public void Dispose()
        {
            process.Kill();
        }
    }

    public class CustomersTests : IClassFixture<SqlServerStandIn>
    {
        private readonly SqlServerStandIn standIn;

        public CustomersTests(SqlServerStandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void GetCustomersGivesTheCustomersTable()
        {
            DataSet set = new NorthManager().GetCustomers();

            Assert.Equal("CustomersSet", set.DataSetName);
            DataTable table = Assert.Single(set.Tables.Cast<DataTable>());
            Assert.Equal(new[] { "CustomerID", "CompanyName", "ContactName", "ContactTitle" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "ALFKI", "Alfreds Futterkiste", "Maria Anders", "Sales Representative" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "BOLID", "Bólido Comidas", "Martín Sommer", DBNull.Value }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void SqlErrorBecomesTabloAdiFault()
        {
            // The fixture is shared, so the file is written again in finally; otherwise later
            // tests in this class would find no table.
            File.Delete(standIn.CustomersFile);
            try
            {
                var fault = Assert.Throws<FaultException<TabloAdiFault>>(() => new NorthManager().GetCustomers());

                Assert.Equal("TabloAdi", fault.Detail.FaultCode);
                Assert.Contains("Invalid object name 'Customers'.", fault.Detail.Message);
                Assert.Equal("Tablo adı yanlış", fault.Detail.Reason);
            }
            finally
            {
                standIn.WriteCustomers();
            }
        }

        [Fact]
        public void ClientAppShowsTheUserDetailsThatServerAppServes()
        {
            Process server = SqlServerStandIn.Start("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerApp.exe") + "\"");
            try
            {
                // Waits for ServerApp's first console line, which it prints only after the channel
                // and service are registered.
                server.StandardOutput.ReadLine();
                MainScreen screen = new MainScreen();
                // A failure opens a modal message box inside Show: close it so the test fails, not hangs.
                var timer = new Timer { Interval = 20000, Enabled = true };
                // A WinForms timer ticks only on the UI thread while a message loop pumps, as a
                // modal box's loop does; after 20 seconds it closes every form but the screen.
                timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(form => form != screen).ToList().ForEach(form => form.Close());
                screen.Show();
                timer.Dispose();

                // UserGrid is private, so it is read by reflection.
                var grid = (DataGrid)typeof(MainScreen).GetField("UserGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
                var table = Assert.IsType<DataTable>(grid.DataSource);
                Assert.Equal(new[] { "ALFKI", "BOLID" }, table.Rows.Cast<DataRow>().Select(row => row["CustomerID"]));
                screen.Close();
            }
            finally
            {
                // Sends the line that ServerApp's Console.ReadLine waits for, so Main returns and
                // the process exits.
                server.StandardInput.WriteLine();
                server.WaitForExit();
            }
        }
    }
}
