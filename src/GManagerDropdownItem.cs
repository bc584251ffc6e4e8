/*
 * Hides the dropdown row named "Item 0:", the placeholder option GManagerUI puts first in each
 * dropdown.
 */
using UnityEngine;

public class GManagerDropdownItem : MonoBehaviour
{

    void Start()
    {
        if (name.StartsWith("Item 0:"))
        {
            gameObject.SetActive(false);
        }
    }
}
