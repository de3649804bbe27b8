// This program is a stand-in for SQL Server, not SQL Server. It speaks the part of the TDS protocol
// that System.Data.SqlClient and EF6 use, and runs the statements it receives on SQLite (Engine*.cs).
// Usage: SqlServerStandIn <port> <dbFile> [<schemaFile>]
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: SqlServerStandIn <port> <dbFile> [<schemaFile>]");
            return 2;
        }
        int port = int.Parse(args[0]);
        IEngine engine = new SqliteEngine(args[1], args.Length > 2 ? args[2] : null);

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        Console.Out.Flush();

        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            var thread = new Thread(() => new TdsConnection(client, engine).Run()) { IsBackground = true };
            thread.Start();
        }
    }
}
