/*
 * Serializable settings for one named pool of prefab copies, plus a component tagging an object
 * with its pool name and pooled state.
 */
using UnityEngine;

namespace BallObjectPool
{
    [System.Serializable]
    public class PoolInfo
    {
        public string poolName;
        public GameObject prefab;
        public int poolSize;
        public bool fixedSize;
    }

    public class PoolObject : MonoBehaviour
    {
        public string poolName;
        public bool isPooled = false;
    }
}
