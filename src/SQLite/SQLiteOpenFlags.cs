using System;

namespace SQLite
{
    /// <summary>
    /// Flags that are passed while creating the sqlite connection
    /// For docs see https://www.sqlite.org/c3ref/c_open_autoproxy.html
    /// </summary>
    [Flags]
    public enum SQLiteOpenFlags
    {
        /// <summary>
        /// The database is opened in read-only mode. If the database does not already exist, an error is returned.
        /// </summary>
        ReadOnly = 0x00000001,
        /// <summary>
        /// The database is opened for reading and writing if possible, or reading only if the file is write protected by the operating system. In either case the database must already exist, otherwise an error is returned.
        /// </summary>
        ReadWrite = 0x00000002,
        /// <summary>
        /// The database is created if it does not already exist
        /// </summary>
        Create = 0x00000004,
        /// <summary>
        /// The new database connection will use the "multi-thread" threading mode. This means that separate threads are allowed to use SQLite at the same time, as long as each thread is using a different database connection.
        /// </summary>
        NoMutex = 0x00008000,
        /// <summary>
        /// The new database connection will use the "serialized" threading mode. This means the multiple threads can safely attempt to use the same database connection at the same time. (Mutexes will block any actual concurrency, but in this mode there is no harm in trying.)
        /// </summary>
        FullMutex = 0x00010000,
        /// <summary>
        /// The database is opened shared cache enabled, overriding the default shared cache setting provided by sqlite3_enable_shared_cache().
        /// </summary>
        SharedCache = 0x00020000,
        /// <summary>
        /// The database is opened shared cache disabled, overriding the default shared cache setting provided by sqlite3_enable_shared_cache().
        /// </summary>
        PrivateCache = 0x00040000,
        /// <summary>
        /// The protection values are not independent bits. 0x00300000 equals ProtectionComplete |
        /// ProtectionCompleteUnlessOpen, so HasFlag(ProtectionComplete) is also true for it. Mask
        /// with 0x00700000 and compare the result for equality instead.
        /// </summary>
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000

    }
}
