/// <summary>
/// Keeps a number in memory in a masked form; decodingInt(encryptionInt(x)) == x, and 0 stays 0 so an unset
/// field reads as zero.
/// </summary>
public static class EncryptedPlayerPrefs
{
    const int SHIFT = 13;

    public static int encryptionInt(int value)
    {
        return (int)System.Numerics.BitOperations.RotateLeft((uint)value, SHIFT);
    }

    public static int decodingInt(int value)
    {
        return (int)System.Numerics.BitOperations.RotateRight((uint)value, SHIFT);
    }
}
