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
            GameObject tmp = Instantiate(textPrefab, contentHolder.transform, false);
            TextMeshProUGUI text = tmp.GetComponentInChildren<TextMeshProUGUI>();
            text.text = message;
            // Index 0 puts the newest message at the top of the log.
            tmp.transform.SetSiblingIndex(0);
        }
    }
}
