/*
 * Keeps a single child instance of the assigned prefab under this object, in edit mode and at
 * runtime, and re-checks it each time the component is enabled. Initialize reuses the clone it
 * already references, or finds a child named "<prefab name>(Clone)". It destroys the clone when
 * the prefab is cleared or the clone's name no longer matches. Otherwise it instantiates a fresh
 * copy that takes the prefab's local transform. Outside play mode, every object in the clone gets
 * hide flags that keep it out of saved scenes and make it uneditable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PrefabInstantiate : MonoBehaviour
{
    /// <summary>
    /// Outside play mode these flags go on every transform in the clone, so the editor neither
    /// saves the generated objects nor lets anyone edit them.
    /// </summary>
    private const HideFlags OBJECT_HIDE_FLAGS = HideFlags.DontSaveInEditor | HideFlags.NotEditable;

    public GameObject prefab;

    [HideInInspector, SerializeField]
    private GameObject _clone;
    public GameObject clone
    {
        get { return _clone; }
        set { _clone = value; }
    }

    void OnEnable()
    {
        Initialize();
    }

    public void Initialize()
    {
        // Clearing the prefab removes the current clone and stops there, so nothing new is
        // created.
        if (prefab == null)
        {
            if (_clone != null)
            {
                DestroyImmediate(_clone, true);
            }
            return;
        }

        string goName = prefab.name + "(Clone)";

        // A lost reference is recovered by child name, so re-enabling does not stack duplicates;
        // for example, prefab "Tree" looks for a child named "Tree(Clone)".
        if (!_clone)
        {
            Transform tr = transform.Find(goName);

            if (tr)
            {
                _clone = tr.gameObject;
            }
        }

        if (_clone != null)
        {
            // Prefab changed -- delete the old object
            if (_clone.name != prefab.name && _clone.name != goName)
            {
                DestroyImmediate(_clone, true);
                _clone = null;
            }
        }

        if (_clone == null)
        {
            // Assigning transform.parent keeps the world pose, so the local position, rotation and
            // scale are then overwritten with the prefab's own values.
            _clone = Instantiate(prefab);

            if (_clone)
            {
                _clone.transform.parent = transform;
                _clone.transform.localPosition = prefab.transform.localPosition;
                _clone.transform.localEulerAngles = prefab.transform.localEulerAngles;
                _clone.transform.localScale = prefab.transform.localScale;
                if (!Application.isPlaying)
                {
                    Transform[] childs = _clone.GetComponentsInChildren<Transform>(true);
                    foreach (Transform tr in childs)
                    {
                        tr.gameObject.hideFlags = OBJECT_HIDE_FLAGS;
                    }
                }
            }
        }
        else
        {
            // Flags are re-applied only when the root's flags differ, so a clone that already
            // carries them is left alone.
            if (!Application.isPlaying && _clone.hideFlags != OBJECT_HIDE_FLAGS)
            {
                Transform[] childs = _clone.GetComponentsInChildren<Transform>(true);
                foreach (Transform tr in childs)
                {
                    tr.gameObject.hideFlags = OBJECT_HIDE_FLAGS;
                }
            }
        }
    }
}
