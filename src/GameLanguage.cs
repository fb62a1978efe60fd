using System;
using UnityEngine;

/// <summary>
/// A language the game offers: its I2 language code and the system language it answers to.
/// </summary>
[Serializable]
public class GameLanguage
{
    public string languageKey;
    public SystemLanguage systemLanguage;
}
