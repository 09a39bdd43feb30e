/*
 * Exposes the assigned Win's displayStats so another component can trigger the results display.
 */
using UnityEngine;

public class WinningFade : MonoBehaviour
{

    public Win win;


    public void displayUI()
    {
        win.displayStats();
    }
}
