/*
 * Replies to a package request with code 1000 and no other data, without reading the request.
 */
using UnityEngine;


public class VirtualServerPostPackage : VirtualServerPost {
	public VirtualServerPostPackage() : base() {
	}
	
	public override string post(string sendPacket) {
		return JsonUtility.ToJson (new SC_Package () {
			code = 1000,
		});
	}
}
