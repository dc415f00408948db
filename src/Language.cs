/// <summary>
/// Translation columns, for Translation.language.
/// </summary>
public static class Language
{
    public const int French = 0;
    public const int English = 1;
}
