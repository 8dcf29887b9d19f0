// Stand-in for the Unity engine's WWW (plain: a real HTTP(S) request through HttpClient, GET or POST; the
// result becomes visible at the start of a frame, as Unity updates it between frames).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		// HTTPS as a device checks it: a certificate valid for the host and trusted by the system, or the
		// one the host trusts (Host.trustedCertificate).
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler {
			SslOptions = { RemoteCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None
				|| (errors == SslPolicyErrors.RemoteCertificateChainErrors && certificate != null && Host.trustedCertificate != null
					&& certificate.GetCertHashString() == Host.trustedCertificate.GetCertHashString()) }
		});
		static readonly object gate = new object();
		static readonly List<WWW> active = new List<WWW>();   // not yet seen by the main thread
		static int inFlight;

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		byte[] m_Bytes = new byte[0];
		string m_Error;
		bool m_Finished;      // set by the request (any thread), under gate
		bool m_Seen;          // what the game sees (main thread)

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage req;
			try {
				req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null) {
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers) {
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) {
							if (req.Content != null) {
								req.Content.Headers.Remove("Content-Type");
								req.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
							}
						} else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
			} catch (Exception e) {
				lock (gate) { inFlight++; active.Add(this); }
				Complete(null, e.Message);
				return;
			}
			lock (gate) { inFlight++; active.Add(this); }
			Task.Run(() => Send(req));
		}

		async Task Send(HttpRequestMessage req)
		{
			try {
				using (HttpResponseMessage resp = await client.SendAsync(req, cancel.Token).ConfigureAwait(false)) {
					byte[] body = await resp.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
					Complete(body, resp.IsSuccessStatusCode ? null : (int)resp.StatusCode + " " + resp.ReasonPhrase);
				}
			} catch (Exception e) {
				Complete(null, e is OperationCanceledException ? "Aborted" : e.Message);
			} finally {
				req.Dispose();
			}
		}

		void Complete(byte[] body, string error)
		{
			lock (gate) {
				if (m_Finished) return;
				if (body != null) m_Bytes = body;
				m_Error = error;
				m_Finished = true;
				inFlight--;
				Monitor.PulseAll(gate);
			}
		}

		// Host.Frame: wait up to the frame's time for the requests in flight, then publish the finished ones.
		internal static void WaitForRequests(float seconds)
		{
			lock (gate) {
				DateTime end = DateTime.UtcNow.AddSeconds(seconds);
				while (inFlight > 0) {
					TimeSpan left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero) break;
					Monitor.Wait(gate, left);
				}
				for (int i = active.Count - 1; i >= 0; i--) {
					if (!active[i].m_Finished) continue;
					active[i].m_Seen = true;
					active.RemoveAt(i);
				}
			}
		}

		internal static void AbortAll()
		{
			WWW[] all;
			lock (gate) all = active.ToArray();
			foreach (WWW w in all) w.Dispose();
			lock (gate) active.Clear();
		}

		// Inside a frame the result shows from the next frame on; outside frames (host code) at once.
		public bool isDone {
			get {
				if (!m_Seen && !Engine.inFrame) {
					lock (gate) {
						if (m_Finished) { m_Seen = true; active.Remove(this); }
					}
				}
				return m_Seen;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }

		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }

		public string text {
			get {
				if (!isDone) return "";
				string s = Encoding.UTF8.GetString(m_Bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public string error { get { return isDone ? m_Error : null; } }

		public void Dispose()
		{
			bool running;
			lock (gate) running = !m_Finished;
			if (running) {
				cancel.Cancel();
				Complete(null, "Aborted");
			}
		}
	}
}
