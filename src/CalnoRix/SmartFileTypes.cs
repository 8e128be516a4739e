/*
 * One match of SmartFile.FileSearch: the name without its extension, the extension and the folder.
 */
namespace CalnoRix
{
    public struct SEARCHFILEINFOS
    {
        public string strFileName;
        public string strFileExtension;
        public string strPath;
    }
}
