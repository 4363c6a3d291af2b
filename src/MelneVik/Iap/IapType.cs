/*
 * Names the kind of purchase setup; Official is its only value.
 */
namespace MelneVik.Iap
{
	public enum IapType
	{
		Official,
	}
}
