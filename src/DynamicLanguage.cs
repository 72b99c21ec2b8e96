/// <summary>Texts of the current language, chosen as Extentions.GetLangValue chooses them.</summary>
public class DynamicLanguage : Singleton<DynamicLanguage>
{
    public string GetLanguageValue(string key)
    {
        return Extentions.GetLangValue(key);
    }
}
