/*
 * Wraps the PhotoGet prefab as a UI panel, and the prefab's return button hides the panel.
 */
using UnityEngine;

public class CameraUI : UIController
{
    public PhotoGet _photo;

    protected override void Create()
    {
        _photo = PrefabObject.GetComponent<PhotoGet>();

        _photo.ReturnBtn.onClick.AddListener(Hide);
    }
}
