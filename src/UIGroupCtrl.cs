/*
 * Shows or hides a UI group by setting its CanvasGroup alpha and raycast blocking together.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIGroupCtrl : MonoBehaviour
{
    private CanvasGroup _canvasGroup;

    private CanvasGroup CG
    {
        get
        {
            if (_canvasGroup == null) _canvasGroup = GetComponent<CanvasGroup>();
            return _canvasGroup;
        }
    }

    [ContextMenu("介面ON")]
    public void SwitchOn()
    {
        CG.blocksRaycasts = true;
        CG.alpha = 1;
    }

    [ContextMenu("介面OFF")]
    public void SwitchOff()
    {
        CG.blocksRaycasts = false;
        CG.alpha = 0;
    }
    public void Switch()
    {
        CG.blocksRaycasts = !CG.blocksRaycasts;
        // Alpha is taken from the flipped raycast flag, so the two always match after Switch.
        CG.alpha = CG.blocksRaycasts ? 1 : 0;
    }
}
