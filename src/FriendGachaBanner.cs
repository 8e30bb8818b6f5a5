/*
 * Declares a still-image banner type that adds nothing to its base.
 */
using UnityEngine;

public class FriendGachaBanner : AbstractStillImageBanner {
	
}
