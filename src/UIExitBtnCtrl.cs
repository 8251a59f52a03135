/*
 * Button handler that loads the game UI through GameManager.
 */
using UnityEngine;

public class UIExitBtnCtrl : MonoBehaviour
{
    public void ExitMenu()
    {
        Poker.GameManager.LoadGameUI();
    }
}
