/*
 * Wraps a generated round-enemy record and derives battle values from it. Most values are
 * forwarded from the HeroData found by heroId on every read. The current quest's newMappingFlag
 * decides whether attack schedules, traps and the special, tag-special and combo attack values
 * come from the new mapping tables and stored fields or from the older pattern tables and the
 * plain attack value. BattleDebug flags can override the special, tag special, combo and ability
 * values. The attack list is built once and read cyclically by GetAttackAction and
 * GetTurnToNextAttack from the enemy's life turn count.
 */
using System.Collections.Generic;
using UnityEngine;
using Valtetec.Models;
using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	[Serializable]
	public class RoundEnemyData : RoundEnemyDataGenerated, IBattleCharacterData
	{
		/// <summary>
		/// Cache for abilityDataList, refilled from heroData when null.
		/// </summary>
		private List<AbilityData>	_abilityDataList;
		/// <summary>
		/// Built on first read of attackActionList and reused afterwards, even if the quest's
		/// mapping flag changes.
		/// </summary>
		public  List<AttackAction> _attackActionList;
		/// <summary>
		/// Cache for getNewEnemyTrapData; it holds EnemyTrapData.Null when no rows exist, so the
		/// lookup runs only once.
		/// </summary>
		private EnemyTrapData newEnemyTrapDataList;

		public RoundEnemyData()
		{

		}
		
		/// <summary>
		/// Searches the rounds of the current battle section in order and returns the first enemy
		/// with this id, or RoundEnemyData.Null instead of null when none matches.
		/// </summary>
		public static RoundEnemyData GetDataById(int roundEnemyId)
		{
			RoundEnemyData enemyData = null;
			var roundList = SectionDataManager.instance.battleSectionData.roundDataList;
			foreach (var roundData in roundList)
			{
				enemyData = roundData.roundEnemies.Find(aEnemyData => aEnemyData.id == roundEnemyId);
				if (enemyData != null)
				{
					break;
				}
			}

			if (enemyData == null)
			{
				enemyData = RoundEnemyData.Null;
			}

			return enemyData;
		}


		public HeroData		 heroData			{ get{ return HeroData.GetDataById(heroId); }}

		/// <summary>
		/// A stored attribute of 0 counts as unset and falls back to the hero's attribute.
		/// </summary>
		public override int		attribute		{ get{ return base.attribute != 0 ? base.attribute : heroData.attribute;	} 	set{ base.attribute = value; }}
		public 			int		category		{ get{ return heroData.category;				} 	}
		public 			int		rarity			{ get{ return heroData.rarity;					} 	}

		public 			int		abilityId		{ get{ return heroData.abilityId;				} 	}
		public 			int		secondAbilityId	{ get{ return heroData.secondAbilityId;			} 	}

		public 			HeroAttribute	heroAttribute	{ get{ return (HeroAttribute)attribute;			} 	}
		public 			HeroCategory	heroCategory	{ get{ return heroData.heroCategory;			} 	}

		public 			AbilityData				abilityData					{ get{ return heroData.abilityData;					} }
		public 			AbilityData				secondAbilityData			{ get{ return heroData.secondAbilityData;			} }
		public 			CompositeAbilityData	compositeAbilityData		{ get{ return heroData.compositeAbilityData;		} }
		public 			CompositeAbilityData	secondCompositeAbilityData	{ get{ return heroData.secondCompositeAbilityData;	} }
		public 			IAbilityData			iAbilityData				{ get{ return heroData.iAbilityData;				} }
		public 			IAbilityData			secondIAbilityData			{ get{ return heroData.secondIAbilityData;			} }

		public 			string						name					{ get{ return heroData.name;						} }


		public 			HeroData				cutinHeroData				{ get{ return HeroData.GetDataById(cutinHeroId);	} }
		
		public			Vector2					facePosition				{ get{ return cutinHeroData.facePosition;			} }

		/// <summary>
		/// Without the new mapping flag the stored special attack is ignored and the enemy's plain
		/// attack is used; tagSpecialAttack and comboAttack follow the same rule.
		/// </summary>
		public override int		specialAttack		{  get{return IsNewMappingFlag ?  base.specialAttack : attack;}  set{base.specialAttack = value;} }

		public override int		specialId			
		{
			get
			{
				// In enemy special debug mode the debug special's id replaces the stored one on
				// every read, and specialData follows because it looks up by specialId.
				var workSpecialId = base.specialId;
				if ( BattleDebug.isEnemySpecialDebugMode )
				{
					workSpecialId = BattleDebug.debugSpecialData.id;
				}
				return workSpecialId;
			}
			set
			{
				base.specialId = value;
			}
		}

		public override int		tagSpecialAttack	{  get{ return IsNewMappingFlag ?  base.tagSpecialAttack : attack;}   			set{base.tagSpecialAttack = value;} }

		public override int		tagSpecialId		
		{
			get
			{
				var worktagSpecialId = base.tagSpecialId;
				if ( BattleDebug.isEnemyTagSpecialDebugMode )
				{
					worktagSpecialId = BattleDebug.debugTagSpecialData.id;
				}
				return worktagSpecialId;
			}
			set
			{
				base.tagSpecialId = value;
			}
		}
		public override int		comboId				
		{
			get
			{
				var workComboId	= base.comboId;
				if ( BattleDebug.isEnemyComboDebugMode )
				{
					workComboId	= BattleDebug.debugComboData.id;
				}
				return workComboId;
			}
			set
			{
				base.comboId = value;
			}
		}

		public CharacterInfoData	characterInfoData		{ get{ return CharacterInfoData.GetDataById(characterInfoId);				} }


		public List<AbilityData>	abilityDataList				
		{ 
			get
			{
				// Ability debug mode clears the cache on every read, so the list is fetched again
				// from heroData each time.
				if ( BattleDebug.isAbilityDebugMode )
				{
					_abilityDataList = null;
				}

				if ( _abilityDataList == null )
				{
					_abilityDataList = heroData.abilityDataList;
				}

				return _abilityDataList;
			}
		}	

		public SpecialData		specialData			{ get{ return SpecialData.GetDataById(specialId);		} }

		public TagSpecialData		tagSpecialData		{ get{ return TagSpecialData.GetDataById(tagSpecialId);				} }

		public AttackType			attackTypeEnum		{ get{ return heroData.attackTypeEnum;			} }

		public float				speedFloat			{ get{ return speed;							} } 
		public float				knockbackWeightFloat{ get{ return knockbackWeight;					} } 
		public float				sizeRate			{ get{ return size / 100f;						} }

		public List<AttackAction>	attackActionList	
		{ 
			get
			{
				if ( _attackActionList == null )
				{
					_attackActionList = new List<AttackAction>();

					if( IsNewMappingFlag )
					{
						// Enemies inside an over body take their schedule from the over-body table
						// instead of the enemy mapping table.
						if( isInOverBody )
						{
							_attackActionList = NewOverBodyData.GetEnemyAttackActionDataList( newOverBodyId );
						}
						else
						{
							_attackActionList = NewEnemyMappingData.GetEnemyAttackActionDataList( newEnemyMappingId );
						}
					}
					else
					{
						// In the older path, the pattern rows for this pattern type become their
						// action enums in list order.
						var dataList =  EnemyAttackPatternData.GetEnemyAttackPatternDataListByType( enemyAttackPatternType );
						dataList.ForEach((aData)=>{
							_attackActionList.Add(aData.attackActionEnum);
						});
					}


				}
				return _attackActionList;
			} 
		}

		/// <summary>
		/// Casts the isBoss field directly to Type, so 0 gives Worthless, 1 gives MiddleBoss and 2
		/// gives Boss.
		/// </summary>
		public Type					type				{ get{ return (Type)isBoss;	} }

		public bool					isNotWorthless		
		{ 
			get
			{
				return !(type == Type.Worthless);
			}
		}

		public EnemyTrapData		enemyTrapData		
		{ 
			get
			{
				if ( IsNewMappingFlag )
				{
					return getNewEnemyTrapData;
				}
				else
				{
					return EnemyTrapData.GetDataById( enemyTrapId ); 
				}
			}
		}

		public RoundEnemyData		overBodyEnemyData	
		{ 
			get
			{ 
				return RoundEnemyData.GetDataById( overBodyEnemyId ); 
			}
		}
		/// <summary>
		/// True when overBodyEnemyId matches an enemy in the current battle rounds, since
		/// GetDataById returns the Null object otherwise.
		/// </summary>
		public bool					hasOverBody			{ get{ return !overBodyEnemyData.isNull;			} }
		public OverBodyType			overBodyTypeEnum	{ get{ return (OverBodyType)overBodyType;		} }
		/// <summary>
		/// Never returns null, so callers can read reward fields without a check.
		/// </summary>
		public RewardData			rewardData			{ get{ return reward != null ? reward : RewardData.Null ;			} }
		public int					baseEvolutionHeroId	{ get{ return heroData.baseEvolutionHeroId;		} }

		public ComboData comboData {
			get{ return ComboData.GetDataById (comboId); }
		}

		public override int comboAttack { 
			get{ return IsNewMappingFlag ?  base.comboAttack : attack;}  
			set{ base.comboAttack = value; }
		}
		public int				isInOverBodyInt					{ get{ return this.isInOverBody ? 1 : 0; } }


		public int	summonsFlagInt				{ get{ return summonsFlag ? 1 : 0; } }

		public override int		comboRank { 
			set	{ 
				base.comboRank = value;
			} 
			get {
				// Clamps the stored rank to 1 through 4, so for example 0 becomes 1 and 7 becomes
				// 4; the debug rank replaces it without clamping.
				var	work_combo_rank = Mathf.Clamp( base.comboRank, 1, 4 );
				if ( BattleDebug.isEnemyComboDebugMode )
				{
					work_combo_rank = BattleDebug.debugComboData.rank;
				}
				return	work_combo_rank; 
			} 
		}

		private bool IsNewMappingFlag
		{
			// Read from the current battle section's quest on every access, so it follows
			// whichever quest is loaded.
			get { return SectionDataManager.instance.battleSectionData.playerQuestData.questData.newMappingFlag ; }
		}

		private EnemyTrapData getNewEnemyTrapData
		{
			get
			{
				if( newEnemyTrapDataList != null )return newEnemyTrapDataList;

				var data = NewEnemyTrapData.GetDataByType( this.trapType );

				if( data.Count == 0 )
				{
					this.newEnemyTrapDataList = EnemyTrapData.Null;
				}
				else
				{
					// Value and type come from the first row only, while every row adds a trap
					// cell at its x and y with this enemy's trapTurn.
					var result = new EnemyTrapData();
					result.value = data[0].value;
					result.trapType = trapType;
					result.type = data[0].type;
					List<TrapData> list = new List<TrapData>();
					foreach( var d in data )
					{
						var trapData = new TrapData();
						trapData.id = d.id;
						trapData.trapType = d.trapType;
						trapData.x = d.x;
						trapData.y = d.y;
						trapData.turn = this.trapTurn;
						list.Add( trapData );
					}
					result.trapDataList = list;
					this.newEnemyTrapDataList = result;
				}

				return newEnemyTrapDataList;
			}
		}


		/// <summary>
		/// Looks ahead one full cycle and returns how many turns remain until the next action that
		/// is not None, or 99 when there is none; for example, with [None, None, Attack] and
		/// lifeTurnCount 2, i = 1 maps to index 1 (None) and i = 2 maps to index 2, so the result
		/// is 2.
		/// </summary>
		public int GetTurnToNextAttack( int lifeTurnCount )
		{
			int turn = 99;

			for( int i = 1 ; i <= this.attackActionList.Count; i++ )
			{
				var listIndex =  this.GetIndexFromLifeTurnCount( lifeTurnCount + i );
				var action = this.attackActionList[ listIndex ];
				if( action != AttackAction.None )
				{
					turn = i;
					break;
				}
			}

			if( Config.isDebug )
			{
				Debug.Log( string.Format(  "#GetTurnToNextAttack enemyAttackPatternType={0} lifeTurnCount={1} result={2}",
				          enemyAttackPatternType , lifeTurnCount , turn ) );
			}
		
			return turn;
		}


		private int GetIndexFromLifeTurnCount( int lifeTurnCount )
		{
			// Life turn 2 maps to index 0 and the list then repeats; for example, with 3 actions
			// turns 2, 4 and 5 give 0, 2 and 0. Turn 1 gives -1 because C# remainders keep the
			// dividend's sign, and an empty list makes the remainder throw DivideByZeroException.
			int result = ( lifeTurnCount - 2 ) % this.attackActionList.Count;
			return result;
		}


		public AttackAction GetAttackAction( int lifeTurnCount )
		{
			AttackAction action = AttackAction.None;
			var attackTurn = this.GetIndexFromLifeTurnCount( lifeTurnCount );
			// A negative index, which turn 1 or lower produces, means no action that turn.
			if( attackTurn >= 0 )
			{
				action = this.attackActionList[ attackTurn ];
			}

			if( Config.isDebug )
			{
				Debug.Log( string.Format(  "#GetAttackAction enemyAttackPatternType={0} lifeTurnCount={1} result={2}",
				          enemyAttackPatternType , lifeTurnCount , action ) );
			}

			return action;
		}


		/// <summary>
		/// Reads the first action straight from the tables, from turn 0 in the older path, so it
		/// does not use the cyclic attackActionList.
		/// </summary>
		public AttackAction GetFirstAttackAction()
		{
			if( this.IsNewMappingFlag )
			{
				if( this.isInOverBody )
				{
					return NewOverBodyData.GetFirstAttackAction( newOverBodyId );
				}
				else
				{
					return NewEnemyMappingData.GetFirstAttackAction( this.newEnemyMappingId );
				}

			}
			else
			{
				return EnemyAttackPatternData.GetDataByTypeAttackTurnNo( this.enemyAttackPatternType , 0 ).attackActionEnum;

			}
		}


		private EnemyItemData enemyItem
		{
			get
			{
				return EnemyItemData.GetDataById( this.enemyItemId );
			}
		}

		public bool hasBomb
		{
			// Enemy item type 1 marks a bomb; then valueA, valueB and valueC give its turns, range
			// and damage, and each is 0 otherwise.
			get { return this.enemyItem.type == 1; }
		}

		public int bombTurns
		{
			get { return ( this.hasBomb ) ? this.enemyItem.valueA : 0; }
		}

		public int bombRange
		{
			get { return ( this.hasBomb ) ? this.enemyItem.valueB : 0; }
		}

		public int bombDamage
		{
			get { return ( this.hasBomb ) ? this.enemyItem.valueC : 0; }
		}


		#region getき方
		/// <summary>
		/// Falls back to the face-copy default special when the copied hero has none.
		/// </summary>
		public SpecialData		GetSpecialDataOnFacecopy	( int heroId ) { 
			var workSpecialData		= HeroData.GetDataById(heroId).specialData;
			if( workSpecialData.isNull )
			{
				workSpecialData		= SpecialData.GetFacecopyDefaultData();
			}
			return workSpecialData;	
		}
		public TagSpecialData	GetTagSpecialDataOnFacecopy	( int heroId ) { return HeroData.GetDataById(heroId).tagSpecialDataAtLevelMax;	}
		public ComboData		GetComboDataOnFacecopy		( int heroId ) { return HeroData.GetDataById(heroId).comboData;	}

		/// <summary>
		/// The combo comes from the copied hero, but its attack is taken at this enemy's own hero's
		/// maxLevel.
		/// </summary>
		public int				GetComboAttackOnFacecopy	( int heroId ) { return GetComboDataOnFacecopy(heroId).GetAttack( heroData.maxLevel ); }

		#endregion

		public enum OverBodyType
		{
			None	= 0,
			Face	= 1,
			Body	= 2,
			KKD		= 3,
		}

		public enum Type
		{
			Worthless	= 0,
			MiddleBoss	= 1,
			Boss		= 2,
		}
	}
}
