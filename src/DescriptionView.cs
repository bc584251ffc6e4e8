/*
 * Holds the texts, the button and the two objects that DescriptionUI updates for each step.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionView : MonoBehaviour
{
    public Text NpcName;
    public Text NpcTalk;

    public Text BtnLib;
    public Button BtnNext;

	public GameObject A3;
	public GameObject A4;
}
