/*
 * Holds the get-out button of the jail popup that JailCornerCard shows.
 */
using UnityEngine;

namespace Turnbased.Game
{
    public class JailMenu : MonoBehaviour
    {
        [SerializeField] public GameObject getOutButton;
    }
}
