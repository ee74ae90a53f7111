/*
 * Stores a bunny's inherited abilities as bit flags in dna. When the bunny is born, it adds the
 * component that each set flag maps to: wheat eating, soldier attack or bouncy bunny. AddDNA
 * merges a parent's flags by bitwise OR, so flags only accumulate. The constants from 8 upward are
 * not checked.
 */
using UnityEngine;
using Game.AI;

namespace Game.Animal{
public class InheritnesManager : MonoBehaviour
{
    public const int WHEAT_EATING_BIT = 1;
    public const int SOLDIER_ATTACK_BIT = 2;
    public const int BOUNCY_BUNNY_BIT = 4;
    public const int OPEN_BIT4 = 8;
    public const int OPEN_BIT5 = 16;
    public const int OPEN_BIT6 = 32;
    public const int OPEN_BIT7 = 64;
    public const int OPEN_BIT8 = 128;
    public const int OPEN_BIT9 = 256;
    public const int OPEN_BIT10 = 512;
    public const int OPEN_BIT11 = 1024;
    public const int OPEN_BIT12 = 2048;
    public const int OPEN_BIT13 = 4096;
    public const int OPEN_BIT14 = 8192;
    public const int OPEN_BIT15 = 16384;

    [SerializeField]
    public int dna = 0;
    

    public void OnBornStart()
    {
        IntializeDNA();
    }

    public void AddDNA(int newParentDNA)
    {
        dna |= newParentDNA;
    }

    public void IntializeDNA()
    {
        if(DNAContains(WHEAT_EATING_BIT))
        {
            AddWheatEating();
        }

        if(DNAContains(SOLDIER_ATTACK_BIT))
        {
            AddSoldierAttack();
        }

        if(DNAContains(BOUNCY_BUNNY_BIT))
        {
            AddBouncyBunny();
        }

    }

    public bool DNAContains(int strand)
    {
        // True only when every bit of strand is set. For example, with dna 5: 4 gives 4 & 5 = 4,
        // which is true; 3 gives 3 & 5 = 1, which is false.
        return strand == (strand & dna);
    }

    public void AddWheatEating()
    {
        // Adds the component only if it is missing, so repeated births of the pooled object do not
        // stack copies. Nothing in this class removes added components.
        WheatEating eating = GetComponent<WheatEating>();

        if(eating == null)
        {
            gameObject.AddComponent<WheatEating>();
        }
    }

    public void AddSoldierAttack()
    {
        AttackScript eating = GetComponent<AttackScript>();

        if(eating == null)
        {
            gameObject.AddComponent<AttackScript>();
        }
    }

    public void AddBouncyBunny()
    {
        BouncyBunny eating = GetComponent<BouncyBunny>();

        if(eating == null)
        {
            gameObject.AddComponent<BouncyBunny>();
        }
    }
}
}
