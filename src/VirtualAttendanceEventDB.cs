/*
 * Registers an attendance event record under the key "AttendanceEventDB". create builds an empty
 * instance and hands it to the base create, and get fetches it back by that same key.
 */
using UnityEngine;

[System.Serializable]
public class VirtualAttendanceEventDB : VirtualDB
{
	public override string dbKey
	{
		get
		{
			return "AttendanceEventDB";
		}
	}

	public static VirtualAttendanceEventDB get()
	{
		return get<VirtualAttendanceEventDB>("AttendanceEventDB") as VirtualAttendanceEventDB;
	}

	// 출석부 이벤트에 처음 참여할 경우
	public static VirtualAttendanceEventDB create(int uidx)
	{
		var db = new VirtualAttendanceEventDB();

		create<VirtualAttendanceEventDB>(db);

		return db;
	}
}
