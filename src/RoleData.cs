/// <summary>
/// Describes one role as sent by the server: text fields, id and name, unlock status and costs, and
/// a list of skins. RoleContr and StoreRoleContr load a sprite by appending Id to "UI/Role/role_".
/// Both classes in this file only store values behind properties, so every rule about unlock levels
/// and prices lives in the code that reads them.
/// </summary>
[System.Serializable]
public class RoleData
{
    string introduction;
    string skillName;
    string skillIntroduction;
    /// <summary>
    /// Each role id needs a matching sprite under "UI/Role/role_". Resources.Load returns null when
    /// none exists, which leaves the image with no sprite.
    /// </summary>
    int id;
    string name;
    /// <summary>
    /// Kept as a raw int from the server; nonzero means the role is unlocked from the start, which the
    /// store shows as "默认解锁".
    /// </summary>
    int unlockStatus;
    /// <summary>
    /// The level, gold and diamond requirements are three independent ints. Nothing here says
    /// whether one or all of them apply, or rejects negative values.
    /// </summary>
    int unlockLevel;
    int unlockGold;
    int unlockDiamond;
    /// <summary>
    /// This list stays null until assigned, so check it before iterating. Its skins are not checked
    /// here against this role's id.
    /// </summary>
    System.Collections.Generic.List<RoleSkinData> roleskinlist;

    public string Introduction
    {
        get
        {
            return introduction;
        }

        set
        {
            introduction = value;
        }
    }

    public string SkillName
    {
        get
        {
            return skillName;
        }

        set
        {
            skillName = value;
        }
    }

    public string SkillIntroduction
    {
        get
        {
            return skillIntroduction;
        }

        set
        {
            skillIntroduction = value;
        }
    }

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

    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }

    public int UnlockStatus
    {
        get
        {
            return unlockStatus;
        }

        set
        {
            unlockStatus = value;
        }
    }

    public int UnlockLevel
    {
        get
        {
            return unlockLevel;
        }

        set
        {
            unlockLevel = value;
        }
    }

    public int UnlockGold
    {
        get
        {
            return unlockGold;
        }

        set
        {
            unlockGold = value;
        }
    }

    public int UnlockDiamond
    {
        get
        {
            return unlockDiamond;
        }

        set
        {
            unlockDiamond = value;
        }
    }

    public System.Collections.Generic.List<RoleSkinData> Roleskinlist
    {
        get
        {
            return roleskinlist;
        }

        set
        {
            roleskinlist = value;
        }
    }
}
/// <summary>
/// Mirrors the unlock fields of RoleData under lowercase names for a single skin.
/// StoreRoleSkinContr passes Id to IsHaveRoleSkin and appends it to "UI/Role/head_" for its sprite.
/// </summary>
[System.Serializable]
public class RoleSkinData
{
    int roleid;
    int index;
    /// <summary>
    /// The same id also reaches RoleContr.ChangeSkin, which loads "UI/Role/skin_" plus the id. A
    /// skin therefore needs sprites under both paths.
    /// </summary>
    int id;
    string name;
    /// <summary>
    /// This is a raw int like RoleData.UnlockStatus, and no meaning is applied to it in this class.
    /// </summary>
    int unlockstatus;
    int unlocklevel;
    int unlockgold;
    int unlockdiamond;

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

    public int Index
    {
        get
        {
            return index;
        }

        set
        {
            index = value;
        }
    }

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

    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }

    public int Unlockstatus
    {
        get
        {
            return unlockstatus;
        }

        set
        {
            unlockstatus = value;
        }
    }

    public int Unlocklevel
    {
        get
        {
            return unlocklevel;
        }

        set
        {
            unlocklevel = value;
        }
    }

    public int Unlockgold
    {
        get
        {
            return unlockgold;
        }

        set
        {
            unlockgold = value;
        }
    }

    public int Unlockdiamond
    {
        get
        {
            return unlockdiamond;
        }

        set
        {
            unlockdiamond = value;
        }
    }
}
