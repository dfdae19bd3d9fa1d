/*
 * Typed model of the game-configuration reply. ConfigMsg adds a ConfigData payload to the common
 * Code/Description header. ConfigData groups the version, the starting level, a per-level
 * experience table, and the award, video, achievement, weapon and role catalogs. Every member is a
 * plain get/set pair with no validation, so a list the reply leaves out stays null. The element
 * types are the same ones the Level, Video, Role and Weapon modules keep in their public lists.
 */
using System.Collections.Generic;




public class ConfigMsg : BaseMsg
{
	/// <summary>
	/// Read this only after checking Code, because a failed reply carries no usable payload.
	/// </summary>
	public ConfigData Data { get; set; }
}



public class ConfigData
{

	string version;
	int initlevel;
	List<int> levelexperience;
	List<RankAwardData> rankaward;
	List<VideoAwardData> videoaward;
	List<VideoInfoData> videoinfo;
	List<AchievementData> achievement;
	List<WeaponData> weaponinfo;
	List<RoleData> roleinfo;


	public string Version
	{
		get
		{
			return version;
		}

		set
		{
			version = value;
		}
	}

	public int Initlevel
	{
		get
		{
			return initlevel;
		}

		set
		{
			initlevel = value;
		}
	}

	public List<int> Levelexperience
	{
		get
		{
			return levelexperience;
		}

		set
		{
			levelexperience = value;
		}
	}

	public List<RankAwardData> Rankaward
	{
		get
		{
			return rankaward;
		}

		set
		{
			rankaward = value;
		}
	}

	public List<VideoAwardData> Videoaward
	{
		get
		{
			return videoaward;
		}

		set
		{
			videoaward = value;
		}
	}

	public List<VideoInfoData> Videoinfo
	{
		get
		{
			return videoinfo;
		}

		set
		{
			videoinfo = value;
		}
	}

	public List<AchievementData> Achievement
	{
		get
		{
			return achievement;
		}

		set
		{
			achievement = value;
		}
	}

	public List<WeaponData> Weaponinfo
	{
		get
		{
			return weaponinfo;
		}

		set
		{
			weaponinfo = value;
		}
	}

	public List<RoleData> Roleinfo
	{
		get
		{
			return roleinfo;
		}

		set
		{
			roleinfo = value;
		}
	}
}

/// <summary>
/// One row of the rank award table, pairing a Rank with experience, gold and diamond amounts.
/// </summary>
public class RankAwardData
{

	int rank;
	int experience;
	int gold;
	int diamond;


	public int Rank
	{
		get
		{
			return rank;
		}

		set
		{
			rank = value;
		}
	}

	public int Experience
	{
		get
		{
			return experience;
		}

		set
		{
			experience = value;
		}
	}

	public int Gold
	{
		get
		{
			return gold;
		}

		set
		{
			gold = value;
		}
	}

	public int Diamond
	{
		get
		{
			return diamond;
		}

		set
		{
			diamond = value;
		}
	}
}


/// <summary>
/// A video award tier. VideoModule.RewardIsLock unlocks it once the number of watched videos
/// reaches Count, and VideoModule.GetReward credits its Gold and Diamond after the server accepts
/// the claim.
/// </summary>
public class VideoAwardData
{

	int id;
	int count;
	int gold;
	int diamond;


	public int Id
	{
		get
		{
			return id;
		}

		set
		{
			id = value;
		}
	}

	public int Count
	{
		get
		{
			return count;
		}

		set
		{
			count = value;
		}
	}

	public int Gold
	{
		get
		{
			return gold;
		}

		set
		{
			gold = value;
		}
	}

	public int Diamond
	{
		get
		{
			return diamond;
		}

		set
		{
			diamond = value;
		}
	}
}

/// <summary>
/// A reward video.
/// </summary>
public class VideoInfoData
{
	/// <summary>
	/// Matched by VideoModule.SetCurrentVideo and added to the watched list after a reported view.
	/// </summary>
	int id;
	string title;
	string url;
	int duration;

	public int Id
	{
		get
		{
			return id;
		}

		set
		{
			id = value;
		}
	}

	public string Title
	{
		get
		{
			return title;
		}

		set
		{
			title = value;
		}
	}

	public string Url
	{
		get
		{
			return url;
		}

		set
		{
			url = value;
		}
	}

	public int Duration
	{
		get
		{
			return duration;
		}

		set
		{
			duration = value;
		}
	}
}

/// <summary>
/// An achievement and the gold and diamond its claim pays.
/// </summary>
public class AchievementData
{
	/// <summary>
	/// Identifies the achievement; Gold and Diamond are the amounts tied to it.
	/// </summary>
	int id;
	string title;
	int gold;
	int diamond;

	public int Id
	{
		get
		{
			return id;
		}

		set
		{
			id = value;
		}
	}

	public string Title
	{
		get
		{
			return title;
		}

		set
		{
			title = value;
		}
	}

	public int Gold
	{
		get
		{
			return gold;
		}

		set
		{
			gold = value;
		}
	}

	public int Diamond
	{
		get
		{
			return diamond;
		}

		set
		{
			diamond = value;
		}
	}
}
