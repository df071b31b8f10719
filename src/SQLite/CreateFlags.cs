using System;
namespace SQLite
{
    /// <summary>
    /// Control the algorithms used to generate inline indexes (see CreateClassFlags.NullableInline), for Android compatibility
    /// The index is most useful when querying against Nullable-columns
    /// 
    /// Options for managing this are : None, AllImplicit and ImplicitPK
    /// The default is None
    /// 
    /// None : There will be no indexes on Nullable columns. 
    /// 
    /// AllImplicit : Implicitly added indexes for Nullable columns in POCO classes will be made inline, we also add implicitly defined Primary keys (PocoPrimaryKeyAttribute), 
    /// while we do NOT add implicitly defined AutoIncrement PKs (PocoAutoIncrementPrimaryKeyAttribute)
    /// 
    /// ImplicitPK : This option allows to add an inline index to only the Primary key implicitly added for convenience by the Library. Primary key defined in terms of the PocoAutoIncrementPrimaryKeyAttribute are not inlined
    /// and rely on the default sqlite behavior.
    /// </summary>
    [Flags]
    public enum CreateFlags {
        /// <summary>
        /// Don't have any indexes created implicitly
        /// </summary>
        None = 0,
        /// <summary>
        /// Add implicitly created Primary Keys(not AutoIncrement) to the inline indexes.
        /// </summary>
        ImplicitPK = 1,
        /// <summary>
        /// Implicitly created indexes will be inlined
        /// </summary>
        ImplicitIndex = 2,
        /// <summary>
        /// All the auto-created implicit indexes will be created inline including implicitly created PrimaryKeys, but not For AutoIncrement- Primary keys
        /// </summary>
        AllImplicit = CreateFlags.ImplicitPK | CreateFlags.ImplicitIndex,
		/// <summary>
		/// AutoIncPK is a separate bit outside AllImplicit (value 3), so it must be OR-ed in
		/// explicitly. For example, AllImplicit | AutoIncPK gives 7.
		/// </summary>
		AutoIncPK = 4
    }
}
