/*
 * Keeps a fixed stack of up to 16 UI layers, with slot 0 as the base screen set by SetBaseLayer
 * and currentLayerIndex as the top. AddLayer activates a GameObject and pushes it, optionally
 * hiding the layer below. CloseLayer deactivates or destroys a layer, shifts any layers above it
 * down so the filled slots stay contiguous, and re-shows the new top when the closed layer had
 * hidden the one below. Listeners hear pushes and closes through layerOpened and layerClosed, and
 * layerClosedThisFrame records whether a close happened this frame.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;



	#region UILayer
	/// <summary>
	/// One stack slot. An empty slot is new UILayer(), which for a struct is the zeroed default
	/// (index 0, null instance) and not the constructor with its -1 default; the controller
	/// compares slots against that value.
	/// </summary>
	[System.Serializable]
	public struct UILayer
	{
		public int index;

		public GameObject instance;

	    public CanvasName currentName;

		public bool disableLastLayer;

		public UILayer(
			int index = -1,
			GameObject instance = null,
			bool disableLastLayer = false, 
			CanvasName name = CanvasName.None)
		{
			this.currentName = name;
			this.index = index;
			this.instance = instance;
			this.disableLastLayer = disableLastLayer;
		}



		//是否相同
		public override bool Equals(object obj)
		{
			// currentName is not compared, so two entries differing only in name are equal.
			if ((obj != null) && (typeof(UILayer) == obj.GetType()))
			{
				UILayer other = (UILayer)obj;

				return ((this.index == other.index) &&
					(this.instance == other.instance) &&
					(this.disableLastLayer == other.disableLastLayer));
			}

			return false;
		}

		public override int GetHashCode()
		{
			return index.GetHashCode() + instance.GetHashCode() + disableLastLayer.GetHashCode();
		}

		public static bool operator ==(UILayer layerOne, UILayer layerTwo)
		{
			return layerOne.Equals(layerTwo);
		}

		public static bool operator !=(UILayer layerOne, UILayer layerTwo)
		{
			return !(layerOne == layerTwo);
		}

	}
	#endregion

public class UILayersController : MonoBehaviour
{
    public static UILayersController instance;

    /// <summary>
    /// Stack storage; entries above currentLayerIndex are empty.
    /// </summary>
    public UILayer[] layers = new UILayer[MAX_LAYER_COUNT];

    public int currentLayerIndex;

    /// <summary>
    /// Set by every successful close and reset in LateUpdate.
    /// </summary>
    public bool layerClosedThisFrame;

    public const int MAX_LAYER_COUNT = 16;

    public UILayer currentLayer
    {
        get
        {
            return layers[currentLayerIndex];
        }
    }

    public bool onBaseLayer
    {
        get
        {
            // Slot 1 also counts as the base while a MoneyForVideo instance exists.
            return currentLayerIndex == 0 || (currentLayerIndex == 1 && MoneyForVideo.instance !=null);
        }
    }

    public StationTypedSignal<UILayer> layerOpened = new StationTypedSignal<UILayer>();

    public StationTypedSignal<UILayer> layerClosed = new StationTypedSignal<UILayer>();

    private void Awake()
    {
        instance = this;
        // Registering with StationInjector is how UIInventoryMenu obtains this controller.
        StationInjector.the.SetObject(this);
    }

    //每帧清空檢查時間
    void LateUpdate()
    {
        layerClosedThisFrame = false;
    }

    /// <summary>
    /// Clears all 16 slots before storing the base, so any previous stack is dropped without its
    /// objects being closed or deactivated.
    /// </summary>
    public void SetBaseLayer(GameObject baseObject)
    {
        for (int i = 0; i < MAX_LAYER_COUNT; i++)
        {
            layers[i] = new UILayer();
        }


        baseObject.SetActive(true);
        UILayer layer = new UILayer(
            index: 0, 
            instance: baseObject, 
            disableLastLayer: false,
            name:CanvasName.None);
        layers[0] = layer;
        currentLayerIndex = 0;
    }



	#region AddLayer
	public UILayer AddLayer(
		GameObject newLayer,
		bool disableLastLayer = false,
        CanvasName name = CanvasName.None, bool isLayer = true)
    {
        // A new layer is pushed only while currentLayerIndex < 15, the last slot. When isLayer is
        // false the entry overwrites the current top instead of being pushed.
        if (currentLayerIndex < MAX_LAYER_COUNT - 1 || !isLayer)
        {
            // Hides the current top, which may be the base layer.
            if (disableLastLayer)
            {
                UILayer previousLayer = layers[currentLayerIndex];
                previousLayer.instance.SetActive(false);
            }

            if (isLayer) currentLayerIndex++;

            Debug.Log("currentLayerIndex++ "+currentLayerIndex);

			newLayer.SetActive(true);

            UILayer newUILayer = new UILayer(
				index: currentLayerIndex,
				instance: newLayer,
				disableLastLayer: disableLastLayer,
			    name:name);

			layers[currentLayerIndex] = newUILayer;

			layerOpened.Dispatch(newUILayer);

			return newUILayer;

		}

		// A full stack returns an empty entry and activates nothing.
		return new UILayer();
	}
	#endregion


	public bool CloseLayer(int layerIndex, bool destroyLayer = false, CanvasName canvasName = CanvasName.None, bool isLayer = true)
	{
         
		// Index 0, the base layer, is never closed. When a name is given that does not match, the
		// last layer with that name is closed instead; if none has it, the base index is left and
		// nothing closes.
		if (layerIndex > 0 && layerIndex <= currentLayerIndex)
		{
            if (canvasName != CanvasName.None)
            {
                if (layers[layerIndex].currentName != canvasName)
                {
                    int searchIndex = 0;
                    // Keeps the last match, so with duplicate names the highest slot is chosen.
                    for (int i = 0; i < layers.Length; i++)
                    {
                        if (layers[i].currentName == canvasName)
                        {
                            searchIndex = i;
                        }
                    }

                    layerIndex = searchIndex;
                    }
            }

            return CloseLayer(layer: layers[layerIndex], destroyLayer: destroyLayer, canvasName: canvasName, isLayer: isLayer);
        }

		return false;
	}

    public bool CloseLayer(
		UILayer layer,
		bool destroyLayer = false,
	    CanvasName canvasName = CanvasName.None, bool isLayer = true)
	{
        // Fails for index 0 or an empty instance, leaving the stack unchanged.
        bool layerClosed = layer.index > 0 && layer.instance != null;

		if (layerClosed)
		{

			layerClosedThisFrame = true;

			layers[layer.index] = new UILayer();

			if (destroyLayer)
			{
				GameObject.Destroy(layer.instance);
			}
			else
			{
				layer.instance.SetActive(false);
			}

            this.layerClosed.Dispatch(layer);

			// Closing below the top shifts every higher layer down one and renumbers it. Example:
			// with slots 0-3 filled, closing 1 moves 2 to 1 and 3 to 2, then empties slot 3.
			if (layer.index != currentLayerIndex)
			{
				bool shifting = true;
				int index = layer.index + 1;

				while (shifting)
				{
					layers[index - 1] = layers[index];
					layers[index - 1].index = index - 1;
					index++;

					shifting = index < layers.Length && layers[index] != new UILayer();
				}
				// The slot the last entry moved down from is emptied.
				layers[index - 1] = new UILayer();
			}

			if (isLayer)
            {
				currentLayerIndex--;
            }
            Debug.Log("currentLayerIndex-- "+currentLayerIndex);

			// Whichever layer is now on top is re-shown and announced, which is not always the one
			// that sat directly below the closed layer.
			if (layer.disableLastLayer)
			{
				if (layers[currentLayerIndex] != new UILayer())
				{
					layer = layers[currentLayerIndex];
					layer.instance.SetActive(true);
					layerOpened.Dispatch(layer);
				}

			}
		}

		return layerClosed;
	}

    public CanvasName GetCurrentCanvas()
    {
        return layers[currentLayerIndex].currentName;
    }

	public bool CloseLastLayer(bool destroyLayer = false, CanvasName canvasName = CanvasName.None, bool isLayer = true)
	{
        return CloseLayer(currentLayerIndex, destroyLayer, canvasName, isLayer);
	}
	public bool IsCanvasOpen(CanvasName canvasName)
	{
		bool result = false;

		for (int i = 0; i < layers.Length; i++)
		{
			if (layers[i].instance != null)
			{
				if (layers[i].currentName == canvasName)
				{
					result = true;

					break;
				}
			}
		}

		return result;
	}
    public void CloseAllLayers(bool destroyLayerers = false)
    {

        // Finds the end of the filled run from slot 0 and makes it the top, so closing from there
        // reaches every layer.
        int lastFilledIndex = 0;
        for (int i = 0; i < layers.Length; i++)
        {
            if (layers[i].instance != null)
            {
                lastFilledIndex = i;
            }
            else break;
        }
        Debug.Log("CloseAllLayers  currentLayerIndex " + currentLayerIndex + " layers.Length " + lastFilledIndex);
        if (currentLayerIndex != lastFilledIndex)
        {
            currentLayerIndex = lastFilledIndex;
        }

        // Each pass pops the top layer, destroying it when destroyLayerers is true.
        while (currentLayerIndex > 0)
        {
            CloseLastLayer(destroyLayerers);
        }
    }
}
