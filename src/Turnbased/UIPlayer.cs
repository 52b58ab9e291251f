/*
 * A lobby row view. SetPlayer stores the player and shows its name and icon, so playerIcon must be
 * set before it is called, as UILobby does.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turnbased
{
	public class UIPlayer : MonoBehaviour
	{
		[SerializeField] Text text;
        [SerializeField] Image icon;

		Player player;

		public void SetPlayer (Player player)
		{
			this.player = player;
			text.text = player.GetPlayerName();
            icon.sprite = player.playerIcon;
        }
	}
}
