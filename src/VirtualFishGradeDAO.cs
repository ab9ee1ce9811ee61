/*
 * Builds a caught-fish record from the fish grade table and the fish table.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualFishGradeDAO
{
    public SC_FishingThrow.Fish readFishByGrade(
        int uidx,
        int fishIdx,
        int grade)
    {

        TBFishGrade fishGrade = null;
        TBFish tbFish = null;

        // A fish index above 10000 ignores the grade argument and takes the first grade row for
        // that fish, returning null if there is none; other indices look the row up by fish index
        // and grade.
        if (fishIdx > 10000)
        {
            List<TBFishGrade> fishGrades = TableManager.Instance.GetFishGradesByFishIdx(fishIdx);
            if (fishGrades.Count == 0)
            {
                return null;
            }

            fishGrade = fishGrades[0];
        }
        else
        {
            fishGrade = TableManager.Instance.GetFishGrade((long)fishIdx, (long)grade);
        }

        // The fish table supplies only fish_type; every other field comes from the grade row.
        tbFish = TableManager.Instance.GetFish(fishIdx);

        
        return new SC_FishingThrow.Fish()
        {
            fish_grade_idx = fishGrade.Idx,
            fish_type = tbFish.FishType,
            fish_idx = fishGrade.FishIdx,
            grade = fishGrade.Grade,
            exp = fishGrade.Exp,
            min_size = fishGrade.MinSize,
            max_size = fishGrade.MaxSize,
            gold = fishGrade.Gold,
            grow_time = fishGrade.GrowTime
        };

    }   
}
