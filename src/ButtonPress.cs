/*
 * Receives pointer-down events; the handler currently does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonPress : MonoBehaviour, IPointerDownHandler
{
    public GameObject SendObj;
    public string Fun;
    
  

    public void OnPointerDown(PointerEventData eventData)
    {
    }
}
