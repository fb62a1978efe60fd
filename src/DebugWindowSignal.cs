/*
 * A UI panel that lists where a signal came from and where each of its callbacks came from.
 * Assigning signalData rebuilds the panel. It writes the header into mainText, then instantiates
 * one debugTextCallback prefab per callback as a child. The children are stacked downward using
 * offsetY as a running cursor.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugWindowSignal : MonoBehaviour
{
    StationSignalDebugData _signalData;
    public StationSignalDebugData signalData
    {
        get
        {
            return _signalData;
        }
        set
        {
            _signalData = value;
            RefreshWindow();
        }
    }

    public float offsetY = 0;

    public Text mainText;

    public GameObject debugTextCallback = null;

    void RefreshWindow()
    {
        // For signals
        mainText.text = "Signal | From: " + _signalData.className + ":" + _signalData.classLine;

        // Adjust main window to signal text
        if( _signalData.callbackDebug.Count > 0 )
        {
            Vector2 debugRectSize = GetComponent<RectTransform>().sizeDelta;
            // Callback lines start just below the main window's height.
            offsetY = debugRectSize.y;
        }

        for( int i = 0; i < _signalData.callbackDebug.Count; i++)
        {
            StationSignalCallbackDebugData callbackData = _signalData.callbackDebug[ i ];
            // Create prefab debug text
            GameObject debugTextObj = Instantiate( debugTextCallback, transform  );
            RectTransform debugTextTransform = debugTextObj.GetComponent<RectTransform>();

            // move to position
            debugTextTransform.anchoredPosition = new Vector2( 0, -offsetY );
            // Move offsetY
            offsetY += debugTextTransform.sizeDelta.y * ( ( i == _signalData.callbackDebug.Count - 1 ) ? 0 : 1);

            // Set data
            debugTextObj.GetComponent<Text>().text = "\tCallback | From: " + callbackData.className + ":" + callbackData.classLine;
        }
    }
}
