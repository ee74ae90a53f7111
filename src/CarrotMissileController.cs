using Game.Audio;
using Game.STATICS;
using System.Collections.Generic;
using UnityEngine;

public class CarrotMissileController : MonoBehaviour
{
    [System.Serializable]
    public class AttackPattern
    {
        public List<MissileAttack> missileAttack;
    }

    [System.Serializable]
    public class MissileAttack
    {
        public float waitBefore = 2;
        public string dropStructure = "10101010101010101010";
    }


    [SerializeField]
    public List<AttackPattern> attackPatterns;

    public Bound1D triggerArea;

    [HideInInspector]
    public AttackPattern currentAttackPattern;
    [HideInInspector]
    public int nextMissileAttackIndex;
    [HideInInspector]
    public float timeForNextMissileAttack;

    public int possibleDropSpots = 8;
    public float speedMulti = 1;
    public float distanceBetweenDropSpots = 0.5f;

    void Awake()
    {
        nextMissileAttackIndex = int.MaxValue;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            IntiateAttack();
        }
    }

    void FixedUpdate()
    {
        if (currentAttackPattern != null && currentAttackPattern.missileAttack != null)
        {
            if (Time.fixedTime > timeForNextMissileAttack)
            {
                if (nextMissileAttackIndex < currentAttackPattern.missileAttack.Count)
                {
                    IntiateAttack(currentAttackPattern.missileAttack[nextMissileAttackIndex]);
                    nextMissileAttackIndex++;

                    if (nextMissileAttackIndex < currentAttackPattern.missileAttack.Count)
                    {
                        timeForNextMissileAttack = currentAttackPattern.missileAttack[nextMissileAttackIndex].waitBefore / speedMulti + Time.fixedTime;
                    }
                }
                else
                {
                    currentAttackPattern = null;
                }
            }
        }
        else
        {
            Bound1D tempArea = triggerArea;
            tempArea.center += transform.position.x;

            Collider2D col = Physics2D.OverlapArea(new Vector2(tempArea.min, GroundSpriteCreator.groundYPosition), new Vector2(tempArea.max, 5.577624f), LayerMasks.soldierMask);

            if (col)
            {
                IntiateAttack();
            }
        }
    }

    public void IntiateAttack()
    {
        currentAttackPattern = attackPatterns[Random.Range(0, attackPatterns.Count)];
        nextMissileAttackIndex = 0;

        if (currentAttackPattern.missileAttack.Count > 0)
        {
            timeForNextMissileAttack = currentAttackPattern.missileAttack[0].waitBefore / speedMulti + Time.fixedTime;
        }
    }

    public void IntiateAttack(MissileAttack missileAttack)
    {
        Vector3 position = transform.position;

        OtherSFX.PlayWitchRowSpawn();

        for (int i = 0; i < missileAttack.dropStructure.Length; i++)
        {
            if (missileAttack.dropStructure[i] != '0')
            {
                GameObject temp = RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotMissile();
                temp.transform.localPosition += Vector3.forward * Random.value * 0.01f;

                Destroy(temp, 5);

                temp.GetComponent<CarrotMissile>().Reset(position.x - i * distanceBetweenDropSpots);

                temp.GetComponent<LoopedAnimation>().startTime -= Random.value;

                temp = RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotMissile();

                temp.transform.localPosition += Vector3.forward * Random.value * 0.01f;

                Destroy(temp, 5);
                temp.GetComponent<CarrotMissile>().Reset(position.x + i * distanceBetweenDropSpots);
            }
        }
    }
#if UNITY_EDITOR
    public void OnDrawGizmosSelected()
    {
        Bound1D tempArea = triggerArea;
        tempArea.center += transform.position.x;
        tempArea.GizmosDraw(0);

        Vector3 position = transform.position;

        Gizmos.color = Color.red;
        for (int i = 0; i < possibleDropSpots; i++)
        {
            Vector3 point = position - i * distanceBetweenDropSpots * Vector3.right + i * 0.02f * Vector3.up;

            Gizmos.DrawLine(point + Vector3.right * -0.5f, point + Vector3.right * 0.1f);
        }
    }
#endif
}
