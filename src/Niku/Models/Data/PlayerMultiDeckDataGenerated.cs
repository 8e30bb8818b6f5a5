/*
 * Wraps the JSON "decks" array as a list of PlayerDeckData and uses the shared null-object
 * pattern. The list is stored and returned by reference without masking, so callers that change it
 * change this object's state. It is null until assigned.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    // このファイルは自動生成ツールにより自動的に生成されています
    [System.Serializable]
    public abstract class PlayerMultiDeckDataGenerated : AbstractEntity, PlayerMultiDeckDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        protected List<PlayerDeckData> _decks;
        
        public PlayerMultiDeckDataGenerated()
        {
        }
        
        [JsonProperty("decks")]
        public virtual List<PlayerDeckData> decks
        {
            get
			{
				return _decks;
			}
            set
			{
				// The setter takes the caller's list itself, not a copy.
				_decks = value;
			}
        }
        
        public static new PlayerMultiDeckData Null
        {
            get
			{
				return PlayerMultiDeckData.GetNullObject<PlayerMultiDeckData>();
			}
        }
        
        public new bool isNull
        {
            get
			{
				// Uses == against the object Null returns; it does not check whether decks is null
				// or empty.
				return ( this == Null );
			}
        }
        
        void aotCompilerHint()
        {
			// 他ライブラリで Dictionary を使う箇所が AOT コンパイラで issue が起きるので、ここでコンパイルしている。（実際は不必要な）
			new SortedDictionary<Int32, PlayerMultiDeckData>().Clear();
			new SortedDictionary<String, PlayerMultiDeckData>().Clear();
        }
    }
}
