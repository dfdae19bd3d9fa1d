/*
 * Holds shared network settings as constants and statics: a default HTTP base address and socket
 * endpoint, relative API route paths, the current socket type, a session token and time string,
 * and fixed socket protocol fields. Nothing here runs logic; other code reads and assigns these
 * values directly.
 */
namespace netpackage
{
    using UnityEngine;

    public class GlobalParamer
    {
        public const string HTTP_DEFAULT_URL = "http://api.game.example";
        public const string SOCKET_DEFAULT_IP = "203.0.113.10";
        public const int SOCKET_DEFAULT_PORT = 8696;
        public const string user_ChannelType = "ceshi";
        /// <summary>
        /// Plain static fields with no locking, so every reader sees the last value assigned
        /// anywhere in the program.
        /// </summary>
        public static socketType socket_type;
        public static string token;
        public static string netTime;

        /// <summary>
        /// Route paths begin with a slash and are static rather than const, so they can be
        /// reassigned at run time. Several share one path: STARTGAME and ENDGAME both hold
        /// /Api/Round, and ALREADYVIDEO and WATCHVIDEO both hold /Api/Video, so the path alone does
        /// not tell those calls apart.
        /// </summary>
        public static string LOGIN = "/Api/UserInfo/LogonByWechat";
        public static string CHANGENAME = "/Api/UserInfo/NickName";
        public static string GETCONFIG = "/Api";
        public static string GETFRIENDLIST = "/Api/UserInfo/Friend/List";
        public static string ALREADYVIDEO = "/Api/Video";
        public static string GETFRIENDINFO = "/Api/UserInfo/Friend/Statistics";
        public static string PARISEFRIEND = "/Api/UserInfo/Praise";
        public static string ISPARISE = "/Api/UserInfo/IsPraise";
        public static string APPLYLIST = "/Api/UserInfo/Friend/ApplyList";
        public static string SENDAPPLY = "/Api/UserInfo/Friend/Apply";
        public static string GETROLEID = "/Api/Role/IDList";
        public static string GETROLESKIN = "/Api/Role/Skin/IDList";
        public static string CHANGEROLE = "/Api/UserInfo/Role";
        public static string GETWEAPONID = "/Api/Weapon/Skin/IDList";
        public static string CHANGEWEAPON = "/Api/UserInfo/Weapon";
        public static string SETWEAPONSKIN = "/Api/Weapon/Skin/Selected";
        public static string GETACHIEVEMENT = "/Api/Achievement";
        public static string GETACHIEVEMENTAWARD = "/Api/Achievement/Award";
        public static string GETMAIL = "/Api/Mail";
        public static string READMAIL = "/Api/Mail/Read";
        public static string RECEIVEMAIL = "/Api/Mail/Receive";
        public static string AGREEAPPLY = "/Api/UserInfo/Friend/Answer";
        public static string UNLOCKWEAPONSKIN = "/Api/Weapon/Unlock/Skin";
        public static string UNLOCKROLE = "/Api/Role/Unlock";
        public static string UNLOCKROLESKIN = "/Api/Role/Unlock/Skin";
        public static string CHANGEHEAD = "/Api/UserInfo/FaceID";
        public static string GETWEAPONSKIN = "/Api/Weapon/Skin/Selected/IDList";
        public static string STARTGAME = "/Api/Round";
        public static string ENDGAME = "/Api/Round";
        public static string WATCHVIDEO = "/Api/Video";
        public static string VIDEOREWARD = "/Api/Video/Award";
        public static string SEARCHFRIEND = "/Api/UserInfo/Search";
        public static string REALNAME = "/Api/UserInfo/Authen";
        public static string HEART = "/Api/UserInfo/Play";

        /// <summary>
        /// The two values that socket_type can hold.
        /// </summary>
        public enum socketType
        {
            labby,
            game
        }

        /// <summary>
        /// These fields are typed as byte, ushort and uint, so each value must fit that width when
        /// it is used.
        /// </summary>
        public const byte CB_DEVICE_TYPE_WX = 3;
        public const byte CB_DEVICE_TYPE = 4;
        public const ushort MAIN_HEART_CMD = 0;
        public const ushort SUB_HEART_SMD = 1;

        /// <summary>
        /// 0x2800 equals 10240.
        /// </summary>
        public const int MAX_DATA_LENGTH = 0x2800;

        public const string PHONE_NUMBER = "10000000000";
        public const string ACCOUNT_STRING = "ACCOUNT_PLACEHOLDER";
        public const string ACCOUNT_PASSWORD = "PASSWORD_PLACEHOLDER";
        public const string WX_PASSWORD = "WX_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// 0xffff is the largest ushort value, 65535.
        /// </summary>
        public const ushort W_MODULE_ID = 0xffff;
        public const uint LABBY_VERSION = 0x6080001;
    }
}
