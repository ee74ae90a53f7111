/*
 * Holds inspector-edited balance numbers for skirmish mode and exposes them through a static
 * instance set in Awake. Other components check instance in their Start and, when it is set, copy
 * values such as cow speed, trip size, windmill cost, expansion prices and unit limits over their
 * own defaults. The nested serializable classes group the values by building so they can be edited
 * as nested fields in the inspector.
 */
using System;
using UnityEngine;

/// <summary>
/// Place this in the sandbox nammed SkirmishModeBalance, The script will take care of stuff
/// </summary>
public class SkirmishModeBalance : MonoBehaviour
{
    public static SkirmishModeBalance instance;
    public BalanceData balanceData;
    void Awake()
    {
        // Readers in Start depend on this running first; for objects loaded with the scene, Unity
        // runs every Awake before any Start.
        instance = this;
        GraphDataTracker.Intialize();
    }


    [Serializable]
    public class BalanceData
    {
        public BuildingBalance buildingBalance;
        public GlobalBalance globalBalance;

        [Serializable]
        public class GlobalBalance
        {
            public UnitStuff unitStuff;

            [Serializable]
            public class UnitStuff
            {
                [Header("if less than 0 than there is no limit")]
                public int maxNumberOfUnits = -1;
            }
        }

        [Serializable]
        public class BuildingBalance
        {
            public GoldDepotVariables goldDepotVariables;
            public SoldierHouseVariables soldierHouseVariables;
            public ArcherHouseVariables archerHouseVariables;
            public HayPileVariables hayPileVariables;
            public SpringVariables springVariables;
            public ArcheryTower archeryTowerVariables;
            public WindmillVariables windmillVariables;

            [Serializable]
            public class WindmillVariables
            {
                public float cost = 75;
                /// <summary>
                /// Indexed by the number of expansions a button has already sold.
                /// WindmillAreaExpand disables itself once that count reaches the array length, so
                /// four entries allow four expansions.
                /// </summary>
                public int[] expansionPrices = { 75, 150, 300, 600 };
                public float extraSpacePerExpansion = 4;
                public float windmillHp = 250;
                [Header("if < 0 than there is no limit")]
                public int unitsLimitPerWindmill = -1;
            }

            [Serializable]
            public class GoldDepotVariables
            {
                /// <summary>
                /// Copied to MinerCow.timeToMine: the seconds of mining needed to fill one trip.
                /// </summary>
                public float miningLength;
                public float cost = 60;
                public float cowSpeed = 5;
                public float maxGoldPerTrip = 25;
                public float health = 100;
                [Header("This is just a visual thing")]
                public int mineGoldPerVisualCoin = 10;
            }

            [Serializable]
            public class SoldierHouseVariables
            {
                public float cost = 25;
                public float health = 100;
            }

            [Serializable]
            public class ArcherHouseVariables
            {
                public float cost = 25;
                public float health = 100;
            }

            [Serializable]
            public class HayPileVariables
            {
                public float cost = 30;
                public float health = 100;
            }

            [Serializable]
            public class SpringVariables
            {
                public float cost = 25;
                public int springArmSize = 1;
                public float springAngle = 60;
                public float coolDown = 2;
            }

            [Serializable]
            public class ArcheryTower
            {
                public int arrowsPerAttack = 0;
                public float cost = 25;
                public float timeBetweenAttacks = 1;
                public float health = 100;
                public float spread = 0.8f;
            }
        }
    }
}
