/*
 * Holds the player's one coliseum grade record, stored under id 1, and derives grade, group, name,
 * points to the next grade and progress from the grade band its point falls in.
 */
using System;
using Niku.Models;
using Beltelio;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerColiseumGradeData : PlayerColiseumGradeDataGenerated
    {
        /// <summary>
        /// Cached band for point; gradeMapData replaces it once point leaves the band.
        /// </summary>
        private ColiseumGradeMapData _gradeGradeMapData;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerColiseumGradeData"/> class.
        /// </summary>
        public PlayerColiseumGradeData()
        {
        }

        private static int coliseumGradeDicId = 1;
        public static void PutPlayerColiseumGradeData(PlayerColiseumGradeData playerColiseumGradeData)
        {
            // Sets the id to 1, so each put overwrites the one record and
            // GetPlayerColiseumGradeData finds it.
            playerColiseumGradeData.id = coliseumGradeDicId;
            playerDataManager.GetIdDataDictionary<PlayerColiseumGradeData>()[coliseumGradeDicId] = playerColiseumGradeData;
        }

        public static PlayerColiseumGradeData GetPlayerColiseumGradeData()
        {
            return playerDataManager.GetDataById<PlayerColiseumGradeData>(coliseumGradeDicId);
        }

        public ColiseumGradeMapData gradeMapData
        {
            get
            {
                // A band runs from minimumPoint, included, to maximumPoint, excluded; for a band
                // of 100 to 200, point 200 starts a new lookup while 199 keeps the cache.
                if (_gradeGradeMapData == null
                    || point < _gradeGradeMapData.minimumPoint
                    || point >= _gradeGradeMapData.maximumPoint)
                {
                    _gradeGradeMapData = ColiseumGradeMapData.GetColiseumGradeMapDataByPoint(point);
                }
                return _gradeGradeMapData;
            }
        }
        
        public int shougoGrade
        {
            get
            {
                return gradeMapData.id;
            }
        }

        public int shougoGradeGroup
        {
            get
            {
                return gradeMapData.coliseumGradeGroupId;
            }
        }

        public string shougoName
        {
            get
            {
                return gradeMapData.name;
            }
        }

        public bool isMaxGrade
        {
            get
            {
                return gradeMapData.isMaxGrade;
            }
        }
        
        public int pointToNextGrade
        {
            get
            {
                if (isMaxGrade)
                {
                    // -1 return if not have to next grade(level)
                    return -1;
                }
                else
                {
                    // For a band of 100 to 200 and point 150 this gives 200 - 150 = 50.
                    return gradeMapData.maximumPoint - point;
                }
            }
        }
        
        public float gradeProgress
        {
            get
            {
                if (isMaxGrade)
                {
                    // 1f return if not have to next grade(level)
                    return 1f;
                }
                else
                {
                    // The share of the band already covered: a band of 100 to 200 and point 150
                    // give 50 / 100 = 0.5. It stays below 1 inside a band, because reaching
                    // maximumPoint moves the record to the next band.
                    return (float)(point - gradeMapData.minimumPoint) / (float)(gradeMapData.maximumPoint - gradeMapData.minimumPoint);
                }
            }
        }

        public int matchingShougoGradeGroup
        {
            get
            {
                // Maps group 5 to 4 and returns every other group unchanged.
                return (this.shougoGradeGroup == 5) ? 4 : this.shougoGradeGroup;
            }
        }
    }
}
