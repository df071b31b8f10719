using System;
using System.IO;
using System.Threading.Tasks;
using SQLite;

namespace RestAssured.Droid
{
    /// <summary>
    /// Keeps the logged-in user in RestAssured.db3.
    /// </summary>
    public class PersistanceUtils
    {
        private static PersistanceUtils instance;
        public static PersistanceUtils PersistanceUtilsInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PersistanceUtils();
                }
                return instance;
            }
        }

        SQLiteConnectionWithLock connection;

        public Task insertUpdateLoginData(LoginTable table)
        {
            return Task.Run(() =>
            {
                if (connection == null)
                {
                    string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "RestAssured.db3");
                    connection = new SQLiteConnectionWithLock(new SQLiteConnectionString(path), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
                }
                using (connection.Lock())
                {
                    connection.CreateTable<LoginTable>();
                    connection.InsertOrReplace(table);
                }
            });
        }
    }
}
