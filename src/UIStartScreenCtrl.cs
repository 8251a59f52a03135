/*
 * Start screen controller; scene loading and quitting come from UIBaseCtrl.
 */
using UnityEngine;

public class UIStartScreenCtrl : UIBaseCtrl
{
    void Start()
    {
        
    }
}
