// Stand-in for the app's back end: an HTTP proxy on 127.0.0.1 that answers the app's six API hosts (http, and https through CONNECT + TLS).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace VelsavoServer
{
	/// <summary>
	/// The device reaches it as its proxy (WebRequest.DefaultWebProxy = server.Proxy) and trusts the CA it makes
	/// (server.TrustOnDevice()). Each Start listens on a free port. Given a state file, the state is read from it
	/// (if it is there) and written to it after each handled call, so it outlives a start; without one it lives in memory.
	/// </summary>
	public class Server
	{
		public static readonly string[] Hosts = { "mobile.appservice.example", "mobile.velsavo.com", "mobile.example", "mobile.velsavo.example", "api.backend.example", "app-service.example" };
		static readonly Dictionary<string, MethodInfo> handlers = typeof(Api).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
			.ToDictionary(m => m.Name, StringComparer.OrdinalIgnoreCase);
		static readonly X509Certificate2Collection trusted = new X509Certificate2Collection();
		readonly X509Certificate2 leaf;
		readonly List<TcpClient> open = new List<TcpClient>();
		readonly string stateFile;
		TcpListener listener;

		/// <summary>The state the answers are built from (seeded from seed.json, or read from the state file).</summary>
		public Api Api { get; }
		public int Port { get; private set; }
		/// <summary>The CA that signed the server's certificate (public part only).</summary>
		public X509Certificate2 CaCertificate { get; }
		public WebProxy Proxy => new WebProxy("http://127.0.0.1:" + Port);

		public Server(string stateFile = null)
		{
			this.stateFile = stateFile;
			Api = new Api(State.Load(stateFile));
			var now = DateTimeOffset.UtcNow;
			using var caKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
			var caReq = new CertificateRequest("CN=Velsavo server stand-in CA", caKey, HashAlgorithmName.SHA256);
			caReq.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
			caReq.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
			caReq.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(caReq.PublicKey, false));
			using var ca = caReq.CreateSelfSigned(now.AddDays(-1), now.AddYears(1));
			CaCertificate = X509CertificateLoader.LoadCertificate(ca.RawData);
			var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
			var req = new CertificateRequest("CN=" + Hosts[2], key, HashAlgorithmName.SHA256);
			var san = new SubjectAlternativeNameBuilder();
			foreach (var h in Hosts)
				san.AddDnsName(h);
			req.CertificateExtensions.Add(san.Build());
			req.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
			req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
			req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
			req.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));
			leaf = req.Create(ca, now.AddDays(-1), now.AddDays(90), RandomNumberGenerator.GetBytes(8)).CopyWithPrivateKey(key);
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			var l = listener;
			new Thread(() => Accept(l)) { IsBackground = true, Name = "VelsavoServer" }.Start();
		}

		public void Stop()
		{
			listener?.Stop();
			listener = null;
			lock (open)
				open.ForEach(c => c.Close());
		}

		/// <summary>
		/// Installs this server's CA on the device, as a user installs a certificate on a phone: a TLS peer is
		/// accepted when the system trusts it, or when its chain builds to an installed CA and the name matches.
		/// </summary>
		public void TrustOnDevice()
		{
			lock (trusted)
				trusted.Add(CaCertificate);
			ServicePointManager.ServerCertificateValidationCallback = Validate;
		}

		static bool Validate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
		{
			if (errors != SslPolicyErrors.RemoteCertificateChainErrors || !(cert is X509Certificate2 c2))
				return errors == SslPolicyErrors.None;
			using var own = new X509Chain();
			own.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
			own.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
			lock (trusted)
				own.ChainPolicy.CustomTrustStore.AddRange(trusted);
			return own.Build(c2);
		}

		void Accept(TcpListener l)
		{
			try {
				while (true) {
					var c = l.AcceptTcpClient();
					lock (open)
						open.Add(c);
					new Thread(() => Serve(c)) { IsBackground = true, Name = "VelsavoServer connection" }.Start();
				}
			} catch (SocketException) {
			} catch (ObjectDisposedException) {
			}
		}

		void Serve(TcpClient c)
		{
			Stream s = c.GetStream();
			Stream inp = new BufferedStream(s);
			string tunnel = null;
			try {
				for (string line; !string.IsNullOrEmpty(line = ReadLine(inp));) {
					var start = line.Split(' ');
					var head = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					for (string h; !string.IsNullOrEmpty(h = ReadLine(inp));) {
						int i = h.IndexOf(':');
						if (i > 0)
							head[h.Substring(0, i).Trim()] = h.Substring(i + 1).Trim();
					}
					if (start[0] == "CONNECT") {
						tunnel = start[1].Split(':')[0];
						if (!Hosts.Contains(tunnel)) {
							Write(s, 502, "text/plain", Encoding.UTF8.GetBytes("Unknown host " + tunnel), true);
							return;
						}
						Send(s, "HTTP/1.1 200 Connection established\r\n\r\n");
						var ssl = new SslStream(s);
						ssl.AuthenticateAsServer(leaf);
						s = ssl;
						inp = new BufferedStream(ssl);
						continue;
					}
					var url = new Uri(start[1].StartsWith("/") ? (tunnel != null ? "https://" + tunnel : "http://" + head["Host"]) + start[1] : start[1]);
					if (head.TryGetValue("Expect", out var expect) && expect.Contains("100"))
						Send(s, "HTTP/1.1 100 Continue\r\n\r\n");
					var body = ReadBody(inp, head);
					bool close = "close".Equals(head.GetValueOrDefault("Connection") ?? head.GetValueOrDefault("Proxy-Connection"), StringComparison.OrdinalIgnoreCase);
					Answer(s, new Req(start[0], url, head, body), close);
					if (close)
						return;
				}
			} catch (Exception e) {
				if (!(e is IOException || e is ObjectDisposedException))
					Console.Error.WriteLine("VelsavoServer: connection ended: " + e.Message);
			} finally {
				lock (open)
					open.Remove(c);
				c.Close();
			}
		}

		void Answer(Stream s, Req r, bool close)
		{
			string type = "application/json; charset=utf-8";
			byte[] data;
			var path = r.Url.AbsolutePath;
			if (!Hosts.Contains(r.Url.Host)) {
				r.Status = 404;
				data = Encoding.UTF8.GetBytes("No such host: " + r.Url.Host);
			} else if (path.StartsWith("/Photos/", StringComparison.OrdinalIgnoreCase)) {
				lock (Api)
					data = Api.PhotoBytes(r.Name, out type);
			} else if (path.StartsWith("/MobileAppServices/", StringComparison.OrdinalIgnoreCase) && path.EndsWith(".ashx", StringComparison.OrdinalIgnoreCase) && handlers.TryGetValue(r.Name, out var h)) {
				object result;
				try {
					lock (Api) {
						r.User = Api.FindUser(r);
						result = h.Invoke(Api, new object[] { r });
						if (stateFile != null)
							Api.S.Save(stateFile);
					}
				} catch (TargetInvocationException e) {
					Console.Error.WriteLine("VelsavoServer: " + r.Url + ": " + e.InnerException);
					r.Status = 500;
					result = new { success = false, errorMessage = e.InnerException?.Message };
				}
				data = Encoding.UTF8.GetBytes(result as string ?? JsonConvert.SerializeObject(result));
			} else {
				r.Status = 404;
				data = Encoding.UTF8.GetBytes("Not found: " + path);
			}
			Write(s, r.Status, type, data, close);
		}

		static void Write(Stream s, int status, string type, byte[] data, bool close)
		{
			Send(s, "HTTP/1.1 " + status + " " + (HttpStatusCode)status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + data.Length + "\r\n"
				+ (close ? "Connection: close\r\n" : "") + "\r\n");
			s.Write(data);
			s.Flush();
		}

		static void Send(Stream s, string text)
		{
			s.Write(Encoding.ASCII.GetBytes(text));
			s.Flush();
		}

		static string ReadLine(Stream s)
		{
			var b = new List<byte>();
			int c;
			while ((c = s.ReadByte()) >= 0 && c != '\n')
				b.Add((byte)c);
			return c < 0 && b.Count == 0 ? null : Encoding.UTF8.GetString(b.ToArray()).TrimEnd('\r');
		}

		static byte[] ReadBody(Stream s, Dictionary<string, string> head)
		{
			var m = new MemoryStream();
			if ((head.GetValueOrDefault("Transfer-Encoding") ?? "").Contains("chunked")) {
				for (int n; (n = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16)) > 0; ReadLine(s))
					Copy(s, m, n);
				while (!string.IsNullOrEmpty(ReadLine(s))) {
				}
			} else if (head.TryGetValue("Content-Length", out var length))
				Copy(s, m, int.Parse(length));
			return m.ToArray();
		}

		static void Copy(Stream s, Stream to, int n)
		{
			var b = new byte[n];
			s.ReadExactly(b);
			to.Write(b);
		}
	}
}
