/*
 * Chooses between an Arial font and a designer font for each language. Init copies the inspector
 * fonts and language flags into static fields, so the static GetFont calls return null until some
 * instance has run Init. The parameterless GetFont uses the current localisation from Words.
 */
using UnityEngine;


[System.Serializable]
[ExecuteInEditMode]
public class FontSelector : MonoBehaviour {
    [Header("Шрифт Ариал:")]
    public Font _ArialFont;

    [Header("Шрифт, выданный дизайнером:")]
    public Font _DefaultFont;


    static private Font arialFont;
    static private Font defaultFont;

    [Header("Шрифт дизайнера будет использоваться на Русском языке:")]
    public bool useInRussian;

    [Header("Шрифт дизайнера будет использоваться на английском языке:")]
    public bool useInEnglish = true;

    [Header("Шрифт дизайнера будет использоваться на ЛЮБОМ языке:")]
    public bool useInEveryLanguage;


    static bool _useEN;
    static bool _useRU;
    static bool _useALL;

    

    // typeSelector ArialFont
    public static Font GetFont(string loc) {
		// The designer font is used for EN or RU when that language's flag is set, or for any code
		// when the all-languages flag is set. For example, "DE" with only the English flag gives
		// Arial.
		if ((loc == "EN" && _useEN) || (loc == "RU" && _useRU) || _useALL)
        {
            return defaultFont;
        }
        return arialFont;
    }

    //Select text font
    public static Font GetFont()
	{
		return GetFont(Words.GetLocalization());
	}

    // Init
    public void Init()
    {
        arialFont = _ArialFont;
        // When no designer font is assigned, both statics hold Arial, so GetFont returns Arial
        // whatever the flags say.
        if (_DefaultFont == null)
        {
            defaultFont = _ArialFont;
        }
        else
        {
            defaultFont = _DefaultFont;
        }
        

        _useEN = useInEnglish;
        _useRU = useInRussian;
        _useALL = useInEveryLanguage;
    }
}
