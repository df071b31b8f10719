/*
 * Holds a Type-to-int map filled in by table creation, and a SQLiteConnection subclass whose Lock
 * method serializes callers on one private monitor.
 */
extern alias SQLiteNet;
using System;
using System.Collections.Generic;
using System.Linq;
namespace SQLite
{
    /// <summary>
    /// Result object from the create tables command
    /// </summary>
    public class CreateTablesResult
    {
        internal CreateTablesResult ()
        {
            Results = new Dictionary<Type, int> ();
        }

        /// <summary>
        /// Gets the results.
        /// </summary>
        /// <value>The results.</value>
        public Dictionary<Type, int> Results { get; private set; }
    }

    internal class SQLiteConnectionWithLock : SQLiteConnection
    {
        private readonly object _lockPoint = new object ();

        /// <summary>
        /// The local SQLiteOpenFlags is cast to the aliased library's enum, so both must keep the
        /// same numeric values.
        /// </summary>
        public SQLiteConnectionWithLock (SQLiteConnectionString connectionString, SQLiteOpenFlags openFlags) :
            base (connectionString.DatabasePath, (SQLiteNet::SQLite.SQLiteOpenFlags)openFlags, connectionString.StoreDateTimeAsTicks)
        {
        }

        /// <summary>
        /// Dispose the returned object, typically in a using block, to release the monitor. Monitor
        /// is reentrant, so the same thread may nest Lock calls.
        /// </summary>
        public IDisposable Lock ()
        {
            return new LockWrapper (_lockPoint);
        }

        private class LockWrapper : IDisposable
        {
            private object _lockPoint;

            public LockWrapper (object lockPoint)
            {
                _lockPoint = lockPoint;
                System.Threading.Monitor.Enter (_lockPoint);
            }

            public void Dispose ()
            {
                System.Threading.Monitor.Exit (_lockPoint);
            }
        }



    }
}
