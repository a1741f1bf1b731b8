/*
 * Holds the active language and turns localization table keys into text in that language. Init
 * picks Traditional or Simplified from the config flag. GetTextUI looks up the row, takes the
 * column for the current language and turns literal backslash-n sequences into real line breaks.
 * HandLocalizationStr then puts that text in place of the key inside a larger string.
 */
using System;
using PG;

public class LocalizationManager : Singleton<LocalizationManager>
{
    private LangType mLanguage;
    public LangType Language
    {
        get { return mLanguage; }
        set { mLanguage = value; }
    }

    public override void Init()
    {
        base.Init();
        LangType n_lang = LangType.None;
        if (ConfigManager.Instance.IsTraditional)
        {
            n_lang = LangType.Traditional;
        }
        else
        {
            n_lang = LangType.Simplified;
        }
        SetLanguage(n_lang);
    }

    private void SetLanguage(LangType varLanguage)
    {
        mLanguage = varLanguage;
    }

    /// <summary>
    ///  获取文本根据key
    /// </summary>
    public string GetTextUI(string varKey)
    {
        string str = string.Empty;
        LocalizationData t_data = DataManager.GetLocalizationValueByKey(varKey);
        // An unknown key logs a message and returns an empty string rather than null.
        if (t_data == null)
        {
            PGDebug.Log("未找到该关键字对应的语言");
        }
        else
        {
            str = GetValueByType(t_data);
            str = str.Replace(@"\n", "\n");
        }
        return str;
    }

    private string GetValueByType(LocalizationData data)
    {
        string str = string.Empty;
        switch (mLanguage)
        {
            // With None, or any value not listed, the result stays empty.
            case LangType.None:
                break;
            case LangType.Simplified:
                str = data.Simplified;
                break;
            case LangType.Traditional:
                str = data.Traditional;
                break;
            default:
                break;
        }
        return str;
    }

    /// <summary>
    ///  替换静态文字
    /// </summary>
    public string HandLocalizationStr(string content, string parm)
    {
        //从数据表获取，parm映射值
        string tran_str = GetTextUI(parm);

        content = content.Replace(parm, tran_str);
        return content;
    }    
}
