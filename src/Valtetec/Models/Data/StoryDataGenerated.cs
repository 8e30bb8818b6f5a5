/*
 * Describes one story line as 17 masked ints and a plain serif string, mapped to snake_case JSON
 * keys. Each int property XORs its field with IntShieldValue when set and XORs it back when read,
 * so JSON loading through the setters stores masked values. Unlike the other data classes, this
 * one has no WriteToStream or ReadFromStream of its own and does not declare IBinaryStream, so
 * JSON or direct property assignment is how it gets its values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	[Serializable]
	public abstract class StoryDataGenerated : AbstractEntity, IdentifiableEntity, StoryDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		
		/// <summary>
		/// Except for 0 and IntShieldValue, these fields hold v ^ IntShieldValue rather than v.
		/// Comparisons or sorting on them directly would not match the property values.
		/// </summary>
		protected int _id;
		protected int _storyNumber;
		protected int _timing;
		protected int _stageId;
		protected int _characterInfoId;
		protected int _position;
		protected int _action;
		protected int _face;
		protected int _characterEffect;
		protected int _screenEffect;
		protected int _cutIn;
		protected int _cutInAction;
		protected int _balloon;
		protected int _bgm;
		protected int _se;
		protected string _serif;
		protected int _stageTiming;
		protected int _background;
		
		public StoryDataGenerated ()
		{
		}
		
		[JsonPropertyAttribute("id")]
		public virtual int id {
			// 0 and IntShieldValue pass through unchanged. Every other value is XORed with the
			// constant in both directions, so setting 7 reads back as 7 while the field holds 7 ^
			// IntShieldValue.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("story_number")]
		public virtual int storyNumber {
			get { return (_storyNumber == 0 || _storyNumber == IntShieldValue) ? _storyNumber : (int)(_storyNumber ^ IntShieldValue); }
			set { _storyNumber = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("timing")]
		public virtual int timing {
			// timing and stageTiming are separate fields with separate JSON keys, "timing" and
			// "stage_timing"; setting one does not change the other.
			get { return (_timing == 0 || _timing == IntShieldValue) ? _timing : (int)(_timing ^ IntShieldValue); }
			set { _timing = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("stage_id")]
		public virtual int stageId {
			get { return (_stageId == 0 || _stageId == IntShieldValue) ? _stageId : (int)(_stageId ^ IntShieldValue); }
			set { _stageId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("character_info_id")]
		public virtual int characterInfoId {
			// The same XOR step applies here; only the field differs.
			get { return (_characterInfoId == 0 || _characterInfoId == IntShieldValue) ? _characterInfoId : (int)(_characterInfoId ^ IntShieldValue); }
			set { _characterInfoId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("position")]
		public virtual int position {
			get { return (_position == 0 || _position == IntShieldValue) ? _position : (int)(_position ^ IntShieldValue); }
			set { _position = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("action")]
		public virtual int action {
			get { return (_action == 0 || _action == IntShieldValue) ? _action : (int)(_action ^ IntShieldValue); }
			set { _action = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("face")]
		public virtual int face {
			get { return (_face == 0 || _face == IntShieldValue) ? _face : (int)(_face ^ IntShieldValue); }
			set { _face = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("character_effect")]
		public virtual int characterEffect {
			get { return (_characterEffect == 0 || _characterEffect == IntShieldValue) ? _characterEffect : (int)(_characterEffect ^ IntShieldValue); }
			set { _characterEffect = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("screen_effect")]
		public virtual int screenEffect {
			get { return (_screenEffect == 0 || _screenEffect == IntShieldValue) ? _screenEffect : (int)(_screenEffect ^ IntShieldValue); }
			set { _screenEffect = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("cut_in")]
		public virtual int cutIn {
			get { return (_cutIn == 0 || _cutIn == IntShieldValue) ? _cutIn : (int)(_cutIn ^ IntShieldValue); }
			set { _cutIn = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("cut_in_action")]
		public virtual int cutInAction {
			get { return (_cutInAction == 0 || _cutInAction == IntShieldValue) ? _cutInAction : (int)(_cutInAction ^ IntShieldValue); }
			set { _cutInAction = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("balloon")]
		public virtual int balloon {
			get { return (_balloon == 0 || _balloon == IntShieldValue) ? _balloon : (int)(_balloon ^ IntShieldValue); }
			set { _balloon = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("bgm")]
		public virtual int bgm {
			get { return (_bgm == 0 || _bgm == IntShieldValue) ? _bgm : (int)(_bgm ^ IntShieldValue); }
			set { _bgm = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("se")]
		public virtual int se {
			get { return (_se == 0 || _se == IntShieldValue) ? _se : (int)(_se ^ IntShieldValue); }
			set { _se = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("serif")]
		public virtual string serif {
			// serif is the only unmasked member here and keeps whatever it is given, null
			// included, since nothing here converts it.
			get { return _serif; }
			set { _serif = value; }
		}

		[JsonPropertyAttribute("stage_timing")]
		public virtual int stageTiming {
			get { return (_stageTiming == 0 || _stageTiming == IntShieldValue) ? _stageTiming : (int)(_stageTiming ^ IntShieldValue); }
			set { _stageTiming = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("background")]
		public virtual int background {
			// background, under key "background", is the last mapped property; its field also
			// holds the XORed value.
			get { return (_background == 0 || _background == IntShieldValue) ? _background : (int)(_background ^ IntShieldValue); }
			set { _background = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		/// <summary>
		/// Takes the shared placeholder StoryData from AbstractEntity.GetNullObject, so a missing
		/// entry can be returned in place of null.
		/// </summary>
		public static StoryData Null {
			get { return AbstractEntity.GetNullObject<StoryData>(); }
		}

		public bool isNull {
			get {
				// True only when this instance is the object returned by Null, as compared with
				// ==; a fresh StoryData with all fields 0 is not counted as Null.
				return this == Null;
			}
		}

		/// <summary>
		/// Creates SortedDictionary&lt;int, StoryData&gt; and SortedDictionary&lt;string,
		/// StoryData&gt; so those closed generic types are compiled ahead of time.
		/// </summary>
		void aotCompilerHint ()
		{
			SortedDictionary<int, StoryData> sortedDictionaryOfintStoryData = new SortedDictionary<int, StoryData> ();
			sortedDictionaryOfintStoryData.Clear ();
			SortedDictionary<string, StoryData> sortedDictionaryOfstringStoryData = new SortedDictionary<string, StoryData> ();
			sortedDictionaryOfstringStoryData.Clear ();
		}
		
	}
}
