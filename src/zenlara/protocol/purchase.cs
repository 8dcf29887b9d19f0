/*
 * Builds and reads the purchase request. Create nests an iOS and an Android purchase under their
 * own keys, skipping either one that is null. Parse runs only after the base parse succeeds. It
 * copies the crystal counts and any platform result objects into fields, and ToString renders
 * them. The result fields hold zero or null until Parse has filled them.
 */
using System.Reflection;

namespace zenlara.protocol
{
	public class purchase : Protocol
	{
		private int beforeMagicCrystal;
		private int afterMagicCrystal;
		public purchase.DistIosPurchaseResult distIosPurchaseResult;
		public purchase.DistAndroidPurchaseResult distAndroidPurchaseResult;
		public purchase() : base("purchase")
		{
		}
		/// <summary>
		/// With no arguments, neither platform purchase block is added to joRequest.
		/// </summary>
		public override bool Create()
		{
			return this.Create(null, null);
		}
		public bool Create(iosPurchase ios, androidPurchase android)
		{
			base.Create();
			if (ios != null)
			{
				this.joRequest.AddField("iosPurchase", ios.CreateJSON());
			}
			if (android != null)
			{
				this.joRequest.AddField("androidPurchase", android.CreateJSON());
			}
			return true;
		}
		/// <summary>
		/// Each top-level field is read only when it is present, so an absent one keeps its
		/// previous value, which is zero on a new instance.
		/// </summary>
		public override bool Parse(JSONObject jsonobj)
		{
			if (base.Parse(jsonobj))
			{
				if (jsonobj.HasField("beforeMagicCrystal"))
				{
					this.beforeMagicCrystal = (int)jsonobj.GetField("beforeMagicCrystal").n;
				}
				if (jsonobj.HasField("afterMagicCrystal"))
				{
					this.afterMagicCrystal = (int)jsonobj.GetField("afterMagicCrystal").n;
				}
				if (jsonobj.HasField("distIosPurchaseResult"))
				{
					JSONObject field = jsonobj.GetField("distIosPurchaseResult");
					// A key that is present but holds JSON null leaves the field as it was, so no
					// empty result object is created.
					if (field != null && !field.IsNull)
					{
						this.distIosPurchaseResult = new purchase.DistIosPurchaseResult();
						// Inside the object, receipt and status are read without HasField checks.
						this.distIosPurchaseResult.receipt = field.GetField("receipt").str;
						this.distIosPurchaseResult.status = (int)field.GetField("status").n;
					}
				}
				if (jsonobj.HasField("distAndroidPurchaseResult"))
				{
					JSONObject field2 = jsonobj.GetField("distAndroidPurchaseResult");
					if (field2 != null && !field2.IsNull)
					{
						this.distAndroidPurchaseResult = new purchase.DistAndroidPurchaseResult();
						this.distAndroidPurchaseResult.signature = field2.GetField("signature").str;
						this.distAndroidPurchaseResult.status = (int)field2.GetField("status").n;
					}
				}
				return true;
			}
			return false;
		}
		public override string ToString()
		{
			string text = base.ToString();
			text = text + "beforeMagicCrystal=" + this.beforeMagicCrystal + "\n";
			text = text + "afterMagicCrystal=" + this.afterMagicCrystal + "\n";
			// Each platform block is printed only when Parse created it.
			if (this.distIosPurchaseResult != null)
			{
				text += "distIosPurchaseResult:{\n";
				text = text + " receipt=" + this.distIosPurchaseResult.receipt + "\n";
				text = text + " status=" + this.distIosPurchaseResult.status + "\n";
				text += "}\n";
			}
			if (this.distAndroidPurchaseResult != null)
			{
				text += "distAndroidPurchaseResult:{\n";
				text = text + " signature=" + this.distAndroidPurchaseResult.signature + "\n";
				text = text + " status=" + this.distAndroidPurchaseResult.status + "\n";
				text += "}\n";
			}
			return text;
		}
		public class DistIosPurchaseResult
		{
			public string receipt;
			public int status;
		}
		public class DistAndroidPurchaseResult
		{
			public string signature;
			public int status;
		}
	}
}
