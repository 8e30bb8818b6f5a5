/*
 * Holds a hero record: 41 integer stats and ids, two strings and a publish time. These are mapped
 * from JSON keys through virtual properties and saved to or loaded from a binary stream. Every int
 * property keeps its value XOR-masked with IntShieldValue in its protected field, unmasking on get
 * and masking on set. Strings and the DateTime are kept plain. WriteToStream and ReadFromStream
 * move the raw fields, so masked ints travel unchanged. The two methods must list fields in the
 * same order and types, because the format carries no names, only the strings' own length
 * prefixes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Niku.Models.Data.Response;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class HeroDataGenerated : AbstractEntity, IBinaryStream, HeroDataEntity, IdentifiableEntity
{
	// Shield Value must be < 2^31 - 1 = 2147483647;
	private const int IntShieldValue = 7327445;
	// Shield Value must be < 2^63 - 1 = 2^31 * 2^32 - 1
	private const long LongShieldValue = 52964169515137147;
	
	protected	int	_id;
	/// <summary>
	/// Json.NET assigns through this property, so an id from JSON goes through the setter and is
	/// masked as it is stored.
	/// </summary>
	[JsonProperty ("id")]
	public virtual int id {
		get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
		// Trace with v = 1: the setter stores 1 ^ IntShieldValue. That is neither 0 nor
		// IntShieldValue, so the getter XORs again and returns 1.
		set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	string	_name;
	[JsonProperty ("name")]
	public virtual string name {
		// Strings are never masked; name is stored and returned exactly as given.
		get { return _name; }
		set { _name = value; }
	}
	
	protected	int	_cardNumber;
	[JsonProperty ("card_number")]
	public virtual int cardNumber {
		get { return _cardNumber == 0 || _cardNumber == IntShieldValue ? _cardNumber : _cardNumber ^ IntShieldValue; }
		set { _cardNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_characterInfoId;
	[JsonProperty ("character_info_id")]
	public virtual int characterInfoId {
		get { return _characterInfoId == 0 || _characterInfoId == IntShieldValue ? _characterInfoId : _characterInfoId ^ IntShieldValue; }
		set { _characterInfoId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_sdCharacterId;
	[JsonProperty ("sd_character_id")]
	public virtual int sdCharacterId {
		get { return _sdCharacterId == 0 || _sdCharacterId == IntShieldValue ? _sdCharacterId : _sdCharacterId ^ IntShieldValue; }
		set { _sdCharacterId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_attackType;
	[JsonProperty ("attack_type")]
	public virtual int attackType {
		get { return _attackType == 0 || _attackType == IntShieldValue ? _attackType : _attackType ^ IntShieldValue; }
		set { _attackType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_baseAttack;
	[JsonProperty ("base_attack")]
	public virtual int baseAttack {
		get { return _baseAttack == 0 || _baseAttack == IntShieldValue ? _baseAttack : _baseAttack ^ IntShieldValue; }
		set { _baseAttack = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_baseSpeed;
	[JsonProperty ("base_speed")]
	public virtual int baseSpeed {
		get { return _baseSpeed == 0 || _baseSpeed == IntShieldValue ? _baseSpeed : _baseSpeed ^ IntShieldValue; }
		set { _baseSpeed = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_rarity;
	[JsonProperty ("rarity")]
	public virtual int rarity {
		get { return _rarity == 0 || _rarity == IntShieldValue ? _rarity : _rarity ^ IntShieldValue; }
		set { _rarity = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_baseHp;
	[JsonProperty ("base_hp")]
	public virtual int baseHp {
		get { return _baseHp == 0 || _baseHp == IntShieldValue ? _baseHp : _baseHp ^ IntShieldValue; }
		set { _baseHp = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_maxLevel;
	[JsonProperty ("max_level")]
	public virtual int maxLevel {
		get { return _maxLevel == 0 || _maxLevel == IntShieldValue ? _maxLevel : _maxLevel ^ IntShieldValue; }
		set { _maxLevel = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_maxKizuna;
	[JsonProperty ("max_kizuna")]
	public virtual int maxKizuna {
		get { return _maxKizuna == 0 || _maxKizuna == IntShieldValue ? _maxKizuna : _maxKizuna ^ IntShieldValue; }
		set { _maxKizuna = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_maxAttack;
	[JsonProperty ("max_attack")]
	public virtual int maxAttack {
		get { return _maxAttack == 0 || _maxAttack == IntShieldValue ? _maxAttack : _maxAttack ^ IntShieldValue; }
		set { _maxAttack = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_maxSpeed;
	[JsonProperty ("max_speed")]
	public virtual int maxSpeed {
		get { return _maxSpeed == 0 || _maxSpeed == IntShieldValue ? _maxSpeed : _maxSpeed ^ IntShieldValue; }
		set { _maxSpeed = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_maxHp;
	[JsonProperty ("max_hp")]
	public virtual int maxHp {
		get { return _maxHp == 0 || _maxHp == IntShieldValue ? _maxHp : _maxHp ^ IntShieldValue; }
		set { _maxHp = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	/// <summary>
	/// Stored masked like the rest. The class does not check that a bonus or base value stays
	/// within its max counterpart, so any int is accepted.
	/// </summary>
	protected	int	_maxHpBonus;
	[JsonProperty ("max_hp_bonus")]
	public virtual int maxHpBonus {
		get { return _maxHpBonus == 0 || _maxHpBonus == IntShieldValue ? _maxHpBonus : _maxHpBonus ^ IntShieldValue; }
		set { _maxHpBonus = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_maxAttackBonus;
	[JsonProperty ("max_attack_bonus")]
	public virtual int maxAttackBonus {
		get { return _maxAttackBonus == 0 || _maxAttackBonus == IntShieldValue ? _maxAttackBonus : _maxAttackBonus ^ IntShieldValue; }
		set { _maxAttackBonus = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_maxSpeedBonus;
	[JsonProperty ("max_speed_bonus")]
	public virtual int maxSpeedBonus {
		get { return _maxSpeedBonus == 0 || _maxSpeedBonus == IntShieldValue ? _maxSpeedBonus : _maxSpeedBonus ^ IntShieldValue; }
		set { _maxSpeedBonus = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_hpBonus;
	[JsonProperty ("hp_bonus")]
	public virtual int hpBonus {
		get { return _hpBonus == 0 || _hpBonus == IntShieldValue ? _hpBonus : _hpBonus ^ IntShieldValue; }
		set { _hpBonus = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_attackBonus;
	[JsonProperty ("attack_bonus")]
	public virtual int attackBonus {
		get { return _attackBonus == 0 || _attackBonus == IntShieldValue ? _attackBonus : _attackBonus ^ IntShieldValue; }
		set { _attackBonus = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_speedBonus;
	[JsonProperty ("speed_bonus")]
	public virtual int speedBonus {
		get { return _speedBonus == 0 || _speedBonus == IntShieldValue ? _speedBonus : _speedBonus ^ IntShieldValue; }
		set { _speedBonus = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_knockbackWeight;
	[JsonProperty ("knockback_weight")]
	public virtual int knockbackWeight {
		get { return _knockbackWeight == 0 || _knockbackWeight == IntShieldValue ? _knockbackWeight : _knockbackWeight ^ IntShieldValue; }
		set { _knockbackWeight = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_comboId;
	[JsonProperty ("combo_id")]
	public virtual int comboId {
		get { return _comboId == 0 || _comboId == IntShieldValue ? _comboId : _comboId ^ IntShieldValue; }
		set { _comboId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_category;
	[JsonProperty ("category")]
	public virtual int category {
		get { return _category == 0 || _category == IntShieldValue ? _category : _category ^ IntShieldValue; }
		set { _category = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_attribute;
	[JsonProperty ("attribute")]
	public virtual int attribute {
		get { return _attribute == 0 || _attribute == IntShieldValue ? _attribute : _attribute ^ IntShieldValue; }
		set { _attribute = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_specialTurn;
	[JsonProperty ("special_turn")]
	public virtual int specialTurn {
		get { return _specialTurn == 0 || _specialTurn == IntShieldValue ? _specialTurn : _specialTurn ^ IntShieldValue; }
		set { _specialTurn = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_size;
	[JsonProperty ("size")]
	public virtual int size {
		get { return _size == 0 || _size == IntShieldValue ? _size : _size ^ IntShieldValue; }
		set { _size = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_specialId;
	[JsonProperty ("special_id")]
	public virtual int specialId {
		get { return _specialId == 0 || _specialId == IntShieldValue ? _specialId : _specialId ^ IntShieldValue; }
		set { _specialId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_abilityId;
	[JsonProperty ("ability_id")]
	public virtual int abilityId {
		get { return _abilityId == 0 || _abilityId == IntShieldValue ? _abilityId : _abilityId ^ IntShieldValue; }
		set { _abilityId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_secondAbilityId;
	[JsonProperty ("second_ability_id")]
	public virtual int secondAbilityId {
		get { return _secondAbilityId == 0 || _secondAbilityId == IntShieldValue ? _secondAbilityId : _secondAbilityId ^ IntShieldValue; }
		set { _secondAbilityId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_compositeAbilityId;
	[JsonProperty ("composite_ability_id")]
	public virtual int compositeAbilityId {
		get { return _compositeAbilityId == 0 || _compositeAbilityId == IntShieldValue ? _compositeAbilityId : _compositeAbilityId ^ IntShieldValue; }
		set { _compositeAbilityId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_secondCompositeAbilityId;
	[JsonProperty ("second_composite_ability_id")]
	public virtual int secondCompositeAbilityId {
		get { return _secondCompositeAbilityId == 0 || _secondCompositeAbilityId == IntShieldValue ? _secondCompositeAbilityId : _secondCompositeAbilityId ^ IntShieldValue; }
		set { _secondCompositeAbilityId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_baseExp;
	[JsonProperty ("base_exp")]
	public virtual int baseExp {
		get { return _baseExp == 0 || _baseExp == IntShieldValue ? _baseExp : _baseExp ^ IntShieldValue; }
		set { _baseExp = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_price;
	[JsonProperty ("price")]
	public virtual int price {
		get { return _price == 0 || _price == IntShieldValue ? _price : _price ^ IntShieldValue; }
		set { _price = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_baseEvolutionHeroId;
	[JsonProperty ("base_evolution_hero_id")]
	public virtual int baseEvolutionHeroId {
		get { return _baseEvolutionHeroId == 0 || _baseEvolutionHeroId == IntShieldValue ? _baseEvolutionHeroId : _baseEvolutionHeroId ^ IntShieldValue; }
		set { _baseEvolutionHeroId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_levelMapHeroType;
	[JsonProperty ("level_map_hero_type")]
	public virtual int levelMapHeroType {
		get { return _levelMapHeroType == 0 || _levelMapHeroType == IntShieldValue ? _levelMapHeroType : _levelMapHeroType ^ IntShieldValue; }
		set { _levelMapHeroType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	/// <summary>
	/// Negative values round-trip too. The mask is below 2^31, so XOR leaves the sign bit alone and
	/// a negative coordinate stays negative in storage.
	/// </summary>
	protected	int	_facePosX;
	[JsonProperty ("face_pos_x")]
	public virtual int facePosX {
		get { return _facePosX == 0 || _facePosX == IntShieldValue ? _facePosX : _facePosX ^ IntShieldValue; }
		set { _facePosX = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_facePosY;
	[JsonProperty ("face_pos_y")]
	public virtual int facePosY {
		get { return _facePosY == 0 || _facePosY == IntShieldValue ? _facePosY : _facePosY ^ IntShieldValue; }
		set { _facePosY = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_deck;
	[JsonProperty ("deck")]
	public virtual int deck {
		get { return _deck == 0 || _deck == IntShieldValue ? _deck : _deck ^ IntShieldValue; }
		set { _deck = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_pvpDeck;
	[JsonProperty ("pvp_deck")]
	public virtual int pvpDeck {
		get { return _pvpDeck == 0 || _pvpDeck == IntShieldValue ? _pvpDeck : _pvpDeck ^ IntShieldValue; }
		set { _pvpDeck = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	string	_titleName;
	[JsonProperty ("title_name")]
	public virtual string titleName {
		get { return _titleName; }
		set { _titleName = value; }
	}
	
	/// <summary>
	/// Kept plain and parsed by DateTimeConverter. The binary form keeps only Ticks, so
	/// DateTimeKind does not survive a stream round trip and comes back Unspecified.
	/// </summary>
	protected	System.DateTime	_publishAt;
	[JsonProperty ("publish_at")]
	[JsonConverter (typeof(DateTimeConverter))]
	public virtual System.DateTime publishAt {
		get { return _publishAt; }
		set { _publishAt = value; }
	}
	
	protected	int	_type;
	[JsonProperty ("type")]
	public virtual int type {
		get { return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue; }
		set { _type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_initEquipmentSlotCount;
	[JsonProperty ("init_equipment_slot_count")]
	public virtual int initEquipmentSlotCount {
		get { return _initEquipmentSlotCount == 0 || _initEquipmentSlotCount == IntShieldValue ? _initEquipmentSlotCount : _initEquipmentSlotCount ^ IntShieldValue; }
		set { _initEquipmentSlotCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	/// <summary>
	/// A fresh instance has every int field at 0, which the getters return as 0 because 0 is never
	/// masked. Strings start null and publishAt starts at DateTime.MinValue.
	/// </summary>
	public HeroDataGenerated ()
	{
	}

	/// <summary>
	/// Gets the null object.
	/// </summary>
	public static HeroData Null {
		get {
			// Each access calls GetNullObject again. isNull compares references, so it depends on
			// this handing back the same instance every time.
			return AbstractEntity.GetNullObject<HeroData> ();
		}
	}
	/// <summary>
	/// Gets a value indicating the entity is the null object.
	/// </summary>
	public bool isNull {
		get {
			return (object) this == (object) Null; 
		}
	}
	
	private void aotCompilerHint ()
	{
		new System.Collections.Generic.SortedDictionary <int, HeroData> ().Clear ();
		new System.Collections.Generic.SortedDictionary <string, HeroData> ().Clear ();
	}
	
/// <summary>
/// Writes the raw fields, not the properties, so each int lands in the stream still masked. For
/// example, a rarity of r set through the property writes r ^ IntShieldValue. With both strings
/// empty, a record takes 41 × 4 + 8 + 2 = 174 bytes, since an empty string writes a one-byte zero
/// length.
/// </summary>
public void WriteToStream(System.IO.BinaryWriter bw) {
	bw.Write(_id);
	// A null name is written as an empty string, so a null name reads back as empty.
	bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
	bw.Write(_cardNumber);
	bw.Write(_characterInfoId);
	bw.Write(_sdCharacterId);
	bw.Write(_attackType);
	bw.Write(_baseAttack);
	bw.Write(_baseSpeed);
	bw.Write(_rarity);
	bw.Write(_baseHp);
	bw.Write(_maxLevel);
	bw.Write(_maxKizuna);
	bw.Write(_maxAttack);
	bw.Write(_maxSpeed);
	bw.Write(_maxHp);
	bw.Write(_maxHpBonus);
	bw.Write(_maxAttackBonus);
	bw.Write(_maxSpeedBonus);
	bw.Write(_hpBonus);
	bw.Write(_attackBonus);
	bw.Write(_speedBonus);
	bw.Write(_knockbackWeight);
	bw.Write(_comboId);
	bw.Write(_category);
	bw.Write(_attribute);
	bw.Write(_specialTurn);
	bw.Write(_size);
	bw.Write(_specialId);
	bw.Write(_abilityId);
	bw.Write(_secondAbilityId);
	bw.Write(_compositeAbilityId);
	bw.Write(_secondCompositeAbilityId);
	bw.Write(_baseExp);
	bw.Write(_price);
	bw.Write(_baseEvolutionHeroId);
	bw.Write(_levelMapHeroType);
	bw.Write(_facePosX);
	bw.Write(_facePosY);
	bw.Write(_deck);
	bw.Write(_pvpDeck);
	bw.Write(string.IsNullOrEmpty(_titleName) ? string.Empty : _titleName);
	// Eight bytes of Ticks stand for the whole DateTime; ReadFromStream rebuilds it from this
	// long.
	bw.Write(_publishAt.Ticks);
	bw.Write(_type);
	bw.Write(_initEquipmentSlotCount);
}
/// <summary>
/// Reads the fields back in the order WriteToStream wrote them. Values go straight into the masked
/// fields without the setters, which would mask them a second time.
/// </summary>
public void ReadFromStream(System.IO.BinaryReader br) {
	// Adding, removing or reordering a field needs the same change in WriteToStream, or every
	// later read shifts onto the wrong bytes. A stream that ends early makes BinaryReader throw
	// EndOfStreamException, leaving the fields read so far already assigned.
	_id = br.ReadInt32();
	_name = br.ReadString();
	_cardNumber = br.ReadInt32();
	_characterInfoId = br.ReadInt32();
	_sdCharacterId = br.ReadInt32();
	_attackType = br.ReadInt32();
	_baseAttack = br.ReadInt32();
	_baseSpeed = br.ReadInt32();
	_rarity = br.ReadInt32();
	_baseHp = br.ReadInt32();
	_maxLevel = br.ReadInt32();
	_maxKizuna = br.ReadInt32();
	_maxAttack = br.ReadInt32();
	_maxSpeed = br.ReadInt32();
	_maxHp = br.ReadInt32();
	_maxHpBonus = br.ReadInt32();
	_maxAttackBonus = br.ReadInt32();
	_maxSpeedBonus = br.ReadInt32();
	_hpBonus = br.ReadInt32();
	_attackBonus = br.ReadInt32();
	_speedBonus = br.ReadInt32();
	_knockbackWeight = br.ReadInt32();
	_comboId = br.ReadInt32();
	_category = br.ReadInt32();
	_attribute = br.ReadInt32();
	_specialTurn = br.ReadInt32();
	_size = br.ReadInt32();
	_specialId = br.ReadInt32();
	_abilityId = br.ReadInt32();
	_secondAbilityId = br.ReadInt32();
	_compositeAbilityId = br.ReadInt32();
	_secondCompositeAbilityId = br.ReadInt32();
	_baseExp = br.ReadInt32();
	_price = br.ReadInt32();
	_baseEvolutionHeroId = br.ReadInt32();
	_levelMapHeroType = br.ReadInt32();
	_facePosX = br.ReadInt32();
	_facePosY = br.ReadInt32();
	_deck = br.ReadInt32();
	_pvpDeck = br.ReadInt32();
	// Comes back as an empty string, not null, if _titleName was null when written.
	_titleName = br.ReadString();
	// new DateTime(long) throws ArgumentOutOfRangeException when the ticks fall outside DateTime's
	// range, as can happen when reads are out of step with the writer.
	_publishAt = new System.DateTime(br.ReadInt64());
	_type = br.ReadInt32();
	_initEquipmentSlotCount = br.ReadInt32();
}
}
}
