/*
 * Wraps the JSON "medals" array as a list of PlayerMedalData and uses the same null-object pattern
 * as the other player data classes. The list is stored and returned by reference without masking,
 * and it is null until something assigns it.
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
    public abstract class PlayerMedalsDataGenerated : AbstractEntity, PlayerMedalsDataEntity
    {
        
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147L;
        
        protected List<PlayerMedalData> _medals;
        
        public PlayerMedalsDataGenerated()
        {
        }
        
        [JsonProperty("medals")]
        public virtual List<PlayerMedalData> medals
        {
            get
			{
				// The caller receives the same list instance, so any edit to it changes this
				// object.
				return _medals;
			}
            set
			{
				_medals = value;
			}
        }
        
        public static new PlayerMedalsData Null
        {
            get
			{
				return PlayerMedalsData.GetNullObject<PlayerMedalsData>();
			}
        }
        
        public new bool isNull
        {
            get
			{
				// Uses == against the object Null returns; it does not check whether medals is
				// null or empty.
				return ( this == Null );
			}
        }
        
        void aotCompilerHint()
        {
			// 他ライブラリで Dictionary を使う箇所が AOT コンパイラで issue が起きるので、ここでコンパイルしている。（実際は不必要な）
			new SortedDictionary<Int32, PlayerMedalsData>().Clear();
			new SortedDictionary<String, PlayerMedalsData>().Clear();
        }
    }
}
