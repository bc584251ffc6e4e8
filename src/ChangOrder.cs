using UnityEngine;
using UnityEngine.UI;
public class ChangOrder : MonoBehaviour
{
    public int order=0;
    // Start is called before the first frame update
    void Start()
    {
        Canvas canvas = GetComponent<Canvas>();
        // Adds a Canvas if none exists, because sorting order can only be overridden on a Canvas.
        if (canvas == null)
        {
            canvas = gameObject.AddComponent<Canvas>();
        }

        // Without overrideSorting the nested Canvas keeps its parent's order and sortingOrder has
        // no effect.
        canvas.overrideSorting = true;
        canvas.sortingOrder = order;
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
