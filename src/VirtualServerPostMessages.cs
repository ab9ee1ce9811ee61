/*
 * Answers a messages request with an empty SC_Messages packet and does not parse the request.
 */
using UnityEngine;


public class VirtualServerPostMessages : VirtualServerPost {
	public VirtualServerPostMessages() : base() {
	}
	
	public override string post(string sendPacket) {
		SC_Messages sc = new SC_Messages ();
		return toJson (sc);
	}
}
