/*
 * Holds the review screen's scroll list and three buttons, which OverviewUI wires.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Overview : MonoBehaviour {

    public LoopVerticalScrollRect OverViewScroll;
    public Button RightUpExitButton;
    public Button ExitButton;
    public Button PlayAgainButton;

}
