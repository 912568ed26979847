/*
 * Lists the three kinds of table change: insert, update and delete.
 */
namespace SQLite
{
	public enum NotifyTableChangedAction
	{
		Insert,
		Update,
		Delete
	}
}
