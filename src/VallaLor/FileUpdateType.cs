/*
 * Enumerates whether an update file is copied plainly or is an archive.
 */
namespace VallaLor
{
    public enum FileUpdateType
    {
        PlainFile,
        Archive
    }
}
