// Stand-in for CMSql (the maker's coordinate-database library): CoordManage opens and closes a
// coordinate database file and hands out its group tree; the database content is engine-only.
using System.IO;

namespace CMSql
{
    public class GroupTree
    {
    }

    public class CoordManage
    {
        private string openPath;

        public bool OpenDataBase(string databasePath)
        {
            openPath = File.Exists(databasePath) ? databasePath : null;
            return openPath != null;
        }

        public void CloseDataBase()
        {
            openPath = null;
        }

        public bool GetGroupTree(ref GroupTree groupTree)
        {
            if (openPath == null)
            {
                return false;
            }
            groupTree = groupTree ?? new GroupTree();
            return true;
        }
    }
}
