/*
 * Chooses which fish is caught on a map. A weighted draw picks a rare bucket, the map table turns
 * that bucket into a fish rare row, and a uniform draw picks one fish index from that row's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualFishRareProbabilitiesDAO
{

	public int readCaughtFishAppointedRare(
		int uidx,
		int mapIdx,
		string[] rares)
	{

		// Position i in rares sets the weight of rare code rareGrade[i], so rares holds at most
		// three entries. Example: 1, 2 and 7 give ten entries, and code 5 has a 7 in 10 chance.
		List<int> rareGrade = new List<int> { 3, 4, 5 };

		List<int> codeArray = new List<int>();
		for (int i = 0; i < rares.Length; i++)
		{
			int value = System.Convert.ToInt32(rares[i]);
			int key = rareGrade[i];

			for (int j = 0; j < value; j++)
			{
				codeArray.Add(key);
			}
		}

		int rand = Random.Range(0, codeArray.Count);
		int select_code = codeArray[rand];

		// Each chosen code gets a fallback order of other codes, which are tried when the map has
		// no row for it.
		List<int> nextSearchOrder = null;
		if (select_code == 5)
		{
			rareGrade = new List<int> { 4, 3, 2, 1 };
			nextSearchOrder = rareGrade;
		}
		else if (select_code == 4)
		{
			rareGrade = new List<int> { 5, 3, 2, 1 };
			nextSearchOrder = rareGrade;
		}
		else if (select_code == 3)
		{
			rareGrade = new List<int> { 4, 5, 2, 1 };
			nextSearchOrder = rareGrade;
		}

		return readCaughtFishAppointedRare(uidx, mapIdx, select_code, nextSearchOrder);
	}	
	
	public int readCaughtFishAppointedRare(
		int uidx, 
		int mapIdx, 
		int rare, 
		List<int> nextSearchOrder = null)
	{

		// Any rare other than 2 to 5 reads the rare_1 field.
		string _field_name = "rare_1";

		switch (rare)
		{
			case 2:
				_field_name = "rare_2";
				break;
			case 3:
				_field_name = "rare_3";
				break;
			case 4:
				_field_name = "rare_4";
				break;
			case 5:
				_field_name = "rare_5";
				break;
		}

		long fishRareIdx = TableManager.Instance.GetMapFishRareIndex(mapIdx, _field_name);
		// An index of zero means the map has no row for this rare, so the next fallback code is
		// removed from the list and tried; 0 is returned once the list is empty.
		if(fishRareIdx == 0)
		{
			if(nextSearchOrder == null || nextSearchOrder.Count == 0)
			{
				return 0;
			}

			int next = nextSearchOrder[0];
			nextSearchOrder.RemoveAt(0);

			return readCaughtFishAppointedRare(uidx, mapIdx, next, nextSearchOrder);
		}


		TBFishRare fishRate = TableManager.Instance.GetFishRare(fishRareIdx);

		int rand = Random.Range(0, fishRate.FishIdxList.Count);

		return (int)fishRate.FishIdxList[rand];
	}


	public int readCaughtFishRare(
		int uidx,
		int mapIdx,
		int mul,
		int tide,
		Dictionary<string, float> option)
	{
		TBFishProbability tbData = TableManager.Instance.GetFishProbability(mapIdx, mul, tide);
		if(tbData == null)
		{
			return 0;
		}

		List<string> fishRareArray = new List<string>();


		for (int i = 0; i < tbData.Material; i++)
		{
			fishRareArray.Add(eFishingFishType.material.ToString());
		}

        List<int> rareValue = new List<int>() {

			tbData.Rare_1, 
			tbData.Rare_2, 
			tbData.Rare_3, 
			tbData.Rare_4, 
			tbData.Rare_5
        };

		for (int i = 0; i < rareValue.Count; i++)
		{
			int value = rareValue[i];

			// Unlike the grade draw, any nonzero option applies, so a negative one lowers the
			// weight: 20 with -50 gives 20 - 10 = 10.
			if(option[(i + 1).ToString()] != 0)
			{
				value +=  Mathf.FloorToInt(value * option[(i + 1).ToString()] / 100);	
			}

            for (int j = 0; j < value; j++)
            {
                fishRareArray.Add("rare_" + (i + 1));
            }
        }

		VirtualServerUtil.Instance.shuffle(fishRareArray);
		int randomIndex = Random.Range(0, fishRareArray.Count);

		string fishRare = fishRareArray[randomIndex];


		// The drawn string, which is rare_1 to rare_5 or the material name, is the field looked up
		// in the map table.
		long fishRareIdx = TableManager.Instance.GetMapFishRareIndex(mapIdx, fishRare);
		TBFishRare fishRate = TableManager.Instance.GetFishRare(fishRareIdx);


		//물고기
		randomIndex = Random.Range(0, fishRate.FishIdxList.Count);

		return (int)fishRate.FishIdxList[randomIndex];
	}
}
