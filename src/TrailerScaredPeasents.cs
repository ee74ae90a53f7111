/*
 * Scripts a short scene of two ladies as a small state machine: Update runs whichever method
 * currentlyUpdating holds. Awake arms WaitForTime, which after timeToStartAnimation runs
 * StartScared's setup and switches to UpdateScared. UpdateScared triggers slow motion once and
 * keeps the yellow lady's height tied to her gap behind the brunet. DropBrunet needs the one-time
 * animation StartScared creates.
 */
using System.Collections.Generic;
using Game.Animation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class TrailerScaredPeasents : MonoBehaviour
{
    public float timeToStartAnimation = 2.4f;
    float timeToStart;
    public float timeForSloMo = 2.5f;
    float sloMoTime;

    public List<SpriteFrame> yellowLadyScaredAnimation;
    public List<SpriteFrame> brunetLadyScaredAnimation;
    public List<SpriteFrame> brunetLadyFalling;
    public List<SpriteFrame> brunetLadyRunningNoBasket;

    public  UnityAction currentlyUpdating;
    public SpriteAnimation yellowLady;
    public SpriteAnimation brunetLady;
    private OneTimeAnimation yellowOneTimeAnim;
    private OneTimeAnimation brunetOneTimeAnim;
    public EventOnBoundEnter dropOnEnter;
    public AnimationCurve animCurve;
    public UnityEvent onScared;
    public UnityEvent onSlowMo;

    void Awake()
    {
        StartWaiting();
    }

    void Update()
    {
        currentlyUpdating();
    }

    void StartWaiting()
    {
        timeToStart = Time.time + timeToStartAnimation;
        // Set from Awake, so Update never finds the delegate empty.
        currentlyUpdating = WaitForTime;
    }

    void WaitForTime()
    {
        if (Time.time > timeToStart)
        {
            StartScared();
        }
    }

    void StartScared()
    {
        sloMoTime = Time.time + timeForSloMo;
        currentlyUpdating = UpdateScared;
        // The one-time animations are added only now and kept after they end, so DropBrunet can
        // reuse the brunet's.
        yellowOneTimeAnim = yellowLady.gameObject.AddComponent<OneTimeAnimation>();
        yellowOneTimeAnim.SetAnimation(yellowLadyScaredAnimation);
        brunetOneTimeAnim = brunetLady.gameObject.AddComponent<OneTimeAnimation>();
        brunetOneTimeAnim.SetAnimation(brunetLadyScaredAnimation);
        yellowOneTimeAnim.destroyOnEnd = false;
        brunetOneTimeAnim.destroyOnEnd = false;
        dropOnEnter.gameObject.SetActive(true);
        brunetLady.walking.frames = brunetLadyRunningNoBasket.ToArray();
        yellowOneTimeAnim.onEnd = new UnityEvent();
        yellowOneTimeAnim.onEnd.AddListener(() =>
        {
            yellowLady.unitMovement.flagManager.SetFlagX(-999);
        });
        brunetOneTimeAnim.onEnd = new UnityEvent();
        // The brunet's flag goes 0.1 ahead of her while the scared frames play; both animations'
        // ends move the flag to x -999.
        brunetLady.unitMovement.flagManager.SetFlagX(brunetLady.transform.position.x + 0.1f);
        brunetOneTimeAnim.onEnd.AddListener(() =>
        {
            brunetLady.unitMovement.flagManager.SetFlagX(-999);
        });
        onScared.Invoke();
    }

    void UpdateScared()
    {
        if (Time.time > sloMoTime)
        {
            GetComponent<EndScreenSlowMow>().enabled = true;
            onSlowMo.Invoke();
            // Pushes the deadline far out, so slow motion starts only once.
            sloMoTime = 999999f;
        }

        // The height follows animCurve at the gap minus 4, e.g. a 6 unit gap samples 2.
        yellowLady.transform.SetY(GroundSpriteCreator.groundYPosition + animCurve.Evaluate(brunetLady.transform.position.x - yellowLady.transform.position.x - 4));
    }

    public void DropBrunet()
    {
        brunetLady.unitMovement.enabled = false;
        brunetLady.enabled = false;
        brunetLady.spriteRend.flipX = !brunetLady.spriteRend.flipX;
        brunetOneTimeAnim.SetAnimation(brunetLadyFalling);
        brunetOneTimeAnim.Play();
        Debug.Log("log");
    }
}
