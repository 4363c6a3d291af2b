using UnityEngine.Purchasing;

namespace MelneVik.Iap
{
	public delegate void VerifyPeceiptResultOfficial(Product product, bool result);
}
