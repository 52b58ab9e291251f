/*
 * A scrolling play log. Each Add creates a text row and moves it to sibling index 0, so the newest
 * message is listed first.
 */
using UnityEngine;
using TMPro;

namespace Turnbased.UI
{
    public class PlayLogger : MonoBehaviour
    {
        [SerializeField] GameObject textPrefab;
        [SerializeField] GameObject contentHolder;

        public void Add(string message)
        {
            GameObject entry = Instantiate(textPrefab, contentHolder.transform, false);
            // GetComponentInChildren also searches the entry itself, so the prefab may hold its
            // text at the root or in a child.
            TextMeshProUGUI text = entry.GetComponentInChildren<TextMeshProUGUI>();
            text.text = message;
            entry.transform.SetSiblingIndex(0);
        }
    }
}
