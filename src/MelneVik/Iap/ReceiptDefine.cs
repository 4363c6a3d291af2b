/*
 * Data shared by the purchase code. IapInfoOfficial carries the product list, the receipt verifier
 * and the success callback that DorreTo reads, and its nested Product gives each product a logical
 * id, a product type and per-store ids. Receipt and PayloadAndroid hold receipt strings and
 * default to empty strings rather than null. MsgIapRestore carries a restore result through
 * MessageBroker.
 */
using UnityEngine.Purchasing;

namespace MelneVik.Iap
{
	public class IapInfoOfficial : IIapInfo
	{
		// 공식 할당
		public System.Collections.Generic.IEnumerable<Product> Products;

		// 인앱 검증 할당
		public VerifyReceiptOfficial VerifyReceipt;

		// 인앱 완료 할당
		public IapSuccess Success;

		public bool AmazonSandboxMode;
		public IapType Type
		{
			get { return IapType.Official; }
		}
		public class Product
		{
			public string id;
			public ProductType type;
			public IDs ids;
		}
	}
	
	public class Receipt
	{
		public string Store;
		public string TransactionID;
		public string Payload;

		public Receipt()
		{
			Store = TransactionID = Payload = string.Empty;
		}

		public Receipt(string store, string transactionID, string payload)
		{
			Store = store;
			TransactionID = transactionID;
			Payload = payload;
		}			
	}
	public class PayloadAndroid
	{
		public string json;
		public string signature;

		public PayloadAndroid()
		{
			json = signature = string.Empty;
		}

		public PayloadAndroid(string _json, string _signature)
		{
			json = _json;
			signature = _signature;
		}
	}
	public class MsgIapRestore
	{
		public bool result;
	}
}
