using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

/// <summary>
/// Reads the achievement data the server packs into NetAchievement.updateRawData: a protobuf list
/// of Achievement.Unit, one per achievement.
/// </summary>
public static class AchievementParser
{
	/// <summary>
	/// The achievements read from one update, by achievement id.
	/// </summary>
	public class Achievement
	{
		/// <summary>
		/// The player's progress in one achievement. conditionList holds the conditions of the
		/// current step that are still open.
		/// </summary>
		[Serializable, ProtoContract(Name = @"achievement_unit")]
		public class Unit
		{
			[ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
			public uint id = default(uint);

			[ProtoMember(2, IsRequired = false, Name = @"step", DataFormat = DataFormat.TwosComplement)]
			public ushort step = default(ushort);

			[ProtoMember(3, IsRequired = false, Name = @"state", DataFormat = DataFormat.TwosComplement)]
			public NAchieveState state = default(NAchieveState);

			[ProtoMember(4, IsRequired = false, Name = @"count", DataFormat = DataFormat.TwosComplement)]
			public uint count = default(uint);

			[ProtoMember(5, Name = @"conditionList", DataFormat = DataFormat.TwosComplement)]
			public List<uint> conditionList = new List<uint>();
		}

		public Dictionary<uint, Unit> datas = new Dictionary<uint, Unit>();

		/// <summary>
		/// Null or empty data gives an empty set. A later unit with the same id replaces an
		/// earlier one.
		/// </summary>
		public static Achievement Parse(byte[] rawData)
		{
			Achievement achievement = new Achievement();
			if (rawData == null || rawData.Length == 0)
				return achievement;

			List<Unit> units;
			using (MemoryStream stream = new MemoryStream(rawData))
			{
				units = Serializer.Deserialize<List<Unit>>(stream);
			}

			if (units == null)
				return achievement;

			foreach (Unit unit in units)
			{
				if (unit == null)
					continue;
				if (unit.conditionList == null)
					unit.conditionList = new List<uint>();
				achievement.datas[unit.id] = unit;
			}
			return achievement;
		}
	}
}
