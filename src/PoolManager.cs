/*
 * Keeps named pools of audio clips and prefab instances; each lookup scans its list in order and
 * uses the first entry whose name matches. A GameObject pool instantiates inactive copies under
 * the manager in advance. Spawn hands out the first inactive copy, or adds a new one when none is
 * free, and despawning just deactivates the copy. Being active is the only mark of use, so
 * deactivating a pooled object anywhere frees it for reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PoolManager : SingletonMonoBehaviour<PoolManager>
{
    [Serializable]
    public class AudioClipPool
    {
        private string m_uniqueName;
        private AudioClip m_auidoClip;

        public AudioClipPool(string uniqueName, AudioClip audioClip)
        {
            m_uniqueName = uniqueName;
            m_auidoClip = audioClip;
        }

        /// <summary>
        /// Unloads the clip's sample data and drops the reference, after which Get returns null.
        /// </summary>
        public void UnLoad()
        {
            m_auidoClip.UnloadAudioData();
            m_auidoClip = null;
        }

        public AudioClip Get()
        {
            return m_auidoClip;
        }

        public string UniqueName()
        {
            return m_uniqueName;
        }
    }


    [SerializeField]
    private List<AudioClipPool> m_audioClipPools = new List<AudioClipPool>();
    

    // GameObject Pool
    [Serializable]
    public class GameObjectPool
    {
        /// <summary>
        /// Not serialized, but kept so that Spawn can grow the pool after construction.
        /// </summary>
        private GameObject m_original = null;

        [SerializeField]
        private string m_uniqueName = null;

        [SerializeField]
        private List<GameObject> m_gameObjects = new List<GameObject>();

        /// <summary>
        /// For example, max 3 creates three inactive copies; max 0 creates none until the first
        /// Spawn.
        /// </summary>
        public GameObjectPool(string uniqueName, GameObject original, int max)
        {
            m_uniqueName = uniqueName;
            m_original = original;
            for (int i = 0; i < max; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity) as GameObject;
                // Every copy is parented under the manager, so the copies share its place in the
                // hierarchy.
                go.transform.parent = SingletonMonoBehaviour<PoolManager>.Instance.transform;
                go.SetActive(false);
                m_gameObjects.Add(go);
            }
        }

        public void UnLoad()
        {
            m_original = null;
            for (int i = 0; i < m_gameObjects.Count; i++)
            {
                // Skips entries that Unity has already destroyed, which compare equal to null.
                if (m_gameObjects[i] != null)
                {
                    UnityEngine.Object.DestroyImmediate(m_gameObjects[i]);
                }
            }
            m_gameObjects.Clear();
        }

        /// <summary>
        /// Returns the copy still inactive; SpawnGameObject sets its position first and then
        /// activates it. The pool grows without limit when every copy is in use.
        /// </summary>
        public GameObject Spawn()
        {
            for (int i = 0; i < m_gameObjects.Count; i++)
            {
                if (m_gameObjects[i].activeSelf == false)
                {
                    return m_gameObjects[i];
                }
            }

            // 풀이 다 찼으면 새로 생성
            GameObject go = UnityEngine.Object.Instantiate(m_original, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = SingletonMonoBehaviour<PoolManager>.Instance.transform;
            go.SetActive(false);
            m_gameObjects.Add(go);
            return go;
        }

        public void DeSpawn(GameObject go)
        {
            for (int i = 0; i < m_gameObjects.Count; i++)
            {
                // Objects that are not in this pool, or that are already inactive, are left alone.
                if (m_gameObjects[i] == go && m_gameObjects[i].activeSelf == true)
                {
                    m_gameObjects[i].SetActive(false);
                }
            }
        }

        public string UniqueName()
        {
            return m_uniqueName;
        }
    }

    [SerializeField]
    private List<GameObjectPool> m_gameObjectPools = new List<GameObjectPool>();

    // AudioClip Pool
    public void SetAudioClipPool(string uniqueName, AudioClip audioClip)
    {
        // Names are not checked for duplicates; if a name is added twice, GetAudioClip returns the
        // clip that was added first.
        m_audioClipPools.Add(new AudioClipPool(uniqueName, audioClip));
    }

    public AudioClip GetAudioClip(string uniqueName)
    {
        for (int i = 0; i < m_audioClipPools.Count; i++)
        {
            if (m_audioClipPools[i].UniqueName() == uniqueName)
            {
                return m_audioClipPools[i].Get();
            }
        }
        return null;
    }
   
    // GameObject Pool

    public bool IsGameObjectPool(string uniqueName)
    {
        for (int i = 0; i < m_gameObjectPools.Count; i++)
        {
            if (m_gameObjectPools[i].UniqueName() == uniqueName)
            {
                return true;
            }
        }
        return false;
    }

    public void SetGameObjectPool(string uniqueName, GameObject original, int max = 1)
    {
        // Adding the same name again creates a second pool, but every name lookup stops at the
        // first one.
        m_gameObjectPools.Add(new GameObjectPool(uniqueName, original, max));
    }

    public GameObject SpawnGameObject(string uniqueName, Vector3 position, Quaternion rotation)
    {
        for (int i = 0; i < m_gameObjectPools.Count; i++)
        {
            if (m_gameObjectPools[i].UniqueName() == uniqueName)
            {
                GameObject go = m_gameObjectPools[i].Spawn();
                go.transform.position = position;
                go.transform.rotation = rotation;
                // Activated last, so OnEnable handlers already see the new position and rotation.
                go.SetActive(true);
                return go;
            }
        }
        // An unknown name returns null without creating a pool.
        return null;
    }

    public void DespwanGameObject(string uniqueName, GameObject go)
    {
        for (int i = 0; i < m_gameObjectPools.Count; i++)
        {
            if (m_gameObjectPools[i].UniqueName() == uniqueName)
            {
                m_gameObjectPools[i].DeSpawn(go);
                break;
            }
        }
    }

    /// <summary>
    /// Destroys every pooled instance and removes all GameObject pools; audio clip pools are left
    /// as they are.
    /// </summary>
    public void UnloadAllGameObjects()
    {
        for (int i = 0; i < m_gameObjectPools.Count; i++)
        {
            m_gameObjectPools[i].UnLoad();
        }

        m_gameObjectPools.Clear();
    }
}
