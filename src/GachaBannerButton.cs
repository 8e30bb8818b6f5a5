/*
 * Concrete banner button that adds no members to AbstractSwipeBannerButton.
 */
using UnityEngine;

public class GachaBannerButton : AbstractSwipeBannerButton
{
}
