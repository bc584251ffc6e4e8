/*
 * Lets a component request a prefab by asset name through the PrefabManager singleton and receive
 * it in Prefab, with OnCompleted called once it is assigned.
 */
using UnityEngine;

using System;

public class PrefabSlot : MonoBehaviour
{
    public GameObject Prefab;
    public Action<PrefabSlot> OnCompleted;

    public void Load(string assetName)
    {
        PrefabManager.Instance.Load(this, assetName);
    }

    public void LoadParticle(int id)
    {
        if (id <= 0)
        {
            Load(null);
        }
        else
        {
            // Ids are zero-padded to three digits, so 7 becomes "eu_007" and then path
            // "pe/eu_007"; ids of 0 or less clear the slot.
            string assetName = string.Format("eu_{0:000}", id);
            LoadParticle(assetName);
        }
    }

    public void LoadParticle(string assetName)
    {
        string path = "pe/" + assetName;
        Load(path);
    }
}
