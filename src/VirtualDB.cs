/*
 * Base class for the keyed records: subclasses override dbKey, and the static create, update and
 * get helpers pass each call to the shared VirtualDBManager instance. update passes only the
 * record's dbKey, not the object.
 */
using UnityEngine;

[System.Serializable]
public class VirtualDB
{
	public virtual string dbKey
	{
		get { return string.Empty; }
	}

	public virtual void loadDone()
	{

	}

	public static void create<T>(T db) where T : VirtualDB 
	{
		SA_NonMonoSingleton<VirtualDBManager>.Instance.createDB<T>(db);
	}

	public static void update<T>(T db) where T : VirtualDB
	{
		SA_NonMonoSingleton<VirtualDBManager>.Instance.addUpdateDB(db.dbKey);
	}
		
	public static T get<T>(string key) where T : VirtualDB
	{
		return SA_NonMonoSingleton<VirtualDBManager>.Instance.getDB<T>(key);
	}
}
