/*
 * Popup whose invite button starts the friend-invite flow and then closes the popup.
 */
using UnityEngine;

public class GiftNotSentInvitePopup : IngamePopup {
	public UIButton inviteButton;

	protected override void ManualStart() {
		UIEventListener.Get(inviteButton.gameObject).onClick = delegate {
			Session.IntegrationService.InviteFriends();
			Close();
		};
	}
}
