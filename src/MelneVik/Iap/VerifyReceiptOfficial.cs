using UnityEngine.Purchasing;

namespace MelneVik.Iap
{
	// 영수증 검증: 끝나면 result 로 결과를 알린다.
	public delegate void VerifyReceiptOfficial(PurchaseEventArgs args, Product product, VerifyReceiptResultOfficial result);
}
