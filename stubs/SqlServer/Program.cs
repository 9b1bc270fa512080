// A stand-in for Microsoft SQL Server for this project's runs and tests (not a product): a TDS server on
// 127.0.0.1 that runs the client's T-SQL on a SQLite database file.
//   usage: dotnet SqlServer.dll <port> <database file> <schema.sql>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStub {
    static class Program {
        static int Main(string[] args) {
            if (args.Length != 3 || !int.TryParse(args[0], out int port)) {
                Console.Error.WriteLine("usage: SqlServer <port> <database file> <schema.sql>");
                return 2;
            }
            string dbFile = args[1], schemaFile = args[2];
            bool fresh = !File.Exists(dbFile);
            var engine = new Engine(dbFile);
            if (fresh) {
                // The schema's batches are separated by lines holding only GO.
                foreach (string batch in Regex.Split(File.ReadAllText(schemaFile), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase)) {
                    engine.ExecuteBatch(batch, null, out SqlErr err);
                    if (err != null) {
                        Console.Error.WriteLine("schema error " + err.Number + ": " + err.Message + "\n" + batch.Trim());
                        File.Delete(dbFile); // so that the next start loads the schema again
                        return 1;
                    }
                }
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            Console.Out.Flush();
            int next = 51;
            while (true) {
                TcpClient client = listener.AcceptTcpClient();
                int spid = next++;
                new Thread(() => {
                    try {
                        client.NoDelay = true;
                        using (client) new TdsConnection(client.GetStream(), engine, spid).Serve();
                    } catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) {
                        // the client went away
                    } catch (Exception e) {
                        Console.Error.WriteLine("connection " + spid + ": " + e);
                    }
                }) { IsBackground = true }.Start();
            }
        }
    }
}
