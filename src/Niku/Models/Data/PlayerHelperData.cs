/*
 * Holds a helper player's profile and leader hero. It converts them to and from a byte stream
 * through IRawByteSerializable. The name is always exposed with square brackets swapped for their
 * full-width forms. The leader hero is nested by writing and reading its own rawBytes.
 */
using System;
using UnityEngine;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerHelperData : PlayerHelperDataGenerated, IRawByteSerializable
    {
        public PlayerHelperData()
        {
            // Creates a leader hero up front so that rawBytes never meets a null leaderPlayerHero
            // on a new instance.
            this.leaderPlayerHero = new PlayerHeroData();
        }

        public override string name
        {
            // A null base name is returned as an empty string. ASCII square brackets in the name
            // come back as full-width brackets.
            get { return base.name != null ? base.name.Replace('[', '［').Replace(']', '］') : string.Empty; }
            set { base.name = value; }
        }

        public byte[] rawBytes
        {
            get { 
                    // This reads the name through the getter, so the written name already has
                    // full-width brackets.
                    var name = this.name;
                    var rank = this.rank;
                    var playerCode = this.playerCode;
                    var id = this.id;
                    var isFriend = this.isFriend;
                    var leaderPlayerHeroRawbytes = this.leaderPlayerHero.rawBytes;
                    ByteStream bs = new ByteStream();
                    // The setter must read the fields back in this exact order: name, rank,
                    // playerCode, id, isFriend, leader bytes.
                    bs.Write(ref name);
                    bs.Write(ref rank);
                    bs.Write(ref playerCode);
                    bs.Write(ref id);
                    bs.Write(ref isFriend);
                    bs.Write(ref leaderPlayerHeroRawbytes);
                    return bs.Flush();
            }
            set { 
                    // The locals start from the current values because C# requires ref arguments
                    // to be definitely assigned before ByteStream.Read overwrites them.
                    var name = this.name;
                    var rank = this.rank;
                    var playerCode = this.playerCode;
                    var id = this.id;
                    var isFriend = this.isFriend;
                    var leaderPlayerHeroRawbytes = this.leaderPlayerHero.rawBytes;
                    ByteStream bs = new ByteStream(value);
                    bs.Read(ref name);
                    bs.Read(ref rank);
                    bs.Read(ref playerCode);
                    bs.Read(ref id);
                    bs.Read(ref isFriend);
                    bs.Read(ref leaderPlayerHeroRawbytes);
                    this.name = name;
                    this.rank = rank;
                    this.playerCode = playerCode;
                    this.id = id;
                    this.isFriend = isFriend;
                    // The leader hero is restored by handing its nested bytes to its own rawBytes
                    // setter.
                    this.leaderPlayerHero.rawBytes = leaderPlayerHeroRawbytes;
            }
        }
    }
}
