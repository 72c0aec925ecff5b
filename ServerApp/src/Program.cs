/*
 * Publishes NorthManager over .NET Remoting on TCP port 4820 as UserDetails, then blocks on
 * console input so the process keeps serving until a line arrives.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace ServerApp
{
    /// <summary>
    /// Remoting host: serves RemoteLib.NorthManager as "UserDetails" on TCP 4820 for ClientAPP.
    /// </summary>
    class Program
    {
        static void Main()
        {
            ChannelServices.RegisterChannel(new TcpChannel(4820), false);
            // SingleCall makes a new NorthManager for every call, so no state survives between
            // calls.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemoteLib.NorthManager), "UserDetails", WellKnownObjectMode.SingleCall);
            Console.WriteLine("Serving UserDetails on tcp://localhost:4820/UserDetails. Press Enter to stop.");
            Console.ReadLine();
        }
    }
}
