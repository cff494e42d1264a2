using System.Collections.Generic;
using UnityEngine;

namespace Zalretec
{
    /// <summary>
    /// Engine helpers shared by the scene scripts.
    /// </summary>
    public static class UnityIssue
    {
        /// <summary>
        /// The direct children of parent in sibling order, not their descendants. Inactive children
        /// are left out unless includeInactive is set.
        /// </summary>
        public static Transform[] GetFirstChildren(Transform parent, bool includeInactive)
        {
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (includeInactive || child.gameObject.activeSelf)
                {
                    children.Add(child);
                }
            }
            return children.ToArray();
        }
    }
}
