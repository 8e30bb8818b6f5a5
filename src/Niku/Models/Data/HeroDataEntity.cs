/*
 * Describes a hero's master data: name and card number, base and max stats with bonuses, knockback
 * weight, combo, attack type, attribute and size, special and ability ids, evolution and level map
 * links, face position, deck values, title and publish time.
 */
using System;

namespace Niku.Models.Data
{
	public interface HeroDataEntity : IdentifiableEntity
	{
		string name { get; set; }
		int cardNumber { get; set; }
		int characterInfoId { get; set; }
		int sdCharacterId { get; set; }
		int attackType { get; set; }
		/// <summary>
		/// Each stat has a base value here, a max value (maxAttack, maxSpeed, maxHp), a bonus and a
		/// max bonus, so a stat change touches four members.
		/// </summary>
		int baseAttack { get; set; }
		int baseSpeed { get; set; }
		int rarity { get; set; }
		int baseHp { get; set; }
		int maxLevel { get; set; }
		int maxKizuna { get; set; }
		int maxAttack { get; set; }
		int maxSpeed { get; set; }
		int maxHp { get; set; }
		int maxHpBonus { get; set; }
		int maxAttackBonus { get; set; }
		int maxSpeedBonus { get; set; }
		int hpBonus { get; set; }
		int attackBonus { get; set; }
		int speedBonus { get; set; }
		int knockbackWeight { get; set; }
		int comboId { get; set; }
		int category { get; set; }
		int attribute { get; set; }
		int specialTurn { get; set; }
		int size { get; set; }
		int specialId { get; set; }
		/// <summary>
		/// Two plain ability ids and two composite ability ids give the hero a first and a second
		/// of each kind.
		/// </summary>
		int abilityId { get; set; }
		int secondAbilityId { get; set; }
		int compositeAbilityId { get; set; }
		int secondCompositeAbilityId { get; set; }
		int baseExp { get; set; }
		int price { get; set; }
		int baseEvolutionHeroId { get; set; }
		int levelMapHeroType { get; set; }
		/// <summary>
		/// facePosX and facePosY are ints, so the face position is held in whole units.
		/// </summary>
		int facePosX { get; set; }
		int facePosY { get; set; }
		int deck { get; set; }
		int pvpDeck { get; set; }
		string titleName { get; set; }
		DateTime publishAt { get; set; }
		int type { get; set; }
		int initEquipmentSlotCount { get; set; }
	}
}
