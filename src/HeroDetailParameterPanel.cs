/*
 * Specialises AbstractHeroDetailParameterPanel without adding any members.
 */
using UnityEngine;
using Beltelio.Scene;
using Niku.Models.Data;

public class HeroDetailParameterPanel : AbstractHeroDetailParameterPanel {

}
