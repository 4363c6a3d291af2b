/*
 * Delegate that hands back a store product together with a boolean result.
 */
using UnityEngine.Purchasing;

namespace MelneVik.Iap
{
	public delegate void VerifyReceiptResultOfficial(Product product, bool result);
}
