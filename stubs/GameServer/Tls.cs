// Part of the plain stand-in for the game's server: the port the game calls, HTTPS and HTTP on one
// port. Client and DebugAPI send their messages over HTTPS; the asset bundles come over HTTP. A
// connection whose first byte opens a TLS handshake is decrypted with the stand-in's own certificate
// (self-signed for 127.0.0.1, made at start); each connection is passed on to the HttpListener in
// Server.cs.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The stand-in's certificate: a host trusts it as a device trusts its server's.</summary>
		public X509Certificate2 Certificate { get; private set; }
		/// <summary>Where the command line writes the certificate, for a host in another process.</summary>
		public static readonly string CertificateFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "gameserver.cer");

		TcpListener front;
		int innerPort, innerTlsPort;

		void ListenFront(int port)
		{
			using (ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256)) {
				CertificateRequest request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
				SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
				names.AddIpAddress(IPAddress.Loopback);
				request.CertificateExtensions.Add(names.Build());
				using (X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
					Certificate = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pkcs12), null);
			}
			front = new TcpListener(IPAddress.Loopback, port);
			front.Start();
			Port = ((IPEndPoint)front.LocalEndpoint).Port;
			Thread thread = new Thread(Front) { IsBackground = true, Name = "GameServer front" };
			thread.Start(front);
		}

		void Front(object state)
		{
			TcpListener l = (TcpListener)state;
			while (true) {
				Socket socket;
				try { socket = l.AcceptSocket(); }
				catch (Exception) { break; }
				Task.Run(() => Pass(socket));
			}
		}

		async Task Pass(Socket socket)
		{
			Stream client = new NetworkStream(socket, true);
			try {
				byte[] first = new byte[1];
				bool tls = await socket.ReceiveAsync(new ArraySegment<byte>(first), SocketFlags.Peek) == 1 && first[0] == 0x16;
				if (tls) {
					SslStream secure = new SslStream(client);
					client = secure;
					await secure.AuthenticateAsServerAsync(Certificate);
				}
				using (TcpClient inner = new TcpClient()) {
					await inner.ConnectAsync(IPAddress.Loopback, tls ? innerTlsPort : innerPort);
					NetworkStream stream = inner.GetStream();
					await Task.WhenAny(client.CopyToAsync(stream), stream.CopyToAsync(client));
				}
			}
			catch (Exception) { }
			finally { client.Dispose(); }
		}
	}
}
