/*
 * Stores one payment_class value under the key UserTotalPaymentClassDB. create registers a record
 * whose class keeps the int default of 0, and get reads it back.
 */
using System;
using UnityEngine;

[System.Serializable]
public class VirtualUserTotalPaymentClassDB: VirtualDB
{
	public int payment_class;
	
	public override string dbKey { get { return "UserTotalPaymentClassDB"; }}
	
	public static VirtualUserTotalPaymentClassDB create( int uidx )
	{
		VirtualUserTotalPaymentClassDB db = new VirtualUserTotalPaymentClassDB();
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualUserTotalPaymentClassDB get()
	{
		return VirtualDB.get<VirtualUserTotalPaymentClassDB>("UserTotalPaymentClassDB");
	}
		
}
