namespace MelneVik.Iap
{
	// 구매 결과
	public delegate void IapResult(bool result);
}
