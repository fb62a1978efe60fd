/*
 * Builds a runtime debug panel by reflection: each assigned command holder gets its own tab and
 * panel, and every public method on it whose name starts with "CMD_" becomes a button plus one
 * input field per parameter. Clicking a button looks up the stored method, parses the current text
 * of its input fields into int, float, bool or string arguments, and invokes the method on its
 * holder. Tab and command buttons reach their entries through indices captured when each button is
 * made, so debugTabs and methodCallbacks must stay in creation order. The first instance survives
 * scene loads and registers itself with StationInjector, and later instances destroy themselves.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;


public class DebugCommanderBehaviour : MonoBehaviour
{
    public RectTransform tabsTransform;
    public RectTransform commandsTransform;
    public GameObject buttonPrefab;
    public GameObject inputPrefab;
    public GameObject inputBoolPrefab;
    public Vector2 elementOffsets = new Vector2(200, -40);
    public AbstractCommanderHolder[] commandHolders;

    /// <summary>
    /// Chooses how GetValue converts an input field's text; any parameter type other than int,
    /// float and bool is passed as the raw string.
    /// </summary>
    private enum MethodInputType
    {
        INT,
        FLOAT,
        BOOL,
        STRING,
    }

    private struct MethodInput
    {
        private MethodInputType type;
        private System.Object reference;

        public MethodInput(MethodInputType type, System.Object reference)
        {
            this.type = type;
            this.reference = reference;
        }

        /// <summary>
        /// Parsing happens when the command runs, so the value used is whatever the field holds at
        /// click time, and text that does not fit the expected type makes the Parse call throw.
        /// </summary>
        public System.Object GetValue()
        {
            switch(type)
            {
                case MethodInputType.INT:
                    return int.Parse(((InputField)reference).text);
                case MethodInputType.FLOAT:
                    return float.Parse(((InputField)reference).text);
                case MethodInputType.BOOL:
                    return bool.Parse(((InputField)reference).text);
                case MethodInputType.STRING:
                    return ((InputField)reference).text;
            }

            return ((InputField)reference).text;
        }
    }

    /// <summary>
    /// Being a struct, its running layout offset persists only where it is passed by ref; the copy
    /// stored in debugTabs keeps a zero offset and is used only for switching panels.
    /// </summary>
    private struct DebugTab
    {
        public string tabName;
        public GameObject panel;
        public Vector2 offset;

        public DebugTab(string tabName, GameObject panel)
        {
            this.tabName = tabName;
            this.panel = panel;
            this.offset = Vector2.zero;
        }
    }

    private struct MethodCallback
    {
        public MethodInfo method;
        public System.Object holder;
        public MethodInput[] methodInputs;

        public MethodCallback(MethodInfo method, System.Object holder, MethodInput[] methodInputs)
        {
            this.method = method;
            this.holder = holder;
            this.methodInputs = methodInputs;
        }
    }
        
    /// <summary>
    /// Next index into methodCallbacks, shared across all tabs so each command button maps to
    /// exactly one entry.
    /// </summary>
    private int commandIndex = 0;
    private int tabIndex = 0;
    private List<DebugTab> debugTabs;
    private List<MethodCallback> methodCallbacks;
    private static DebugCommanderBehaviour the;

    private void Awake()
    {
        if(the == null)
        {
            the = this;
            debugTabs = new List<DebugTab>();
            methodCallbacks = new List<MethodCallback>();

            DontDestroyOnLoad(gameObject);

            // Each holder is initialised before its methods are listed, and the local tab is
            // passed by ref so the vertical offset keeps growing across all commands of that
            // holder.
            foreach(AbstractCommanderHolder holder in commandHolders)
            {
                if(holder != null)
                {
                    holder.Init();

                    DebugTab tab = CreateDebugPanel(holder);
                    CreateTabButton(tab);

                    foreach(MethodInfo method in holder.GetType().GetMethods())
                    {
                        // The prefix is stripped for the button label, so a method named
                        // "CMD_AddGold" shows as "AddGold".
                        if(method.Name.Substring(0, 4) == "CMD_")
                        {
                            CreateCommandButton(ref tab, method, holder);
                        }

                    }
                }
                
            }

            // Shows only the first holder's panel at start.
            ChangeTab(0);
            StationInjector.the.SetObject<DebugCommanderBehaviour>(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Layout trace with the default y step of -40: a command with two parameters puts its button
    /// and first input at y -10 and its second input at -50, and the next command starts at -90; a
    /// command with no parameters advances by one step. Only the y component of elementOffsets is
    /// used here.
    /// </summary>
    private void CreateCommandButton(ref DebugTab tab, MethodInfo method, AbstractCommanderHolder holder)
    {

        GameObject buttonObject = UnityEngine.Object.Instantiate(buttonPrefab, tab.panel.transform);
        RectTransform buttonRect = buttonObject.GetComponent<RectTransform>();
        buttonRect.anchoredPosition3D = new Vector3(10 + tab.offset.x, -10 + tab.offset.y, 0.0f);
        buttonRect.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        Button buttonComponent = buttonObject.GetComponent<Button>();
        buttonComponent.GetComponentInChildren<Text>().text = method.Name.Substring(4);

        //Inputs
        ParameterInfo[] parameters = method.GetParameters();
        MethodInput[] methodInputs = new MethodInput[parameters.Length];
        int paramIndex = 0;
        foreach(ParameterInfo param in parameters)
        {
            methodInputs[paramIndex] = CreateParameterInput(param, ref tab);

            if(paramIndex < parameters.Length - 1)
            {
                tab.offset.y += elementOffsets.y;
            }

            ++paramIndex;
        }

        methodCallbacks.Add(new MethodCallback(method, holder, methodInputs));

        // Copied into a local so the click handler keeps this command's index rather than the
        // field's later value.
        int buttonCommandIndex = commandIndex;
        buttonComponent.onClick.AddListener(() =>
        {
            InvokeCommand(buttonCommandIndex);
        });

        tab.offset.y += elementOffsets.y;
        ++commandIndex;
    }

    private MethodInput CreateParameterInput(ParameterInfo parameter, ref DebugTab tab)
    {
        MethodInputType type = MethodInputType.STRING;
        InputField input = null;

        GameObject inputObject = UnityEngine.Object.Instantiate(inputPrefab, tab.panel.transform);
        RectTransform inputRect = inputObject.GetComponent<RectTransform>();
        // Inputs sit in a fixed column at x 200, on the same row as the current offset.
        inputRect.anchoredPosition3D = new Vector3(200, -10 + tab.offset.y, 0.0f);
        inputRect.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // Default text is chosen per type so an immediate click still parses: "0", "0.0", "true",
        // or "foo" for strings.
        input = inputObject.GetComponent<InputField>();

        //Types Creation
        if (parameter.ParameterType == typeof(int))
        {
            type = MethodInputType.INT;
            input.text = "0";
        }
        else if(parameter.ParameterType == typeof(float))
        {
            type = MethodInputType.FLOAT;
            input.text = "0.0";
        }
        else if(parameter.ParameterType == typeof(bool))
        {
            type = MethodInputType.BOOL;
            input.text = "true";
        }
        else
        {
            input.text = "foo";
        }

        return new MethodInput(type, input);
    }

    private DebugTab CreateDebugPanel(AbstractCommanderHolder holder)
    {
        // Anchors stretch from (0,0) to (1,1) with a zero size delta, so the panel fills
        // commandsTransform exactly.
        GameObject panelObject = new GameObject();
        panelObject.transform.parent = commandsTransform;
        panelObject.AddComponent<CanvasRenderer>();
        RectTransform panelRect = panelObject.AddComponent<RectTransform>();
        panelRect.anchorMin = new Vector2(0, 0);
        panelRect.anchorMax = new Vector2(1, 1);
        panelRect.anchoredPosition = new Vector2(0, 0);
        panelRect.sizeDelta = new Vector2(0, 0);
        panelRect.localScale = new Vector2(1.0f, 1.0f);

        DebugTab tab = new DebugTab(holder.tabName, panelObject);
        debugTabs.Add(tab);

        return tab;
    }

    private void CreateTabButton(DebugTab tab)
    {
        GameObject buttonObject = UnityEngine.Object.Instantiate(buttonPrefab, tabsTransform);
        RectTransform buttonRect = buttonObject.GetComponent<RectTransform>();
        // Tabs run left to right with a 10% gap; with a button 160 wide, tab 2 sits at x 10 + 2 *
        // 160 * 1.1 = 362.
        buttonRect.anchoredPosition = new Vector3(10 + (tabIndex * buttonRect.sizeDelta.x * 1.1f), -10, 0);
        buttonRect.localScale = new Vector2(1.0f, 1.0f);

        Button buttonComponent = buttonObject.GetComponent<Button>();
        buttonComponent.GetComponentInChildren<Text>().text = tab.tabName;

        // Captured copy, as in CreateCommandButton, so each tab button opens its own panel.
        int buttonTabIndex = tabIndex;
        buttonComponent.onClick.AddListener(() =>
        {
            ChangeTab(buttonTabIndex);
        });
        ++tabIndex; 
    }

    private void InvokeCommand(int methodIndex = 0)
    {
        // Arguments are built in parameter order, matching the order the inputs were created in;
        // an exception thrown by the command reaches the caller wrapped in a
        // TargetInvocationException.
        MethodCallback callback = methodCallbacks[methodIndex];
        object[] arguments = new object[callback.methodInputs.Length];

        for(int i = 0; i < callback.methodInputs.Length; ++i)
        {
            arguments[i] = callback.methodInputs[i].GetValue();
        }

        callback.method.Invoke(callback.holder, arguments);
    }

    /// <summary>
    /// Activates the panel at position i and deactivates the others; an index past the end leaves
    /// every panel hidden.
    /// </summary>
    private void ChangeTab(int i = 0)
    {
        int panelIndex = 0;
        foreach(DebugTab t in debugTabs)
        {
            t.panel.SetActive(panelIndex == i);
            ++panelIndex;
        }
    }

    void Update()
    {
    }

    void OnEnable()
    {
    }

    void CloseWindow()
    {
        gameObject.SetActive(false);
    }       

}
