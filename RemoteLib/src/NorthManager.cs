/*
 * Serves the Customers table of the local Northwind database as a DataSet, both to
 * service-contract callers and to remoting callers through listUserDetails, which only delegates.
 * SQL errors are written to the console and rethrown as a typed fault.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ServiceModel;

namespace RemoteLib
{
    public class NorthManager : MarshalByRefObject, INorthwind, BrokerInterface.IUserManager
    {
        public DataSet listUserDetails()
        {
            return GetCustomers();
        }

        public DataSet GetCustomers()
        {
            DataSet ds = null;
            SqlConnection baglanti = null;
            try
            {
                baglanti = new SqlConnection("data source=.;database=Northwind;integrated security=SSPI");
                SqlDataAdapter da = new SqlDataAdapter("Select CustomerID,CompanyName,ContactName,ContactTitle From Customers", baglanti);
                ds = new DataSet("CustomersSet");
                // Fill opens the closed connection itself and closes it again after reading.
                da.Fill(ds);
            }
            catch (SqlException ex)
            {
                Console.WriteLine(ex.Message);
                TabloAdiFault fault = new
                    TabloAdiFault("TabloAdi", ex.Message, "Tablo adı yanlış");
                throw new FaultException<TabloAdiFault>(fault);
            }
            finally
            {
                baglanti.Close();
            }
            return ds;
        }
    }
}
