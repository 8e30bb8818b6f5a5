/*
 * Holds one session's hero, stage, quest and player details. It is built either from plain values
 * or from a two-string lobby form. The photonRoomLobbyProperties getter produces that form again:
 * the four ids joined by semicolons, then the player name.
 */
using System;

public class CoopSessionProperties
{
	public string roomId { get; private set; }

	public int heroId { get; private set; }

	public int heroLevel { get; private set; }

	public int stageId { get; private set; }

	public int questId { get; private set; }

	public string playerName { get; private set; }

	public CoopSessionProperties(string roomId, int heroId, int heroLevel, int stageId, int questId, string playerName)
	{
		this.roomId = roomId;
		this.heroId = heroId;
		this.heroLevel = heroLevel;
		this.stageId = stageId;
		this.questId = questId;
		this.playerName = playerName;
	}

	public CoopSessionProperties(string roomId, string[] photonRoomLobbyProperties)
	{
		// Any length other than two, or a first string that splits into other than four parts,
		// throws ArgumentException.
		if (photonRoomLobbyProperties.Length != 2)
		{
			throw new ArgumentException();
		}
		string[] array = photonRoomLobbyProperties[0].Split(new char[]
		{
			';'
		});
		if (array.Length != 4)
		{
			throw new ArgumentException();
		}
		this.roomId = roomId;
		// For example, "3;10;7;2" gives hero 3, level 10, stage 7 and quest 2; a part that is not
		// a number makes Convert.ToInt32 throw.
		this.heroId = Convert.ToInt32(array[0]);
		this.heroLevel = Convert.ToInt32(array[1]);
		this.stageId = Convert.ToInt32(array[2]);
		this.questId = Convert.ToInt32(array[3]);
		this.playerName = photonRoomLobbyProperties[1];
	}

	public string[] photonRoomLobbyProperties
	{
		get
		{
			// roomId is left out here, so the reading constructor takes it as a separate argument.
			return new string[]
			{
				string.Format("{0};{1};{2};{3}", new object[]
				{
					this.heroId,
					this.heroLevel,
					this.stageId,
					this.questId
				}),
				this.playerName
			};
		}
	}
}
