/*
 * Keeps the purchase state of lobby packages, keyed by package idx. recvLobby replaces the whole
 * map from a server list. getPackage looks up one entry and returns null when the idx is unknown.
 * setPurchase marks an idx purchased and creates a bare entry for it if the lobby data never
 * contained it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Package {

	Dictionary<long, SC_Lobby.Package> m_packages = new Dictionary<long, SC_Lobby.Package>();
	
	public Package(){
	}

	// Lobby에서 정보를 받는 경우
	public void recvLobby(IList list) {
		// Clearing first makes each lobby reply replace, not merge with, the previous one.
		m_packages.Clear();
		for (int i =0 ; i < list.Count; i++) {
			IDictionary dic = (IDictionary)list[i];
			SC_Lobby.Package package = new SC_Lobby.Package();
			package.idx					= (long)dic["idx"];
			package.isPurchase			= (bool)dic["isPurchase"];
			package.endCoolTimeTick		= (long)dic["endCoolTimeTick"];
			// Dictionary.Add throws an ArgumentException if the list repeats an idx.
			m_packages.Add(package.idx, package);
		}
	}

	public SC_Lobby.Package getPackage(long packageIdx) {

		SC_Lobby.Package package = null;
		if(m_packages.TryGetValue(packageIdx, out package)) {
			return package;
		}
		return null;
	}


	// 패키지 구매를 설정합니다.
	public void setPurchase(long packageIdx) {
		
		SC_Lobby.Package package = getPackage (packageIdx);

		// A package created here only has idx set, so its endCoolTimeTick keeps the default value
		// of SC_Lobby.Package.
		if (package == null) {
			
			package				= new SC_Lobby.Package();
			package.idx			= packageIdx;

			// 없으면 패키지를 구매한 경우
			m_packages.Add( packageIdx, package);
		}

		package.isPurchase = true;
	}


}
