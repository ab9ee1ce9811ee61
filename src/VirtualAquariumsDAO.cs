/*
 * Looks up an aquarium table row by index and returns null with ERR_NOT_EXIST_AQUARIUM when there
 * is none.
 */
using UnityEngine;

public class VirtualAquariumsDAO
{
	public TBAquarium readAquariumByIdx(
		int uidx, 
		long aquariumIdx, 
		out eServerError error)
	{
		error = eServerError.ERR_NONE;
		TBAquarium tbAquarium = TableManager.Instance.GetAquarium(aquariumIdx);
		if (tbAquarium == null)
		{
			error = eServerError.ERR_NOT_EXIST_AQUARIUM;
			return null;
		}

		return tbAquarium;

	}

}
