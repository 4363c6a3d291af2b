namespace MelneVik.Iap
{
	// 인앱 완료: 상품 id
	public delegate void IapSuccess(string id);
}
