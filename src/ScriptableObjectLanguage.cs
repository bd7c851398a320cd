using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct Language
{
    public TypeLanguage typeLanguage;
    public ContentLanguage contentLanguages;
}

/// <summary>
/// One entry per TypeLanguage, in its order: LanguageManager indexes the list by that value.
/// </summary>
[Serializable]
public class ScriptableObjectLanguage : ScriptableObject
{
    public List<Language> listLanguages;
}
