/*
 * Holds one placement row that ties a round gimmick to a round and a grid cell (X, Y). The row is
 * filled either by Newtonsoft.Json through the public properties or from a binary stream. Every
 * Int32 property keeps its backing field XOR-masked with IntShieldValue: the setters mask on the
 * way in and the getters unmask on the way out. WriteToStream and ReadFromStream copy the masked
 * backing fields directly, so a stream written by one instance reads back unchanged into another.
 * The two methods must list the fields in the same order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Niku.Models.Data;


namespace Valtetec.Models.Data {
    [System.Serializable]
    public abstract class RoundGimmickMapDataGenerated: AbstractEntity, IBinaryStream, IdentifiableEntity, RoundGimmickMapDataEntity {
        /// <summary>
        /// XOR mask for every Int32 backing field. Any value except 0 and the mask itself is stored
        /// as value ^ mask; for example, setting 1 stores 7327444, and reading it back gives 1
        /// again.
        /// </summary>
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
            // 0 and IntShieldValue are stored unmasked. A masked value could only equal 0 or
            // IntShieldValue if the input were IntShieldValue or 0, which are exactly the excluded
            // cases. So the getter never confuses a masked value with an unmasked one, and every
            // Int32 round-trips.
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// ゴミを配置するRoundギミックマスターのID
        /// </summary>
        protected Int32 _roundGimmickId;
        
        /// <summary>
        /// ゴミを配置するRoundギミックマスターのID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("round_gimmick_id")]
        public virtual Int32 roundGimmickId {
            get { return (_roundGimmickId == 0 || _roundGimmickId == IntShieldValue) ? _roundGimmickId : (_roundGimmickId ^ IntShieldValue); }
            set { _roundGimmickId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// ゴミを配置するroundのID
        /// </summary>
        protected Int32 _roundId;
        
        /// <summary>
        /// ゴミを配置するroundのID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("round_id")]
        public virtual Int32 roundId {
            get { return (_roundId == 0 || _roundId == IntShieldValue) ? _roundId : (_roundId ^ IntShieldValue); }
            set { _roundId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// マス座標のX
        /// </summary>
        protected Int32 _positionX;
        
        /// <summary>
        /// マス座標のX
        /// </summary>
        [Newtonsoft.Json.JsonProperty("position_x")]
        public virtual Int32 positionX {
            get { return (_positionX == 0 || _positionX == IntShieldValue) ? _positionX : (_positionX ^ IntShieldValue); }
            set { _positionX = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// マス座標のY
        /// </summary>
        protected Int32 _positionY;
        
        /// <summary>
        /// マス座標のY
        /// </summary>
        [Newtonsoft.Json.JsonProperty("position_y")]
        public virtual Int32 positionY {
            get { return (_positionY == 0 || _positionY == IntShieldValue) ? _positionY : (_positionY ^ IntShieldValue); }
            set { _positionY = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// Shared placeholder instance returned by AbstractEntity.GetNullObject; isNull compares
        /// against it.
        /// </summary>
        public static RoundGimmickMapData Null {
            get {
                return GetNullObject<RoundGimmickMapData>();
            }
        }
        
        public bool isNull {
            get {
                return this == Null;
            }
        }
        
        private void aotCompilerHint(){
            new SortedDictionary<int, RoundGimmickMapData>().Clear();
            new SortedDictionary<string, RoundGimmickMapData>().Clear();
        }
        
        /// <summary>
        /// Writes the five masked fields as raw Int32 values, 20 bytes in total, in the order
        /// ReadFromStream expects. No unmasking happens here.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(this._id);
            bw.Write(this._roundGimmickId);
            bw.Write(this._roundId);
            bw.Write(this._positionX);
            bw.Write(this._positionY);
        }
        
        public void ReadFromStream(BinaryReader br){
            this._id = br.ReadInt32();
            this._roundGimmickId = br.ReadInt32();
            this._roundId = br.ReadInt32();
            this._positionX = br.ReadInt32();
            this._positionY = br.ReadInt32();
        }
    }
}
