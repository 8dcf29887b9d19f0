// Part of the plain stand-in for the game's server: the command line (--port N, --data path); it
// writes its certificate to Server.CertificateFile.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 0;
			string data = null;
			for (int i = 0; i + 1 < args.Length; i++) {
				if (args[i] == "--port") port = int.Parse(args[++i]);
				else if (args[i] == "--data") data = args[++i];
			}
			Server server = Server.Start(port, data);
			server.verbose = true;
			Console.WriteLine("GameServer listening on " + server.Address);
			// For the game started in another process (its --server): the certificate its device trusts.
			Directory.CreateDirectory(Path.GetDirectoryName(Server.CertificateFile));
			File.WriteAllBytes(Server.CertificateFile, server.Certificate.Export(X509ContentType.Cert));
			Console.WriteLine("GameServer certificate in " + Server.CertificateFile);
			// Runs until SIGINT/SIGTERM (stdin is not watched: a background `dotnet run` has none).
			ManualResetEventSlim stop = new ManualResetEventSlim();
			using (PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); }))
			using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); })) {
				stop.Wait();
			}
			server.Stop();
			return 0;
		}
	}
}
