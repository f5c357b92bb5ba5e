// Stand-in for SQL Server: listens on loopback and serves each TDS connection on its own thread.
// Usage: SqlServer [port (default 1433)] [data folder (default ./data)]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            string dataFolder = Path.GetFullPath(args.Length > 1 ? args[1] : "data");
            Catalog catalog = new Catalog(dataFolder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", data in " + dataFolder);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new TdsSession(client, catalog).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
