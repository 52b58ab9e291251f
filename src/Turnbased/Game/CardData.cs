/*
 * An asset holding one card's content. Every card's Init reads title and image, ActionCard uses ap
 * as its cost, CornerCard shows subtext, and BadCard shows imageSecondary once reformed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turnbased.Game
{
    [CreateAssetMenu(fileName = "New CardData", menuName = "Card Data", order = 51)]
    public class CardData : ScriptableObject
    {
        [SerializeField] public string title;
        [SerializeField] public string subtext;
        [SerializeField] public int ap;
        
        [SerializeField] public Sprite image;
        [SerializeField] public Sprite imageSecondary;
    }
}
