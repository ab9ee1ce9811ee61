/*
 * Picks a caught fish's grade by weighted draw. Each grade code is repeated in a list as many
 * times as its table weight, raised by option percentages, and one entry is then taken at random.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualFishGradeProbabilitiesDAO
{
    public int readCaughtFishGrade(
        int uidx,
        int mul,
        int tide,
        Dictionary<string, float> option
    )
    {
        TBFishGradeProbability tbData = TableManager.Instance.GetFishGradeProbability(mul, tide);
        if (tbData == null)
        {
            return 0;
        }


        List<int> gradeArray = new List<int>();

        // The option dictionary must hold each of the keys d, c, b, a, s, ss and sss.
        addGradeArray(gradeArray, eFishRareType.D, tbData.Grade_d, option["d"]);
        addGradeArray(gradeArray, eFishRareType.C, tbData.Grade_c, option["c"]);
        addGradeArray(gradeArray, eFishRareType.B, tbData.Grade_b, option["b"]);
        addGradeArray(gradeArray, eFishRareType.A, tbData.Grade_a, option["a"]);
        addGradeArray(gradeArray, eFishRareType.S, tbData.Grade_s, option["s"]);
        addGradeArray(gradeArray, eFishRareType.SS, tbData.Grade_ss, option["ss"]);
        addGradeArray(gradeArray, eFishRareType.SSS, tbData.Grade_sss, option["sss"]);

        VirtualServerUtil.Instance.shuffle(gradeArray);

        // Random.Range with int arguments excludes the upper bound, so every entry can be picked.
        int randomIndex = Random.Range(0, gradeArray.Count);

        return gradeArray[randomIndex];

    }

    private void addGradeArray(List<int> gradeArray, int addValue, int gradeValue, float optionValue)
    {
        int value = gradeValue;

        // Only a positive option raises the weight, rounded down: weight 10 with option 25 gives
        // 10 + 2 = 12 entries.
        if (optionValue > 0)
        {
            value += Mathf.FloorToInt(value * optionValue / 100);
        }

        for (int i = 0; i < value; i++)
        {
            gradeArray.Add(addValue);
        }
    }
}
