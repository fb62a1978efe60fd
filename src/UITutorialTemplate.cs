/*
 * Displays one tutorial step: a guide figure on the left or right, an alert arrow rotated and
 * placed at a given local position, and a text block. Awake caches the arrow's ArrowAnimation and
 * hides the arrow. The SetUp overload with parameters stores the step in fields and calls
 * updateMsg, which reads them to toggle, rotate and fill the UI, so Awake must have run first. The
 * parameterless SetUp hides the guiders and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialTemplate : MonoBehaviour
{
    public enum AlertDir
    {
        Up,
        Down,
        Left,
        Right
    }

    public enum GuiderDir
    {
        Left,
        Right,
    }
    Vector3 m_GuiderPosition = Vector3.zero;
    Vector3 m_AlertPosition = Vector3.zero;
    GuiderDir m_GuiderDir = GuiderDir.Right;
    AlertDir m_AlertDir = AlertDir.Down;
    private string strContent = string.Empty;
    private ArrowAnimation arrowAnim;
    /// <summary>
    /// This function is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        if (arrowAnim == null)
        {
            // TAlert must carry an ArrowAnimation, because updateMsg writes movePlusVector on it
            // without a null check.
            arrowAnim = TAlert.GetComponent<ArrowAnimation>();
            TAlert.gameObject.SetActive(false);
        }
    }
    public GameObject BlockGuiderLeft;
    public GameObject BlockGuiderRight;
    public Transform TAlert;
    public GameObject BlockText;
    public Text textContent;
    public void SetUp(GuiderDir guiderDir, Vector3 guiderPos, AlertDir alertDir, Vector3 alertPos, string strContent)
    {
        m_GuiderDir = guiderDir;
        if (m_GuiderDir == GuiderDir.Left)
        {
            // Each side maps to a fixed point mirrored across x: Left gives (-460,-260,0) and
            // Right gives (460,-260,0).
            m_GuiderPosition = new Vector3(-460,-260,0);
        }
        else if (m_GuiderDir == GuiderDir.Right)
        {
            m_GuiderPosition = new Vector3(460, -260, 0);
        }

        m_AlertPosition = alertPos;
        m_AlertDir = alertDir;
        // The this qualifier separates the field from the parameter of the same name, and
        // updateMsg reads the field.
        this.strContent = strContent;
        updateMsg();
    }
    public void SetUp()
    {
        // Only the guiders and text are hidden, so TAlert keeps whatever visibility it last had.
        BlockGuiderLeft.SetActive(false);
        BlockGuiderRight.SetActive(false);
        BlockText.SetActive(false);
    }
    private void updateMsg()
    {
        // Only Left and Right exist, so exactly one guider block ends up visible.
        if (m_GuiderDir == GuiderDir.Left)
        {
            BlockGuiderLeft.SetActive(true);
            BlockGuiderRight.SetActive(false);
        }
        else if (m_GuiderDir == GuiderDir.Right)
        {
            BlockGuiderLeft.SetActive(false);
            BlockGuiderRight.SetActive(true);
        }
        //提示气泡位置&旋转
        if (m_AlertDir == AlertDir.Up)
        {
           
            // Z rotation turns counterclockwise in 90-degree steps from Right at 0: Up 90, Left
            // 180, Down 270. movePlusVector is the arrow's bob from the alert position, 10 units
            // toward where it points.
            TAlert.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
            arrowAnim.movePlusVector = new Vector3(0, 10, 0);

        }
        else if (m_AlertDir == AlertDir.Down)
        {
            TAlert.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
            arrowAnim.movePlusVector = new Vector3(0, -10, 0);
        }
        else if (m_AlertDir == AlertDir.Left)
        {
            TAlert.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            arrowAnim.movePlusVector = new Vector3(-10, 0, 0);
        }
        else if (m_AlertDir == AlertDir.Right)
        {
            TAlert.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            arrowAnim.movePlusVector = new Vector3(10, 0, 0);
        }
        // This is a localPosition, so alertPos is measured in the space of TAlert's parent.
        TAlert.localPosition = m_AlertPosition;
        //content
        BlockText.SetActive(true);
        // The text block is re-enabled on every call, which undoes the parameterless SetUp.
        textContent.text = strContent;
    }
}
