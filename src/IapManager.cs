/*
 * Sets up purchases at load: it registers the restore toast, builds a product list from StoreData
 * with per-store ids and hands it to DorreTo, then initializes DorreTo. Purchase wraps each
 * request with Indicator.Inc/Dec around the caller's callback. Receipts go through
 * VerifyReceiptOfficial for analytics, and delivered products grant jewels or no-ads and save user
 * data.
 */
using System.Linq;
using MelneVik.Iap;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;

public class IapManager : Singleton<IapManager>
{
    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        Singleton<IapManager>.Instance.RegisterMsg();
        Singleton<IapManager>.Instance.SetInfoOfficial();
        // DorreTo receives the product info before its Init is called.
        Singleton<DorreTo>.Instance.Init();
    }

    void SetInfoOfficial()
    {
        void CallbackSuccess(string id)
        {
            Debug.Log($"Iap success : {id}");
            var storeData = StoreData.GetById(id);
            // Each jewel pack adds its fixed amount and saves at once; types not listed grant
            // nothing.
            switch (storeData.StoreType)
            {
                case eStoreType.jewel_50:
                    Singleton<UserDataManager>.Instance.Jewel += 50;
                    Singleton<UserDataManager>.Instance.Save();
                    break;
                case eStoreType.jewel_110:
                    Singleton<UserDataManager>.Instance.Jewel += 110;
                    Singleton<UserDataManager>.Instance.Save();
                    break;
                case eStoreType.jewel_235:
                    Singleton<UserDataManager>.Instance.Jewel += 235;
                    Singleton<UserDataManager>.Instance.Save();
                    break;
                case eStoreType.jewel_625:
                    Singleton<UserDataManager>.Instance.Jewel += 625;
                    Singleton<UserDataManager>.Instance.Save();
                    break;
                case eStoreType.jewel_1450:
                    Singleton<UserDataManager>.Instance.Jewel += 1450;
                    Singleton<UserDataManager>.Instance.Save();
                    break;
                case eStoreType.no_ads:
                    // Saves only when the flag actually changes, so a repeated no-ads delivery
                    // writes nothing.
                    if (!Singleton<UserDataManager>.Instance.PurchaseNoads.Value)
                    {
                        Singleton<UserDataManager>.Instance.PurchaseNoads.Value = true;
                        Singleton<UserDataManager>.Instance.Save();
                    }
                    break;
            }
        }
        
        void VerifyReceiptOfficial(PurchaseEventArgs args, Product product, VerifyReceiptResultOfficial result)
        {
            var receipt = product.receipt;
            var currency = product.metadata.isoCurrencyCode;
            // Price in hundredths, truncated: 1.99 gives 199, and 1.999 gives 199.
            var price = decimal.ToInt32(product.metadata.localizedPrice * 100);
            var id = product.definition.id;
            var type = StoreData.GetById(id);
            var purchasetype = type.StoreType == eStoreType.no_ads ? "noads" : "jewel";
            var itemid = type != null ? type.StoreType.ToString() : id;
            // No-ads purchases are not sent to Facebook as purchases.
            if (type.StoreType != eStoreType.no_ads)
                FBAnalytics.LogPurchase(decimal.ToSingle(product.metadata.localizedPrice), currency, itemid);
            
            // The store receipt is parsed twice: first for its Payload, then for the json and
            // signature that the Google Play business event needs.
            Receipt receiptObj = JsonUtility.FromJson<Receipt>(receipt);
            PayloadAndroid payload = JsonUtility.FromJson<PayloadAndroid>(receiptObj.Payload);
            GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(currency,price, purchasetype, product.definition.id, product.definition.type.ToString(), payload.json, payload.signature);

            // The product is reported as verified (true) on the next frame.
            Observable.NextFrame()
                .Subscribe(_ => { result.Invoke(product, true); });
        }
        IapInfoOfficial info = new IapInfoOfficial();
        info.Success += CallbackSuccess;
        // Each StoreData entry becomes one product with its Google, Apple, Amazon, Mac and
        // Facebook store ids.
        info.Products = StoreData.Datas.Select(value => new IapInfoOfficial.Product()
        {
            id = value.id,
            type = value.type,
            ids = new IDs()
            {
                { value.google, GooglePlay.Name },
                { value.apple, AppleAppStore.Name },
                { value.amazon, AmazonApps.Name },
                { value.mac, MacAppStore.Name },
                { value.facebook, FacebookStore.Name },
            }
        });
        info.VerifyReceipt = VerifyReceiptOfficial;
        Singleton<DorreTo>.Instance.SetInfo(info);
    }

    void RegisterMsg()
    {
        MessageBroker.Default.Receive<MsgIapRestore>()
            .Subscribe(msg =>
            {
                if (msg.result)
                {
                    ToastPlugin.ToastHelper.ShowToast("Restore complete", false);
                }
            });            
    }
    public IReadOnlyReactiveProperty<string> ObsLocalizedPrice(string id)
    {
        return Singleton<DorreTo>.Instance.ObsLocalizedPrice(id);
    }

    public void Purchase(eStoreType id, IapResult callback = null)
    {
        // The indicator is raised before the request and lowered when DorreTo finishes, before the
        // optional caller callback runs.
        IapResult onFinish = (bool result) =>
        {
            Indicator.Dec();
            callback?.Invoke(result);
        };
        Indicator.Inc();
        Singleton<DorreTo>.Instance.Purchase(id.ToString(), onFinish);
    }

    public void Restore()
    {
        Singleton<DorreTo>.Instance.Restore();
    }
}
