namespace MelneVik.Iap
{
	// 스토어별 인앱 정보
	public interface IIapInfo
	{
		IapType Type { get; }
	}
}
