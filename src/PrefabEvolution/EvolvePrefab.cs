/*
 * Prefab Evolution script that clears its Links and Modifications on Awake when running outside
 * the editor, and adds context-menu entries calling SetHideInternalObjects with true or false.
 */
using UnityEngine;

namespace PrefabEvolution
{
    [AddComponentMenu("")]
    public class EvolvePrefab : PEPrefabScript
    {
        void Awake()
        {
            if (Application.isEditor) // links are only cleared outside the editor
                return;
            Links = null;
            Modifications = null;
        }

        [ContextMenu("HideInternals")]
        private void HideInternals()
        {
            SetHideInternalObjects(true);
        }

        [ContextMenu("ShowInternals")]
        private void ShowInternals()
        {
            SetHideInternalObjects(false);
        }
    }
}
