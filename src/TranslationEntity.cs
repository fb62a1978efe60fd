/*
 * Holds one translation key with its text in five languages, built from a parsed XML node by Load.
 * Load reads the child elements Key, Chinese, ChineseTraditional, English, Japanese and Korean in
 * turn and copies each one's _text value into the matching field.
 */
using UnityEngine;

public class TranslationEntity 
{
    /// <summary>
    /// Each field starts as an empty string, so a missing element leaves "" in place rather than
    /// null.
    /// </summary>
    public string Key = "";
    public string ChineseStr = "";
    public string ChineseTraditionalStr = "";
    public string EnglishStr = "";
    public string JapaneseStr = "";
    public string KoreanStr = "";

    static internal TranslationEntity Load(XMLNode node)
    {
        TranslationEntity data = new TranslationEntity();
        XMLNodeList listNode = node.GetNodeList("Key");
        // Only the first matching child is read, so any duplicates are ignored, and a null or
        // empty list skips the field.
        if (listNode != null && listNode.Count > 0)
        {
            data.Key = (listNode[0] as XMLNode).GetValue("_text");
        }

        listNode = node.GetNodeList("Chinese");
        if (listNode != null && listNode.Count > 0)
        {
            data.ChineseStr = (listNode[0] as XMLNode).GetValue("_text");
        }

        listNode = node.GetNodeList("ChineseTraditional");
        if (listNode != null && listNode.Count > 0)
        {
            data.ChineseTraditionalStr = (listNode[0] as XMLNode).GetValue("_text");
        }

        listNode = node.GetNodeList("English");
        if (listNode != null && listNode.Count > 0)
        {
            data.EnglishStr = (listNode[0] as XMLNode).GetValue("_text");
        }

        listNode = node.GetNodeList("Japanese");
        if (listNode != null && listNode.Count > 0)
        {
            data.JapaneseStr = (listNode[0] as XMLNode).GetValue("_text");
        }

        listNode = node.GetNodeList("Korean");
        if (listNode != null && listNode.Count > 0)
        {
            data.KoreanStr = (listNode[0] as XMLNode).GetValue("_text");
        }

        return data;
    }

}
