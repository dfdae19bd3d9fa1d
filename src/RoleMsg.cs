/// <summary>
/// Reply for a player record: RoleMsg adds a RoleBean payload to the Code/Description header.
/// </summary>
public class RoleMsg : BaseMsg
{
	public RoleBean Data { get; set; }
}

/// <summary>
/// Player profile, currency, counters, and equipped role and weapon ids, each a plain get/set pair
/// with no checks and default values of zero or null.
/// </summary>
public class RoleBean
{
	
	/// <summary>
	/// The modules in this program send the player's Guid as the key of most server requests.
	/// </summary>
	string guid;
	/// <summary>
	/// FriendModule.IsFriend matches friends by a field of this name.
	/// </summary>
	int displayid;
	int faceid;
	string nickname;
	/// <summary>
	/// WeaponModule compares the player's Gold and Diamond against skin prices before sending an
	/// unlock request.
	/// </summary>
	int gold;
	int diamond;
	int level;
	int experience;
	int killcount;
	int deathcount;
	int championcount;
	int wincount;
	int gamecount;
	int topthreecount;
	int praisecount;
	int roleid;
	/// <summary>
	/// RoleModule.IsSetRole tests a skin id against the player's Roleskinid.
	/// </summary>
	int roleskinid;
	int weaponid;
	int weaponskinid;
	/// <summary>
	/// PlayerModule.EndGame treats a nonzero Isminorforbid in its reply as the case that returns
	/// false.
	/// </summary>
	int isminorforbid;
	string idnumber;
	int isminor;

	public string Guid
	{
		get
		{
			return guid;
		}

		set
		{
			guid = value;
		}
	}

	public int Displayid
	{
		get
		{
			return displayid;
		}

		set
		{
			displayid = value;
		}
	}

	public int Faceid
	{
		get
		{
			return faceid;
		}

		set
		{
			faceid = value;
		}
	}

	public string Nickname
	{
		get
		{
			return nickname;
		}

		set
		{
			nickname = value;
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

	public int Level
	{
		get
		{
			return level;
		}

		set
		{
			level = value;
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

	public int Killcount
	{
		get
		{
			return killcount;
		}

		set
		{
			killcount = value;
		}
	}

	public int Deathcount
	{
		get
		{
			return deathcount;
		}

		set
		{
			deathcount = value;
		}
	}

	public int Championcount
	{
		get
		{
			return championcount;
		}

		set
		{
			championcount = value;
		}
	}

	public int Wincount
	{
		get
		{
			return wincount;
		}

		set
		{
			wincount = value;
		}
	}

	public int Gamecount
	{
		get
		{
			return gamecount;
		}

		set
		{
			gamecount = value;
		}
	}

	public int Topthreecount
	{
		get
		{
			return topthreecount;
		}

		set
		{
			topthreecount = value;
		}
	}

	public int Praisecount
	{
		get
		{
			return praisecount;
		}

		set
		{
			praisecount = value;
		}
	}

	public int Roleid
	{
		get
		{
			return roleid;
		}

		set
		{
			roleid = value;
		}
	}

	public int Roleskinid
	{
		get
		{
			return roleskinid;
		}

		set
		{
			roleskinid = value;
		}
	}

	public int Weaponid
	{
		get
		{
			return weaponid;
		}

		set
		{
			weaponid = value;
		}
	}

	public int Weaponskinid
	{
		get
		{
			return weaponskinid;
		}

		set
		{
			weaponskinid = value;
		}
	}

	public int Isminorforbid
	{
		get
		{
			return isminorforbid;
		}

		set
		{
			isminorforbid = value;
		}
	}

	public string Idnumber
	{
		get
		{
			return idnumber;
		}

		set
		{
			idnumber = value;
		}
	}

	public int Isminor
	{
		get
		{
			return isminor;
		}

		set
		{
			isminor = value;
		}
	}
}
