/*
 * Two storage targets, Disk and Sql; Disk is 0 and so the default.
 */
namespace RennoRio.MovableControls.Tools
{
    public enum StorageEnum
    {
        Disk,
        Sql
    }
}
