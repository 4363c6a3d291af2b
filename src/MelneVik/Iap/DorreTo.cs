/*
 * Wraps Unity IAP behind a logical product id. SetInfo must come before Init, which registers each
 * product of the info with its store ids and starts initialization with this object as the
 * listener. Until OnInitialized stores the controller, Purchase refuses and prices read null.
 * Purchase keeps one callback per id in pending, and ProcessPurchase hands each receipt to the
 * info's verifier. Finish later resolves that callback from the verifier's answer or from
 * OnPurchaseFailed, while Restore reports through MessageBroker.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;

namespace MelneVik.Iap
{
	/// <summary>
	/// 인앱 결제: Unity IAP 위에서 SetInfo 로 받은 상품을 초기화하고, 논리 id 로 구매한다.
	/// A purchase goes through the info's VerifyReceipt; a valid receipt calls Success(id) and completes the
	/// purchase. The onFinish of Purchase gets true or false either way.
	/// </summary>
	public class DorreTo : IStoreListener
	{
		IapInfoOfficial info;
		IStoreController controller;
		IExtensionProvider extensions;
		readonly Dictionary<string, IapResult> pending = new Dictionary<string, IapResult>();
		readonly Dictionary<string, ReactiveProperty<string>> prices = new Dictionary<string, ReactiveProperty<string>>();

		public void SetInfo(IIapInfo info)
		{
			// The as cast leaves info null for any IIapInfo that is not an IapInfoOfficial, and
			// Init then does nothing.
			this.info = info as IapInfoOfficial;
		}

		public void Init()
		{
			// controller is set only in OnInitialized, so this returns once initialization has
			// finished.
			if (info == null || controller != null)
				return;

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (var product in info.Products)
			{
				builder.AddProduct(product.id, product.type, product.ids);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		// 스토어 가격: 초기화 전에는 null
		public IReadOnlyReactiveProperty<string> ObsLocalizedPrice(string id)
		{
			if (!prices.TryGetValue(id, out var price))
			{
				// Created on first request and cached per id; before initialization, or for an id
				// the store does not know, it starts at null.
				price = new ReactiveProperty<string>(controller?.products.WithID(id)?.metadata.localizedPriceString);
				prices[id] = price;
			}
			return price;
		}

		public void Purchase(string id, IapResult onFinish)
		{
			var product = controller?.products.WithID(id);
			// A second purchase of an id still pending is refused with false, so pending holds at
			// most one callback per id.
			if (product == null || !product.availableToPurchase || pending.ContainsKey(id))
			{
				Debug.LogWarning("Iap purchase unavailable : " + id);
				onFinish?.Invoke(false);
				return;
			}
			pending[id] = onFinish;
			controller.InitiatePurchase(product);
		}

		public void Restore()
		{
			if (extensions == null)
			{
				MessageBroker.Default.Publish(new MsgIapRestore() { result = false });
				return;
			}
			extensions.GetExtension<IGooglePlayStoreExtensions>()
				.RestoreTransactions(result => MessageBroker.Default.Publish(new MsgIapRestore() { result = result }));
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			this.controller = controller;
			this.extensions = extensions;
			// Only properties created before initialization need this refresh; later ones read the
			// controller when they are created.
			foreach (var price in prices)
			{
				price.Value.Value = controller.products.WithID(price.Key)?.metadata.localizedPriceString;
			}
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogWarning("Iap init failed : " + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			var product = e.purchasedProduct;
			// ConfirmPendingPurchase runs only on a verified receipt; otherwise the transaction
			// stays unconfirmed while the caller still gets false.
			info.VerifyReceipt(e, product, (verified, result) =>
			{
				if (result)
				{
					info.Success?.Invoke(verified.definition.id);
					controller.ConfirmPendingPurchase(verified);
				}
				Finish(verified.definition.id, result);
			});
			return PurchaseProcessingResult.Pending;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			Debug.Log($"Iap purchase failed : {product.definition.id} {reason}");
			Finish(product.definition.id, false);
		}

		void Finish(string id, bool result)
		{
			// The entry is removed before the callback runs, so the callback may start a new
			// purchase of the same id; a transaction with no pending entry reaches no callback.
			if (pending.TryGetValue(id, out var onFinish))
			{
				pending.Remove(id);
				onFinish?.Invoke(result);
			}
		}
	}
}
