// Stand-in for IWshRuntimeLibrary, the interop types of the Windows Script Host (a COM part of Windows).
// No package serves them and there is no COM here: only the members that Form1.CreateLinkIfNotExists calls.
namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        IWshCollection SpecialFolders { get; }

        object CreateShortcut(string pathLink);
    }

    public interface IWshCollection
    {
        object Item(object index);
    }

    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }

        void Save();
    }
}
