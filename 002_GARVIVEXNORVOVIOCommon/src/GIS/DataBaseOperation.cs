/*
 * Static wrapper that routes every call to one shared CoordManage, so all callers share one
 * database state; open a database before reading its group tree.
 */
using CMSql;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class DataBaseOperation
    {
         static CMSql.CoordManage coordManager = new CMSql.CoordManage();

         public static bool OpenDataBase(string databasePath)
         {
             return coordManager.OpenDataBase(databasePath);
         }

         public static void CloseDataBase()
         {
             coordManager.CloseDataBase();
         }

         /// <summary>
         /// Returns null, not an empty tree, when the manager reports failure.
         /// </summary>
         public static GroupTree GetGroupTree()
         {
             GroupTree groupTree = new GroupTree();
             if (true == coordManager.GetGroupTree(ref groupTree))
             {
                 return groupTree;
             }
             return null;
         }       
    }
}
