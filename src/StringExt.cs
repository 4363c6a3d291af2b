/// <summary>
/// Groups digits with no decimals, so 1234567 becomes 1,234,567.
/// </summary>
public static class StringExt
{
    public static string NumToString(this int value)
    {
        return value.ToString("N0");
    }
}
