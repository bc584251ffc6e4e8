/*
 * Lets a UI element be dragged with the pointer and snaps it into place when dropped. Awake caches
 * half-screen values and the RectTransform. OnDrag moves the element to the pointer's world
 * position on every drag event. OnDrop picks a target position from the element's local position
 * and tweens there with uTweenPosition over 0.1 s.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using uTools;

public class MenuDrag : MonoBehaviour, IDragHandler, IDropHandler
{
    float Endx;
    float Endy;
    RectTransform _transform;
    Vector3 lastPos;
    float duration = 0.1f;

    void Awake()
    {
        Endx = Screen.width / 2;
        Endy = Screen.height / 2;
        _transform = gameObject.GetComponent<RectTransform>();
        Debug.Log("endX:" + Endx + " endY:" + Endy);
    }


    public void OnDrag(PointerEventData eventData)
    {
        
            // The pivot is set to the bottom-left so that the pointer's world point places the
            // element's lower-left corner.
            this.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            this.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public void OnDrop(PointerEventData eventData)
    {
        
        // The vertical bands are checked first and the edges only after them. For example, y=-1030
        // goes to -1074.5 and y=-50 goes to -60. Otherwise x decides: x=400 goes to 580 and x=200
        // goes to 60.
        if(this.transform.localPosition.y < - 1024.5f)
        {
            lastPos = new Vector3(this.transform.localPosition.x, -1074.5f, this.transform.localPosition.z);
            uTweenPosition.Begin(this.gameObject, this.transform.localPosition, lastPos, duration, 0f);
        }
        else if(this.transform.localPosition.y > -110)
        {
            lastPos = new Vector3(this.transform.localPosition.x, -60, this.transform.localPosition.z);
            uTweenPosition.Begin(this.gameObject, this.transform.localPosition, lastPos, duration, 0f);
        }
        else
        {
            if(this.transform.localPosition.x >= 320)
            {
                lastPos = new Vector3(580, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            else
            {
                lastPos = new Vector3(60, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            uTweenPosition.Begin(this.gameObject, this.transform.localPosition, lastPos, duration, 0f);

        }
        


    }
    
}
