/*
 * Holds constant relative directory paths; each cam path nests one level under its matching user
 * data path.
 */
namespace Ixbeza.IEC61131.RMI.HttpUtil
{
    public static class UserDirectories
    {
        public const string FLASH_DRIVE_PARAMETERS = "driveParam";
        public const string FLASH_USER_DATA = "data";
        public const string FLASH_CAM_DATA = "data/cam";
        public const string RAMDISK_USER_DATA = "tempData";
        public const string RAMDISK_CAM_DATA = "tempData/cam";
    }
}
