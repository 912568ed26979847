using System;

namespace SQLite
{
	/// <summary>
	/// Sets if the table has to create indexes given the attribute <see cref="IndexedAttribute">IndexedAttribute</see>
	/// or <see cref="IndexedAttribute">IndexedManyAttribute</see>.
	/// </summary>
	[Flags]
	public enum CreateFlags
	{
		/// <summary>
		/// Bit flags that can be combined; None requests no implicit behavior.
		/// </summary>
		None = 0x000,
		ImplicitPK = 0x001, // primary key on column named "Id"
		ImplicitIndex = 0x002, // index on foreign keys
		/// <summary>
		/// Equal to ImplicitPK | ImplicitIndex (1 | 2 = 3).
		/// </summary>
		AllImplicit = 0x003, // do both above

		AutoIncPK = 0x004, // enable autoincrement on primary key

		FullTextSearch3 = 0x100, // enable fts3
		FullTextSearch4 = 0x200  // enable fts4
	}

	/// <summary>
	/// Bit flags; for example ReadWrite | Create = 6. The protection values are not independent
	/// bits: 0x00300000 = 0x00100000 | 0x00200000, so they work as one of four choices.
	/// </summary>
	[Flags]
	public enum SQLiteOpenFlags
	{
		ReadOnly = 1, ReadWrite = 2, Create = 4,
		NoMutex = 0x8000, FullMutex = 0x10000,
		SharedCache = 0x20000, PrivateCache = 0x40000,
		ProtectionComplete = 0x00100000,
		ProtectionCompleteUnlessOpen = 0x00200000,
		ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
		ProtectionNone = 0x00400000
	}

	/// <summary>
	/// Whether a table was newly created or an existing one was migrated.
	/// </summary>
	public enum CreateTableResult
	{
		Created,
		Migrated
	}
}
