// Stand-in for the PrefabEvolution plug-in's base class, which src/PrefabEvolution/EvolvePrefab.cs extends.
using System.Collections.Generic;
using UnityEngine;

namespace PrefabEvolution
{
    public class PEPrefabScript : MonoBehaviour
    {
        public List<Object> Links;
        public List<Object> Modifications;

        /// <summary>Sets or clears HideInHierarchy on the GameObjects of its children.</summary>
        public void SetHideInternalObjects(bool hide)
        {
            foreach (Transform child in transform)
                child.gameObject.hideFlags = hide ? child.gameObject.hideFlags | HideFlags.HideInHierarchy : child.gameObject.hideFlags & ~HideFlags.HideInHierarchy;
        }
    }
}
