// Stand-in for Microsoft SQL Server: the archive database that ReportCreater (ArchiveDb, BOMUpdateDb through
// DbAccessor) and ReportWizard (ArchiveDb) read with System.Data.SqlClient, and the update server's database.
// A small TDS 7.4 server on 127.0.0.1 that answers from a SQLite file (Microsoft.Data.Sqlite), rewriting the
// T-SQL the suite sends (SqlRewriter.cs). The schemas it stands in for are archive_db.sql and update_db.sql.
//
//   dotnet SqlServerStandIn.dll [--port N] [--db [Catalog=]file.db]... [--user U] [--password P]
//                               [--init [Catalog=]file.sql]... [--verbose]
//
// Settings may also come from SQLSTANDIN_PORT, SQLSTANDIN_DB, SQLSTANDIN_USER, SQLSTANDIN_PASSWORD.
// --port 0 takes a free port. --db without a catalog serves every catalog name; --init runs a .sql file (T-SQL
// as the suite writes it, rewritten the same way) on that database before serving, creating the file.
// Prints "ready 127.0.0.1:PORT" on standard output once it listens.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Settings settings;
            try
            {
                settings = Settings.Parse(args);
                settings.RunInitScripts();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine("usage: SqlServerStandIn [--port N] [--db [Catalog=]file.db]... --user U --password P [--init [Catalog=]file.sql]... [--verbose]");
                return 1;
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, settings.Port);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Console.WriteLine("ready 127.0.0.1:{0}", port);
            Console.Out.Flush();

            int count = 0;
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                TdsConnection connection = new TdsConnection(client, settings, Interlocked.Increment(ref count));
                Thread thread = new Thread(connection.Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }
    }
}
