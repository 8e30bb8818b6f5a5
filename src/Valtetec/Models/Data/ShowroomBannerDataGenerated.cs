/*
 * Holds a showroom banner with a masked id, an icon string, a display window and a link string. It
 * has no binary stream methods, so its values come in through the properties, for example from
 * Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;


namespace Valtetec.Models.Data {
    [System.Serializable]
    public abstract class ShowroomBannerDataGenerated: AbstractEntity, IdentifiableEntity, ShowroomBannerDataEntity {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// id
        /// </summary>
        protected Int32 _id;
        
        /// <summary>
        /// id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual Int32 id {
            get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
            // Masks the id with IntShieldValue on set. 0 and the mask value are kept unchanged, so
            // the getter can return them as they are.
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// bannerのアイコン
        /// </summary>
        protected String _icon;
        
        /// <summary>
        /// bannerのアイコン
        /// </summary>
        [Newtonsoft.Json.JsonProperty("icon")]
        public virtual String icon {
            get { return _icon; }
            // Stored as given; this class does not check or resolve the icon value.
            set { _icon = value; }
        }
        
        /// <summary>
        /// 開始日時
        /// </summary>
        protected DateTime _startAt;
        
        /// <summary>
        /// 開始日時
        /// </summary>
        [Newtonsoft.Json.JsonProperty("start_at")]
		[Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]        
        public virtual DateTime startAt {
            // DateTimeConverter turns the JSON start_at value into this DateTime. The class itself
            // does not compare startAt with endAt.
            get { return _startAt; }
            set { _startAt = value; }
        }
        
        /// <summary>
        /// 終了日時
        /// </summary>
        protected DateTime _endAt;
        
        /// <summary>
        /// 終了日時
        /// </summary>
        [Newtonsoft.Json.JsonProperty("end_at")]
		[Newtonsoft.Json.JsonConverter(typeof(DateTimeConverter))]        
        public virtual DateTime endAt {
            get { return _endAt; }
            set { _endAt = value; }
        }
        
        /// <summary>
        /// bannerが飛ぶリンク先のURL
        /// </summary>
        protected String _link;
        
        /// <summary>
        /// bannerが飛ぶリンク先のURL
        /// </summary>
        [Newtonsoft.Json.JsonProperty("link")]
        public virtual String link {
            get { return _link; }
            // Kept as raw text; nothing here checks its format.
            set { _link = value; }
        }
        
        public static ShowroomBannerData Null {
            get {
                return GetNullObject<ShowroomBannerData>();
            }
        }
        
        /// <summary>
        /// True when this instance equals, by ==, the shared placeholder that
        /// GetNullObject&lt;ShowroomBannerData&gt; returns.
        /// </summary>
        public bool isNull {
            get {
                return this == Null;
            }
        }
        
        private void aotCompilerHint(){
            new SortedDictionary<int, ShowroomBannerData>().Clear();
            new SortedDictionary<string, ShowroomBannerData>().Clear();
        }
    }
}
