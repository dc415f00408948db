/// <summary>
/// Returns an empty string as the language and holds no state.
/// </summary>
public class OnlineService
{
    public string GetLanguage()
    {
        return "";
    }
}
