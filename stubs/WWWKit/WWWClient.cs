// Stand-in for the WWWKit HTTP helper: one request through the engine's WWW, with headers, body,
// timeout and the done / fail / disposed callbacks, written from the game's calls.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace WWWKit
{
	public class WWWClient
	{
		public delegate void FinishedDelegate(WWW www);
		public delegate void DisposedDelegate();

		// Done: finished without error. Fail: finished with an error. Disposed: timed out and dropped.
		public FinishedDelegate OnDone;
		public FinishedDelegate OnFail;
		public DisposedDelegate OnDisposed;

		// Seconds to wait for the reply (real time); 0 or less waits without limit.
		public float Timeout { get; set; }

		MonoBehaviour runner;
		string url;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		byte[] entity;

		// The request's coroutine runs on runner.
		public WWWClient(MonoBehaviour runner, string url)
		{
			this.runner = runner;
			this.url = url;
		}

		public void AddHeader(string name, string value)
		{
			headers[name] = value;
		}

		// A body makes the request a POST. A string goes as its UTF-8 bytes.
		public void setEntity(string entity)
		{
			this.entity = Encoding.UTF8.GetBytes(entity);
		}
		public void setEntity(byte[] entity)
		{
			this.entity = entity;
		}

		public void Request()
		{
			runner.StartCoroutine(Run());
		}

		IEnumerator Run()
		{
			WWW www = entity != null ? new WWW(url, entity, headers) : new WWW(url);
			float start = Time.realtimeSinceStartup;
			while (!www.isDone)
			{
				if (Timeout > 0f && Time.realtimeSinceStartup - start >= Timeout)
				{
					www.Dispose();
					if (OnDisposed != null) OnDisposed();
					yield break;
				}
				yield return null;
			}
			if (string.IsNullOrEmpty(www.error))
			{
				if (OnDone != null) OnDone(www);
			}
			else
			{
				if (OnFail != null) OnFail(www);
			}
		}
	}
}
