/*
 * Unity component holding one I2 Localization LanguageSource reference, assignable in the
 * Inspector.
 */
using UnityEngine;
using I2.Loc;
using ReadyGamerOne.FileManager;
using ReadyGamerOne.Utility;
using ReadyGamerOne.Common;

public class XmlCreater : MonoBehaviour
{
    public LanguageSource CurLanguageSource;
}
