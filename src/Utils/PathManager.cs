global using Assets.script.Utils;

namespace Assets.script.Utils
{
    public enum PathEnum
    {
        ui
    }

    /// <summary>
    /// Resources paths by kind: Getpath("Video/play", PathEnum.ui) gives "UI/Video/play".
    /// </summary>
    public static class PathManager
    {
        public static string Getpath(string path, PathEnum type)
        {
            switch (type)
            {
                case PathEnum.ui:
                    return "UI/" + path;
            }
            return path;
        }
    }
}
